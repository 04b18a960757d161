using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    public class XsltTransform
    {
        public static string TransformFromStringAndFile(string sXmlActualText, string sXslPath)
        {
            var reader = new StringReader(sXmlActualText);
            var xmlDoc = new XPathDocument(reader);
            string sResultFromTransform = TransformFromXPathDocAndFile(xmlDoc, sXslPath);
            return sResultFromTransform;
        }

        public static string InsertAllFileToAdd(string rawInputXml, string appPath)
        {
            // Each <FiletoAdd>path</FiletoAdd> is replaced by the Page and Menu children of
            // Portal/Tab in the named file, resolved against appPath.
            int indexStartToFileAdd = rawInputXml.IndexOf("<FiletoAdd");
            if (indexStartToFileAdd == -1) return rawInputXml; //there is no file to add

            int indexLastEnd = -1;
            string strPart = "";
            string strTemp = "";

            // Loops while the index is above zero, so a tag at position 0 is never expanded and
            // the method returns an empty string.
            while (indexStartToFileAdd > 0)
            {
                //more than 0 instances
                int iLengthUpto = indexStartToFileAdd - indexLastEnd - 1;
                strPart = rawInputXml.Substring(indexLastEnd + 1, iLengthUpto);
                strTemp += strPart;
                // A missing closing tag gives -1 here and makes Substring throw.
                int indexEndToFileAdd = rawInputXml.IndexOf("</FiletoAdd>", indexStartToFileAdd);
                int iLengthTotal = indexEndToFileAdd - indexStartToFileAdd;
                string strInsert = rawInputXml.Substring(indexStartToFileAdd, iLengthTotal + 0);
                //now get the file name between > </

                int indexClosingTag = strInsert.LastIndexOf(@">");
                //add 1 to marker...take from >+1 to EOF
                string strFnToAdd = strInsert.Substring(indexClosingTag + 1);
                string fileNameAndLocation = Path.Combine(appPath, strFnToAdd) + "";
                string fileContents = FileSystemServices.ReadAllText(fileNameAndLocation);
                strInsert = fileContents;
                //Use DOM to parse into the Page nodes, and then AppendChild them into a Tab XML Object.
                //Set strInsert = change to simple tab format of same object

                //first place instance XML in a XmlDocument doc
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(strInsert);

                //then convert to Tab XML but only use the Pages nodes.
                XmlNode pg = doc.SelectSingleNode("Portal/Tab");
                // Throws NullReferenceException when the included file has no Portal/Tab element.
                XmlNodeList nodes = pg.ChildNodes;

                string pageXml = "";

                foreach (XmlNode node in nodes)
                {
                    string whichNode = node.Name;

                    if (whichNode == "Page" || whichNode == "Menu")
                    {
                        string nodeOuterXml = node.OuterXml;
                        pageXml = pageXml + nodeOuterXml;
                    }   // endif all pages, grab and put together
                }   // endforeach XML parser through XML file to convert tabs to portal one-by-one
                strTemp += pageXml;

                // Points at the last character of the closing tag, so the next slice starts right
                // after it.
                indexLastEnd = indexEndToFileAdd + "</FiletoAdd>".Length - 1;

                //check for last instance out of string
                if (indexLastEnd == rawInputXml.Length - 1)
                {
                    break; //end of string
                } //else there is more

                //localize our holdings again
                indexStartToFileAdd = rawInputXml.IndexOf(@"<FiletoAdd", indexLastEnd);

                if (indexStartToFileAdd == -1)
                {
                    //add the remainder and break
                    iLengthUpto = rawInputXml.Length - (indexLastEnd + 1);
                    strPart = rawInputXml.Substring(indexLastEnd + 1, iLengthUpto);
                    strTemp += strPart;
                    break;
                }
            } //end of loop
            return strTemp;
        }

        /// <summary>
        /// Transform an XML document from pieces into one XML document.  
        /// </summary>
        /// <param name="xpathDoc">The starting XML document.</param>
        /// <param name="sXslPath">XSLT file to transform to.</param>
        /// <returns></returns>
        public static string TransformFromXPathDocAndFile(XPathDocument xpathDoc, string sXslPath)
        {
            XPathNavigator navi = xpathDoc.CreateNavigator();

            try
            {
                // XslTransform is the older processor; the rest of this method is tuned to its
                // output format.
                var myXslTrans = new XslTransform();
                myXslTrans.Load(sXslPath);

                using (var fStream = new StringWriter())
                {
                    var myWriter = new XmlTextWriter(fStream);
                    myXslTrans.Transform(navi, null, myWriter, null);
                    myWriter.Flush();

                    string modResult = fStream.GetStringBuilder().ToString();

                    myWriter.Close();

                    // Unescapes entities the writer produced so markup emitted as text by the
                    // stylesheet becomes live HTML; "&amp;" is undone last, so a literal "&lt;"
                    // in the data stays text.
                    modResult = modResult.Replace("&lt;", "<");
                    modResult = modResult.Replace("&gt;", ">");

                    modResult = modResult.Replace("&amp;", "&");

                    // Turns empty img elements into self-closing tags, which
                    // StripTrailingSlashFromImg then reduces to plain "<img ...>".
                    modResult = modResult.Replace("></img>", "/>");  //strip off the trailing tag (2-part to catch both cases)
                    modResult = modResult.Replace("></IMG>", "/>");

                    modResult = modResult.Replace("<br />", "<br>");  
                    modResult = modResult.Replace("<BR />", "<BR>");

                    modResult = modResult.Replace("></link>", ">");

                    modResult = StripTrailingSlashFromImg(modResult);

                    const string strXmlns1a = "<HTML xmlns:ms=\"urn:schemas-microsoft-com:xslt\" xmlns:user=\"urn:spt-portal:xslt\">";
                    const string strXmlns1b = "<HTML xmlns:msxsl=\"urn:schemas-microsoft-com:xslt\" xmlns:user=\"http://midebex.com/dynportal\">";
                    modResult = modResult.Replace(strXmlns1a, strXmlns1b); //to be compatiblw with the xslt...

                    const string target1a = "<div id=\"divMenuSpacer\" style=\"width:162\" class=\"clsMenuSpacerTop\" />";
                    const string target1b = "<div id=\"divMenuSpacer\" style=\"width:162\" class=\"clsMenuSpacerTop\"></div>";
                    modResult = modResult.Replace(target1a, target1b);

                    return modResult;
                }

            }
            catch (Exception xe)
            {
                // Errors are returned as the page text instead of thrown, so callers cannot tell a
                // failure from output by type.
                return xe.ToString();
            }
        }

        /// <summary>
        /// Removes the "/" before "&gt;" in each img tag, e.g. "&lt;img src=a /&gt;" becomes
        /// "&lt;img src=a &gt;"; text between tags is copied as is and matching ignores case.
        /// </summary>
        public static string StripTrailingSlashFromImg(string strInitial)
        {
            int ctr = 0;
            int closingCaretPos = -1;
            string strTemp = "";
            string strResult = "";

            var onePos = strInitial.ToUpper().IndexOf("<IMG ");
            if (-1 == onePos)
            {
                return strInitial;
            }   // does not have an IMG tag...
            
            if (0 < onePos)
            {
                strResult = strInitial.Substring(0, onePos);
            }

            while ((closingCaretPos = strInitial.ToUpper().IndexOf(">", onePos)) > 0)
            {
                // Only a slash right before ">" counts; a ">" inside an attribute value ends the
                // tag early.
                if (@"/" == strInitial.Substring(closingCaretPos - 1, 1))
                {
                    strTemp = strInitial.Substring(onePos, closingCaretPos - onePos-1) + ">";
                    strResult += strTemp;
                }
                else
                {
                    strTemp = strInitial.Substring(onePos, (closingCaretPos - onePos) + 1);
                    strResult += strTemp;
                }
                // all done?
                if (closingCaretPos == strInitial.Length - 1)
                {
                    return strResult;
                }
                // are there any more images?
                ctr = strInitial.ToUpper().IndexOf("<IMG ", closingCaretPos);
                if (-1 == ctr)
                {
                    //grab rest of text.. and get out
                    strResult += strInitial.Substring(closingCaretPos + 1);
                    return strResult;
                }   //need to add in new start stuff
                
                strTemp = strInitial.Substring(closingCaretPos + 1, (ctr - closingCaretPos) - 1);
                strResult = strResult + strTemp;
                onePos = ctr;
            }
            // get the rest...
            strResult = strResult + strInitial.Substring(onePos);  //just add the remainder
            return strResult;
        }

        public static string GetStylesheetType(string rawInputXml)
        {
            string rtn = "";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(rawInputXml);
            XmlNode pg = doc.SelectSingleNode("Portal/StyleSheet");
            // A missing or empty StyleSheet element gives "ORIG"; the result is always upper case.
            if (pg == null) return "ORIG";
            rtn = pg.InnerText;
            if (rtn == null || rtn == "") rtn = "ORIG";
            rtn = rtn.ToUpper();
            return rtn;
        }

        public static string GetPortalName(string rawInputXml)
        {
            string rtn = "";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(rawInputXml);
            XmlNode pg = doc.SelectSingleNode("Portal/Name");
            if (pg == null) return "Unnamed Portal";
            rtn = pg.InnerText;
            if (rtn == null || rtn == "") return "Unnamed Portal";
            // The name is upper-cased, so callers never see the stored casing.
            rtn = rtn.ToUpper();
            return rtn;
        }

    }

}
