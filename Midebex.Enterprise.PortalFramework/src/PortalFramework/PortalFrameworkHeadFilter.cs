using System;
using System.Text;
using System.Web;
using Midebex.Enterprise.Portal.Utilities;

namespace Midebex.Enterprise.PortalFramework
{
    /// <summary>
    /// A response filter that inserts the collected head markup right after the first head tag,
    /// then passes every byte on to the wrapped stream.
    /// </summary>
    public class PortalFrameworkHeadFilter : System.IO.Stream
    {
        //instance properties
        private string _baseHREF;
        private string _baseTarget;
        private string _documentDomain;
        private System.IO.Stream _existingStream;
        private System.Text.StringBuilder _linkTags;
        private System.Text.StringBuilder _linkTags2;
        private System.Text.StringBuilder _literalText;
        private string _startWrapperText;
        private string _endWrapperText;
        private System.Text.StringBuilder _metaTags;
        private System.Text.StringBuilder _javascript;
        private System.Text.StringBuilder _javascript2;
        private long _position;
        private HttpResponse _response;
        private bool _enableSEOHeadReordering;

        private ConsolidatedClientScriptManager _csrm;

        //keeps incomplete multi-byte sequences between Write calls
        private System.Text.Decoder _htmlDecoder = new System.Text.UTF8Encoding(false, true).GetDecoder();

        //declare so we will only find one head tag
        private bool foundFirstHead;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="existingStream">Stream that will be our base storage for our new head</param>
        public PortalFrameworkHeadFilter(System.IO.Stream existingStream) : this(existingStream, null, false, null) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="existingStream">Stream that will be our base storage for our new head</param>
        public PortalFrameworkHeadFilter(System.IO.Stream existingStream, HttpResponse response, bool enableSEOHeadReordering, ConsolidatedClientScriptManager csrm)
        {
            //initialize stream
            this._existingStream = existingStream;
            //instantiate classwide stringbuilder
            _linkTags = new System.Text.StringBuilder();
            _linkTags2 = new System.Text.StringBuilder();
            _metaTags = new System.Text.StringBuilder();
            _literalText = new System.Text.StringBuilder();
            _javascript = new System.Text.StringBuilder();
            _javascript2 = new System.Text.StringBuilder();
            _response = response;
            this._enableSEOHeadReordering = enableSEOHeadReordering;
            _csrm = csrm;
        }//end Constructor

        /// <summary>
        /// BaseHREF property.<br/><br/>
        /// Gets/Sets the base href for the BASE HTML tag
        /// </summary>
        public string BaseHREF
        {
            get
            {
                return _baseHREF;
            }

            set
            {
                _baseHREF = value;
            }
        }//end BaseHREF property

        /// <summary>
        /// BaseTarget property.<br/><br/>
        /// Gets/Sets the base target for the BASE HTML tag
        /// </summary>
        public string BaseTarget
        {
            get
            {
                return _baseTarget;
            }

            set
            {
                _baseTarget = value;
            }
        }//end BaseTarget property

        /// <summary>
        /// DocumentDomain property.<br/><br/>
        /// Gets/Sets the value assigned to document.domain by a script in the head
        /// </summary>
        public string DocumentDomain
        {
            get
            {
                return _documentDomain;
            }

            set
            {
                _documentDomain = value;
            }
        }//end DocumentDomain property

        public virtual bool IsOkToConsolidateScripts
        {
            get
            {
                // When true, the _csrm field must be set, because AddJavascript and
                // AddStyleSheetReference use it without a null check.
                return ConsolidationSettings.ParticipateInScriptConsolidation;
            }
        }

