/*
 * Formats, merges and queries XML through the DOM. The Merge overloads parse their inputs, clone
 * the first document and pass each child of the second document's root to MergeNode. MergeNode
 * finds a match with an XPath from ExtractNodeSelectionCriteria, then copies attributes and
 * recurses, or imports the node when nothing matches. The remaining helpers read element text or
 * attributes by XPath and convert them to int or bool with fixed defaults.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Text;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.Portal.Utilities
{ 
    [ComVisible(false)]
	public class XmlUtility
	{
		/// <summary>
        /// Beautifies an XML string into an indented, readable format with tab spaces. 
		/// </summary>
		/// <param name="unformattedXml">A non-formatted xml document.</param>
        /// <param name="spacesToIndentBy">The number of spaces, if any, to indent each sublevel element.</param>
		/// <returns>A string containing the XML in a readable, formatted way.</returns>
		public static string  SimpleXmlFormatter(string unformattedXml, int spacesToIndentBy)
		{
			// Null or empty input returns "" before parsing; other text must be well-formed or
			// LoadXml throws.
			if(unformattedXml == null || unformattedXml.Length == 0) return "";

            StringBuilder stringBuilder = new StringBuilder();
			
			StringWriter  stringWriter  = new StringWriter(stringBuilder);
			XmlTextWriter xmlWriter     = new XmlTextWriter(stringWriter);
			xmlWriter.Formatting    = System.Xml.Formatting.Indented;
			// Each nesting level is indented by this many IndentChar characters, and
			// XmlTextWriter's default IndentChar is a space.
			xmlWriter.Indentation   = spacesToIndentBy;


			XmlDocument  xmlDoc   = new XmlDocument();
			xmlDoc.LoadXml(unformattedXml);

			xmlDoc.WriteTo(xmlWriter);
			// Close flushes buffered output into stringBuilder, so it must come before the result
			// is read.
			xmlWriter.Close();

			return stringBuilder.ToString();
		}

		public static string MergeXmlFiles(string fn1, string fn2)
		{
			XmlDocument first = new XmlDocument();		
			// A missing or malformed file makes Load throw before any merging.
			first.Load(fn1);

			XmlDocument second = new XmlDocument();		
			second.Load(fn2);

			XmlDocument mergedDoc = Merge(first, second);
			return mergedDoc.OuterXml;
		}

		/// <summary>
		/// Merge two xmlDocument files. 
		/// </summary>
		/// <param name="first">Base document to merge with. Essentially, this is the base file.</param>
		/// <param name="second">Additive document.</param>
		/// <returns>An XmlDocument containing the merged XmlDocuments.</returns>
        public static XmlDocument Merge(XmlDocument first, XmlDocument second)
        {
			// if second file does not exist, return the first.
			XmlDocument outDoc = (XmlDocument) first.CloneNode(true);

			// The clone is made first, so even a null second returns a copy and first is never
			// modified.
			if (null == second) {
				return outDoc;
			}

			XmlNode addNode = null;
			XmlNode outNode = null;

			// An XmlDocument has at most one element child, so outNode becomes the root element,
			// the merge target.
			foreach (XmlNode node in outDoc.ChildNodes) {
				if (XmlNodeType.Element == node.NodeType) {	
	                        outNode = node;
				}
			} 

			if (second.HasChildNodes) {
				foreach (XmlNode node in second.ChildNodes) {
					if (XmlNodeType.Element == node.NodeType) {	
					addNode = node;
					}
				}

				// Only the children of second's root are merged; the root's own attributes are not
				// copied.
				if (null != addNode) {
					foreach (XmlNode node in addNode.ChildNodes) {
						MergeNode(outNode, node);
					}
				}
			}

			return outDoc;
		}

		/// <summary>
		/// Copies each attribute of second's Portal/LeftNav onto first's, overwriting values with
		/// the same name, and edits first in place rather than a clone.
		/// </summary>
		public static XmlDocument MergeLeftNavAttributes(XmlDocument first, XmlDocument second) 
		{
			if (second == null ) {
				return first;
			}

			// outDoc = first
			// inDoc = second
			string xPathToLeftNavNode = "//Portal/LeftNav";

			XmlNode outLeftNav = first.SelectSingleNode(xPathToLeftNavNode);
			XmlNode inLeftNav  = second.SelectSingleNode(xPathToLeftNavNode);

			if (inLeftNav == null) {
				return first;
			}

			if (outLeftNav == null) {
                // With no LeftNav in first, a new one is appended under its document element to
                // receive the attributes.
                outLeftNav = first.CreateElement("LeftNav");
				first.DocumentElement.AppendChild(outLeftNav);
			}

			foreach(XmlAttribute attr in inLeftNav.Attributes) 
			{
				if (null != outLeftNav.Attributes[attr.Name])
				{
					outLeftNav.Attributes[attr.Name].Value = attr.Value;
				}
				else 
				{
					//create new attribute for leftNav element
					XmlAttribute newAttr = first.CreateAttribute(attr.Name);
					newAttr.Value = attr.Value;
					outLeftNav.Attributes.Append(newAttr);
				}
			}	
			return first;
		}

		public static string Merge(XmlDocument first, string xmlStr2)
		{
			// Null or empty text returns first's XML unchanged; otherwise the result comes from a
			// merged clone, and first stays as it was.
			if (xmlStr2 == null) return first.OuterXml;
			if (xmlStr2.Length == 0) return first.OuterXml;

            XmlDocument xmlDoc2 = new XmlDocument();
			xmlDoc2.LoadXml(xmlStr2);
			
			XmlDocument outDoc = Merge(first, xmlDoc2);

			return outDoc.OuterXml;			
		}

		public static string Merge(string xmlStr1, string xmlStr2)
		{
			// An empty first string is returned as is; xmlStr1 must not be null.
			if (xmlStr1.Length == 0) return xmlStr1;
			if (xmlStr2 == null) return xmlStr1;
			if (xmlStr2.Length == 0) return xmlStr1;
			
			XmlDocument doc1 = new XmlDocument();
			XmlDocument doc2 = new XmlDocument();

			doc1.LoadXml(xmlStr1);
			doc2.LoadXml(xmlStr2);
			XmlDocument outDoc = Merge(doc1, doc2);
			return outDoc.OuterXml;
		}

		private static void MergeNode(XmlNode outNode, XmlNode additiveNode)
		{
			string nodeSelectionCriteria = ExtractNodeSelectionCriteria(additiveNode);
			// Text or CDATA replaces the target's whole content: merging <a>new</a> into
			// <a>old<b/></a> leaves <a>new</a>.
			if ("#text" == nodeSelectionCriteria || "#cdata-section" == nodeSelectionCriteria)
			{
				outNode.InnerXml = additiveNode.OuterXml;
				return;
			}

			// Other nameless nodes, such as comments, cannot be matched by XPath and are copied as-is.
			if (nodeSelectionCriteria.StartsWith("#"))
			{
				outNode.AppendChild(outNode.OwnerDocument.ImportNode(additiveNode, true));
				return;
			}

			// The criteria are a relative path such as Item[@Id='7'], so only outNode's direct
			// children are searched.
			XmlNode theMatchingNode = outNode.SelectSingleNode(nodeSelectionCriteria);
			if (null == theMatchingNode)
			{ 
				outNode.AppendChild(outNode.OwnerDocument.ImportNode(additiveNode, true)); 
				return; 
			}

			// Attributes of the additive node are added or overwritten; attributes found only on
			// the target are kept.
			foreach (XmlAttribute attr in additiveNode.Attributes)
			{
				if (null == theMatchingNode.Attributes[attr.Name])
				{ 
					theMatchingNode.Attributes.Append(NewAttribute(theMatchingNode.OwnerDocument, attr.Name, attr.Value));
				}
				else
				{
					theMatchingNode.Attributes[attr.Name].Value = attr.Value; 
				}
			}

			foreach (XmlNode node in additiveNode.ChildNodes)
			{
				MergeNode(theMatchingNode, node);
			}			
		}

		public static string ExtractNodeSelectionCriteria(XmlNode node)
		{
			if (null == node) { return ""; }

			StringBuilder xPath = new StringBuilder();
			xPath.Append(node.Name);

			// Text nodes have null Attributes, so they and elements without attributes yield just
			// the name, such as "#text" or "Page".
			if (null != node.Attributes && 0 < node.Attributes.Count)
			{
				xPath.Append("[");	
	
				XmlAttribute attr = node.Attributes["Id"];
				if (null != attr)
				{ 
					xPath.AppendFormat("@{0}='{1}'", attr.Name, attr.Value);
				}
				else
				{
					for (var i=0; i< node.Attributes.Count; ++i)
					{
						attr = node.Attributes[i];
						string attrVal = attr.Value;
						// Single quotes become double quotes so that the value cannot end the
						// single-quoted XPath literal early.
						if (-1 != attrVal.IndexOf("'")) { attrVal = attrVal.Replace("'", "\""); }
						xPath.AppendFormat("@{0}='{1}'", attr.Name, attrVal);
						if (i+1 < node.Attributes.Count) { xPath.Append(" and "); }
					}
				}
				xPath.Append("]");	
			}
			return xPath.ToString();
		}


		private static XmlAttribute NewAttribute(XmlDocument xmlDoc, string name, string val)
		{
			XmlAttribute attrib = xmlDoc.CreateAttribute(name);
			attrib.Value = val;
			return attrib;
		}

		/// <summary>
		/// Extract the string value from the specifed xpath query node in the provided 
		/// node. Return null when item cannot be identified.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="xPath"></param>
		/// <returns></returns>
		public static string GetInnerText(XmlNode node, string xPath)
		{
			if (null == node) return null;
			XmlNode aNode = node.SelectSingleNode(xPath);
			if (null == aNode) return null;
			
			return aNode.InnerText;
		}

		/// <summary>
		/// Returns defaultValue when the node or the element is missing, but 0 when the element
		/// exists with empty text; any other text goes to int.Parse, which throws on non-numeric
		/// input.
		/// </summary>
		public static int GetIntegerFromCfgFile(XmlNode node, string xPath, int defaultValue)
		{
			object gottenValue = GetInnerText(node, xPath);
			if (null == gottenValue) return defaultValue;
			string oV = gottenValue.ToString();
			if (0 == oV.Length) return 0;
			return int.Parse(oV);
		}

		public static bool GetInnerTextAsBoolean(XmlNode node, string xPath)
		{
			string val = GetInnerText(node, xPath);
			// Missing or empty text reads as false; bool.Parse accepts only "true" or "false" (any
			// case) and throws on anything else.
			if (null == val || "" == val) return false;
			
			return bool.Parse(val);
		}

		public static string GetAttributeText(XmlNode node, string attributeId)
		{
			try 
			{
                if (null == node) return null;
                // A node with null Attributes, such as a text node, throws NullReferenceException
                // here, which the first catch handles.
                if (null == node.Attributes[attributeId]) return null;
                return node.Attributes[attributeId].InnerText;
			}
			catch (System.NullReferenceException nullRef) 
			{
				Console.WriteLine("Exception Message: " + nullRef.Message + " \n Stack Trace: " + nullRef.StackTrace);
				// Rethrown as XmlException carrying the source URI and the parent's XML.
				throw new System.Xml.XmlException("Malformed xml detected in: " + node.BaseURI + "; XML:" + node.ParentNode.OuterXml);
			}
			catch (System.Exception e) 
			{
				Console.WriteLine("Exception Message: " + e.Message + " \n Stack Trace: " + e.StackTrace);
				// Any other failure is written to the console and reported as an empty string
				// rather than null.
				return String.Empty;
			}
		}

		public static bool GetAttributeTextAsBoolean(XmlNode node, string attributeId)
		{
			string val = GetAttributeText(node, attributeId);
			// Unlike GetInnerTextAsBoolean, a missing or empty attribute counts as true.
			if (null == val || "" == val) return true;
			
			return bool.Parse(val);
		}
	}
}
