/*
 * Captures what an HtmlTextWriter renders by putting this buffer in place of the writer's inner
 * writer and keeping the old one. Callers register edits, either the rendered markup of a control
 * or text inserted around a tag. WriteBufferTo then applies those edits and forwards the result to
 * the kept writer.
 */
using System;
using System.Text;
using System.Web.UI;
using System.IO;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Midebex.Enterprise.PortalFramework 
{
    public class BufferredHtmlWriter : StringBuilderWriter
    {
        private TextWriter _interceptedWriter;

        /// <summary>
        /// After this runs, anything written through outerWriter goes into the buffer, and
        /// InterceptedWriter holds the previous target.
        /// </summary>
        public BufferredHtmlWriter(HtmlTextWriter outerWriter)
            : base(outerWriter.Encoding)
        {
            InterceptedWriter = outerWriter.InnerWriter;
            outerWriter.InnerWriter = this;
        }

        public BufferredHtmlWriter(HtmlTextWriter outerWriter, IFormatProvider formatProvider)
            : base(outerWriter.Encoding, formatProvider)
        {
            InterceptedWriter = outerWriter.InnerWriter;
            outerWriter.InnerWriter = this;
        }

        public virtual TextWriter InterceptedWriter
        {
            get { return _interceptedWriter; }
            set { _interceptedWriter = value; }
        }

        /// <summary>
        /// Renders the control into a separate writer and registers that exact markup as a literal
        /// to replace. A null control does nothing, and a null replaceWith deletes the markup.
        /// Clearing first renders the control without its attributes and children, so the buffered
        /// markup must have been rendered the same way to match.
        /// </summary>
        public void RegisterReplacement(HtmlControl ctlMarkupToReplace, bool clearControlAttribsAndChildren, string replaceWith)
        {
            if (ctlMarkupToReplace == null) return;

            replaceWith = (replaceWith != null) ? replaceWith : String.Empty;

            if (clearControlAttribsAndChildren)
            {
                ctlMarkupToReplace.Controls.Clear();
                ctlMarkupToReplace.Attributes.Clear();
            }

            HtmlTextWriter directHtmlRenderWriter = new HtmlTextWriter(new StringBuilderWriter(this.Encoding));
            ctlMarkupToReplace.RenderControl(directHtmlRenderWriter);

            RegisterStringReplacement(directHtmlRenderWriter.InnerWriter.ToString(), replaceWith);
        }

        /// <summary>
        /// The opening-tag cases use a regex that acts on the first case-insensitive match only,
        /// with {0} receiving the matched tag text. The closing-tag cases are literal replacements,
        /// so they affect every occurrence of that end tag.
        /// </summary>
        public void RegisterReplacement(HtmlTextWriterTag tagKey, LocationOffset locationOffset, string insert)
        {
            StringBuilderWriter sbw;
            HtmlTextWriter writer = new HtmlTextWriter(sbw = new StringBuilderWriter(this.Encoding));

            writer.RenderBeginTag(tagKey);
            string beginTag = sbw.ToString().Trim();
            sbw.Clear();

            // Builds a pattern from the opening tag without its closing ">", so a tag with
            // attributes still matches. For example, "<body>" becomes "\<body(?=[\s/>]).*?>".
            string replaceStep1 = @"\" + beginTag.Substring(0, beginTag.Length - 1) + @"(?=[\s/>]).*?>";

            writer.RenderEndTag();
            string endTag = sbw.ToString().Trim();
            sbw.Clear();

            switch (locationOffset)
            {
                case LocationOffset.AfterBeginTag:
                    RegisterRegExReplacement(replaceStep1, "{0}" + insert);
                    break;
                case LocationOffset.BeforeBeginTag:
                    RegisterRegExReplacement(replaceStep1, insert + "{0}");
                    break;
                case LocationOffset.AfterEndTag:
                    RegisterStringReplacement(endTag, endTag + insert);
                    break;
                case LocationOffset.BeforeEndTag:
                default:
                    RegisterStringReplacement(endTag, insert + endTag);
                    break;
            }          
        }

        /// <summary>
        /// Sends the output to the writer that was intercepted, not to this writer's base.
        /// </summary>
        public override void WriteBufferTo(bool replaceRegisteredStrings, bool clearBuffer)
        {
            base.WriteBufferTo(InterceptedWriter, replaceRegisteredStrings, clearBuffer);
        }
    }
}