        private string RenderTags()
        {
            // We're mixing old and new. As we talk to our freinds, help them see the benefit
            // of going to the new way, by registering the js/css with the script manager.
            if (_csrm != null)
            {
                _linkTags2.Append(_csrm.GenerateClientScriptIncludesMarkup(new ScriptMarkupLocation(ScriptType.css)));
                _javascript2.Append(_csrm.GenerateClientScriptIncludesMarkup(new ScriptMarkupLocation(ScriptType.js, true)));
            }


            // Output order is wrapper start, document.domain, base tags, managed css, link tags,
            // meta, literal text, managed js, added scripts, wrapper end.
            System.Text.StringBuilder b = new System.Text.StringBuilder();

            if (IsUsefulParam(_startWrapperText))
            {
                b.Append(_startWrapperText);
            }

            if (IsUsefulParam(_documentDomain))
            {
                // The domain is inserted into the script without escaping.
                b.AppendFormat("<script>document.domain='{0}';</script>\r\n", _documentDomain);
            }

            if (IsUsefulParam(BaseHREF))
            {
                b.AppendFormat("<base href={0}{1}{0}>", '"', BaseHREF);
            }

            if (IsUsefulParam(BaseTarget))
            {
                b.AppendFormat("<base target={0}{1}{0}>", '"', BaseTarget);
            }

            if (IsUsefulParam(_linkTags2.ToString()))
            {
                b.Append(_linkTags2.ToString());
            }

            if (IsUsefulParam(_linkTags.ToString()))
            {
                b.Append(_linkTags.ToString());
            }

            if (IsUsefulParam(_metaTags.ToString()))
            {
                b.Append(_metaTags.ToString());
            }

            if (IsUsefulParam(_literalText.ToString()))
            {
                b.Append(_literalText.ToString());
            }

            if (IsUsefulParam(_javascript2.ToString()))
            {
                b.Append(_javascript2.ToString());
            }

            if (IsUsefulParam(_javascript.ToString()))
            {
                b.Append(_javascript.ToString());
            }

            if (IsUsefulParam(_endWrapperText))
            {
                b.Append(_endWrapperText);
            }

            return b.ToString();
        }//end RenderTags()

        /// <summary>
        /// True only for a non-null, non-empty string.
        /// </summary>
        private static bool IsUsefulParam(string p)
        {
            return p != null && 0 < p.Length;
        }


        /// <summary>
        /// Method to add new Link Tags to our internal StringBuilder object.
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Relationship"></param>
        /// <param name="HREF"></param>
        public void AddLinkTag(string Type, string Relationship, string HREF)
        {
            // Attribute values are written as given, without HTML encoding.
            _linkTags.AppendFormat("<link type={0}{1}{0} rel={0}{2}{0} href={0}{3}{0} />\r\n", '"', Type, Relationship, HREF);
        }

        /// <summary>
        /// Method to add new Link Tags to our internal StringBuilder object.
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Relationship"></param>
        /// <param name="HREF"></param>
        /// <param name="ID"></param>
        public void AddLinkTag(string Type, string Relationship, string HREF, string ID)
        {
            _linkTags.AppendFormat("<link id={0}{4}{0} type={0}{1}{0} rel={0}{2}{0} href={0}{3}{0} />\r\n", '"', Type, Relationship, HREF, ID);
        }

        /// <summary>
        /// Overload Method to add new Link Tags to our internal StringBuilder object.
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="Relationship"></param>
        /// <param name="HREF"></param>
        /// <param name="LinkCharacterSet"></param>
        /// <param name="HREFLang"></param>
        /// <param name="Media"></param>
        /// <param name="ReverseRelationship"></param>
        /// <param name="Target"></param>
        public void AddLinkTag(string Type, string Relationship, string HREF, string LinkCharacterSet, string HREFLang, string Media, string ReverseRelationship, string Target)
        {
            // Unlike the other overloads, no line break is added after this tag.
            _linkTags.AppendFormat("<link type={0}{1}{0} rel={0}{2}{0} href={0}{3}{0} charset={0}{4}{0} hreflang={0}{5}{0} media={0}{6}{0} rev={0}{7}{0} target={0}{8}{0} />",
              '"', Type, Relationship, HREF, LinkCharacterSet, HREFLang, Media, ReverseRelationship, Target);
        }//end AddLinkTag overload method

        /// <summary>
        /// Method to add literal text.
        /// </summary>
        /// <param name="LiteralText"></param>
        public void AddLiteralText(string LiteralText)
        {
            // We really don't care what they put in the LiteralText
            // since it will be emitted as is..
            _literalText.Append(LiteralText + "\r\n");
        }

        /// <summary>
        /// Method to add literal text for the starting of a wrapper element.
        /// </summary>
        /// <param name="LiteralText"></param>
        public void AddStartWrapperText(string LiteralText)
        {
            // We really don't care what they put in the LiteralText
            // since it will be emitted as is..
            _startWrapperText = LiteralText + "\r\n";
        }

        /// <summary>
        /// Method to add literal text for the closing of a wrapper element.
        /// </summary>
        /// <param name="LiteralText"></param>
        public void AddEndWrapperText(string LiteralText)
        {
            // We really don't care what they put in the LiteralText
            // since it will be emitted as is..
            _endWrapperText = _endWrapperText + LiteralText + "\r\n";
        }

        /// <summary>
        /// Method to add Javascript elements to our output stream.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="script"></param>
        public void AddJavascript(string src, string script)
        {
            if (null != src && 0 < src.Length)
            {
                // An empty or null src is written as an empty placeholder in the script tag.
                src = " src=\"" + src + "\"";
            }

            // A tag is only emitted when script has a body, so a src given with no script produces
            // nothing.
            if (null != script && 0 < script.Length)
            {
                _javascript.AppendFormat("<script language=\"javaScript\" {0} type=\"text/javascript\">{1}</script>\r\n", src, script);
            }
        } //end AddJavascript

        /// <summary>
        /// Method to add Javascript elements to our output stream.
        /// </summary>
        /// <param name="javascriptPath"></param>
        public virtual void AddJavascript(string javascriptPath)
        {
            if (IsOkToConsolidateScripts)
            {
                // The file name without extension is the registration key, so two paths with the
                // same file name share one key.
                _csrm.RegisterClientScriptInclude(System.IO.Path.GetFileNameWithoutExtension(javascriptPath), javascriptPath, true);
            }
            else
            {
                _javascript.AppendFormat("<script language=\"javaScript\" src=\"{0}\" type=\"text/javascript\"></script>\r\n", javascriptPath);
            }
        } //end AddJavascript

        /// <summary>
        /// Method to add Meta tags to our output stream
        /// </summary>
        /// <param name="Name">Name attribute (if populated, completely ignores the HTTPEquiv attribute)</param>
        /// <param name="HTTPEquiv">HTTPEquiv attribute (ignored if Name attributed populated)</param>
        /// <param name="Content">Content attribute</param>
        /// <param name="Scheme">Schema scheme</param>
        public void AddMetaTag(string Name, string HTTPEquiv, string Content, string Scheme)
        {
            // Only an empty string selects http-equiv; a null Name is not equal to "", so it takes
            // the name branch.
            if (Name != "")
                _metaTags.AppendFormat("<meta name={0}{1}{0} content={0}{2}{0} scheme={0}{3}{0} />",
                  '"', Name, Content, Scheme);
            else
                _metaTags.AppendFormat("<meta http-equiv={0}{1}{0} content={0}{2}{0} scheme={0}{3}{0} />",
                  '"', HTTPEquiv, Content, Scheme);
        }

        /// <summary>
        /// This method adds a link to some external style sheet, such as "CheckoutPreload.css"
        /// </summary>
        /// <param name="cssPath">The actual value to place in the href of the style sheet link.</param>
        /// <param name="Id"></param>
        public virtual void AddStyleSheetReference(string cssPath, string Id)
        {
            // A non-empty Id always bypasses consolidation so the link keeps its id attribute.
            Id = Id == null ? string.Empty : Id;

            if (IsOkToConsolidateScripts && 0 >= Id.Length)
            {
                _csrm.RegisterClientScriptInclude(System.IO.Path.GetFileNameWithoutExtension(cssPath), cssPath);
            }
            else
            {
                AddLinkTag("text/css", "stylesheet", cssPath, Id);
            }
        }

        private bool IsThisAnHtmlStream()
        {
            // With no response available, the content is assumed to be HTML.
            if (_response == null)
            {
                // I haven't found a case yet when this would return true even if HTML exists.
                return true;
            }

            // ContentType is compared case-sensitively and must start with text/html.
            return _response.ContentType.StartsWith("text/html");
        }

        /// <summary>
        /// Determines which string to search for in the incoming buffer stream.
        /// </summary>
        protected string ChangesBeginTagDefault
        {
            get
            {
                return "<head>";
            }
        }


        /// <summary>
        /// Determines which string to search for in the incoming buffer stream.
        /// </summary>
        protected virtual string ChangesEndTagDefault
        {
            get { return "</head>"; }
        }

        /// <summary>
        /// Determines which string to search for in the incoming buffer stream.
        /// </summary>
        protected virtual string ChangesBeginTag
        {
            get { return ChangesBeginTagDefault; }
        }


        /// <summary>
        /// Determines which string to search for in the incoming buffer stream.
        /// </summary>
        protected virtual string ChangesEndTag
        {
            get { return ChangesEndTagDefault; }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            /* We have to create a new buffer based on the requested offset and count so that
             * we avoid those astronomically prohibitive casing issues found when using the source buffer.
             */
            byte[] MyBuffer = new byte[count];
            Buffer.BlockCopy(buffer, offset, MyBuffer, 0, count);

            byte[] data;

            if (IsThisAnHtmlStream())
            {
                //UTF8 without a byte order mark, throwing on invalid bytes
                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding(false, true);

                //Places the byte buffer into the string for parsing (and recognition)
                char[] htmlChars = new char[_htmlDecoder.GetCharCount(MyBuffer, 0, MyBuffer.Length)];
                _htmlDecoder.GetChars(MyBuffer, 0, MyBuffer.Length, htmlChars, 0);
                string html = new string(htmlChars);

                //drop down so we can search on the lower version of the string we're looking for
                string theBeginTag = ChangesBeginTag;
                //if we do not find the tag we're looking for then check to see if we can find our default
                if (html.IndexOf(theBeginTag) < 0)
                {
                    theBeginTag = ChangesBeginTagDefault;
                }
                //initialize to substring without our angle bracket
                theBeginTag = theBeginTag.ToLower().Substring(0, theBeginTag.Length - 1);

                //do the reverse now with the ending tag
                string theEndTag = ChangesEndTag.ToLower();
                if (html.IndexOf(theEndTag) < 0)
                {
                    theEndTag = ChangesEndTagDefault.ToLower();
                }
                // Each Write call handles one chunk, so a head tag split across two chunks is
                // never found and nothing is inserted.
                if (!foundFirstHead)
                {

                    int beginTagPos = StringUtility.IndexOfIgnoringCase(html, theBeginTag);
                    int endTagPos = StringUtility.IndexOfIgnoringCase(html, theEndTag);

                    //Find our beginning tag
                    if (beginTagPos != -1)
                    {
                        //Find the tag closing bracket, add 1 so we have the ending ">" in our string
                        int theBeginningTagClosePos = html.IndexOf(">", beginTagPos) + 1;
                        //initialize our new string to our first part of html
                        string newString = html.Substring(0, theBeginningTagClosePos);

                        string titleTags = string.Empty;
                        string metaTags = string.Empty;
                        string injectTags = string.Empty;
                        string htmlMiddle = string.Empty;

                        // Title and meta tags are moved ahead of the inserted markup so they
                        // appear first in the head.
                        if (_enableSEOHeadReordering)
                        {
                            // start code for reordering our Meta tags and Title tags
                            if (endTagPos != -1)
                            {
                                // The end tag must follow the begin tag; otherwise the length is
                                // negative and Substring throws.
                                htmlMiddle = html.Substring(theBeginningTagClosePos, endTagPos - theBeginningTagClosePos);

                                titleTags = this.GetTitleTags(ref htmlMiddle);
                                // attempt to naively find the first occurance of "<meta" if not pattern matched to find "<meta" w/ or w/out end tag "</meta>"
                                metaTags = this.GetMetaTags(ref htmlMiddle);

                                injectTags = html.Substring(endTagPos);
                            }
                            else
                            {
                                // With no end tag in this chunk, the whole chunk is scanned and
                                // changed, including the part before the head.
                                titleTags = this.GetTitleTags(ref html);
                                // attempt to naively find the first occurance of "<meta" if not pattern matched to find "<meta" w/ or w/out end tag "</meta>"
                                metaTags = this.GetMetaTags(ref html);
                                // This offset was computed before titles and metas were removed,
                                // so it may no longer line up with the shortened html.
                                injectTags = html.Substring(theBeginningTagClosePos);
                            }
                        }
                        else
                        {
                            injectTags = html.Substring(theBeginningTagClosePos);
                        }

                        string NewTags = RenderTags();

                        html = newString;
                        if (titleTags.Length > 0)
                        {
                            html += titleTags;
                        }
                        if (metaTags.Length > 0)
                        {
                            html += metaTags;
                        }

                        html += NewTags;

                        // Resulting order: opening head tag, titles, metas, new tags, remaining
                        // head content, then the rest of the chunk.
                        if (htmlMiddle.Length > 0)
                        {
                            html += htmlMiddle;
                        }

                        html += injectTags;

                        // Set only when a begin tag was found, so later chunks are still searched
                        // until one is found.
                        foundFirstHead = true;

                    }//end if beginTagPos not -1
                }

                //get the bytes again
                data = encoding.GetBytes(html);
            }
            else
            {
                // This is not an HTML-content request.
                data = MyBuffer;
            }

            //Write the byte array back to our received stream
            _existingStream.Write(data, 0, data.GetLength(0));
        }

        private string GetTitleTags(ref string s)
        {
            System.Text.StringBuilder titleTags = new System.Text.StringBuilder();
            // This matches either a title start tag alone, or a start tag immediately followed by
            // its closing tag; the text between them is not part of the match.
            string titleTagPattern = @"(<title[\s|>].[^>]*></title>|<title[\s|>].[^>]*>)";
            System.Text.RegularExpressions.RegexOptions options
                = System.Text.RegularExpressions.RegexOptions.IgnoreCase
                | System.Text.RegularExpressions.RegexOptions.Multiline
                | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace;
            // IgnorePatternWhitespace drops literal spaces in the pattern, and the \s class is
            // unaffected.
            System.Text.RegularExpressions.Regex titleTagsRegEx = new System.Text.RegularExpressions.Regex(titleTagPattern, options);
            System.Text.RegularExpressions.MatchCollection titleTagMatches = titleTagsRegEx.Matches(s);

            foreach (System.Text.RegularExpressions.Match titleTagMatch in titleTagMatches)
            {
                titleTags.Append(titleTagMatch.Value);
                titleTags.Append("\r\n");
                // Replace removes every copy of the matched text, so duplicates are gone after the
                // first pass while each match is still appended.
                s = s.Replace(titleTagMatch.Value, ""); // remove from original
            }

            return titleTags.ToString();

        }

        private string GetMetaTags(ref string s)
        {
            System.Text.StringBuilder metaTags = new System.Text.StringBuilder();
            string metaTagPattern = @"(<meta[\s|>].[^>]*></meta>|<meta[\s|>].[^>]*>)";
            System.Text.RegularExpressions.RegexOptions options
                = System.Text.RegularExpressions.RegexOptions.IgnoreCase
                | System.Text.RegularExpressions.RegexOptions.Multiline
                | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace;
            // Same approach as GetTitleTags; a meta tag inside a comment or script is also matched
            // and moved.
            System.Text.RegularExpressions.Regex metaTagsRegEx = new System.Text.RegularExpressions.Regex(metaTagPattern, options);
            System.Text.RegularExpressions.MatchCollection metaTagMatches = metaTagsRegEx.Matches(s);

            foreach (System.Text.RegularExpressions.Match metaTagMatch in metaTagMatches)
            {
                metaTags.Append(metaTagMatch.Value);
                metaTags.Append("\r\n");
                // Matches that are identical are appended once per match but removed together on
                // the first replace.
                s = s.Replace(metaTagMatch.Value, ""); // remove from original
            }

            return metaTags.ToString();

        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override long Length
        {
            get
            {
                // Always reports zero length, no matter what has been written.
                return 0;
            }
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override long Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override void Close()
        {
            _existingStream.Close();
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override void Flush()
        {
            _existingStream.Flush();
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override int Read(byte[] MyBuffer, int offset, int count)
        {
            return _existingStream.Read(MyBuffer, offset, count);
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override long Seek(long offset, System.IO.SeekOrigin direction)
        {
            return _existingStream.Seek(offset, direction);
        }

        /// <summary>
        /// Override required for stream implementation.
        /// </summary>
        public override void SetLength(long length)
        {
            _existingStream.SetLength(length);
        }


    }//end PortalFrameworkHeadFilter Class
}
