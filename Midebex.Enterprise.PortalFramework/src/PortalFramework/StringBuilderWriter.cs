/*
 * A TextWriter that collects every character in a StringBuilder instead of emitting it, and keeps
 * two tables of pending edits: literal strings and regular expressions. Only Write(char) is
 * overridden, and TextWriter's other Write overloads reach it. PerformRegisteredReplacements
 * applies the literal edits first, then the regex ones. WriteBufferTo copies the result one
 * character at a time to a target writer.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;

namespace Midebex.Enterprise.PortalFramework
{

    public class StringBuilderWriter : TextWriter
    {
        private Encoding _encoding;
        private Hashtable _registeredStringReplacements;
        private Hashtable _registeredRegExReplacements;
        private StringBuilder _buffer;

        public StringBuilderWriter(Encoding encoding)
        {
            _encoding = encoding;
            Initialize();
        }

        public StringBuilderWriter(Encoding encoding, IFormatProvider formatProvider)
            : base(formatProvider)
        {
            _encoding = encoding;
            Initialize();
        }

        /// <summary>
        /// This is virtual and called from both constructors, so an override runs before the body
        /// of a derived constructor.
        /// </summary>
        protected virtual void Initialize()
        {
            Buffer = new StringBuilder();
            RegisteredStringReplacements = new Hashtable();
            RegisteredRegExReplacements = new Hashtable();
        }

        public override Encoding Encoding
        {
            get { return _encoding; }
        }

        public Hashtable RegisteredStringReplacements
        {
            get { return _registeredStringReplacements; }
            protected set { _registeredStringReplacements = value; }
        }

        public Hashtable RegisteredRegExReplacements
        {
            get { return _registeredRegExReplacements; }
            protected set { _registeredRegExReplacements = value; }
        }

        /// <summary>
        /// A null or empty oldString is ignored. The first registration for a string wins, and
        /// later duplicates are dropped. A null newString turns the edit into a deletion.
        /// </summary>
        public void RegisterStringReplacement(string oldString, string newString)
        {
            oldString = (oldString != null) ? oldString : String.Empty;
            if (oldString.Length > 0 && !RegisteredStringReplacements.Contains(oldString))
                RegisteredStringReplacements.Add(oldString, (newString != null) ? newString : String.Empty);
        }

        /// <summary>
        /// The same first-registration-wins rule applies. A null regex becomes an empty pattern,
        /// which matches at position 0, so "X{0}" would prepend "X".
        /// </summary>
        public void RegisterRegExReplacement(string regex, string replaceWithFormat)
        {
            regex = (regex != null) ? regex : String.Empty;
            if (!RegisteredRegExReplacements.Contains(regex))
                RegisteredRegExReplacements.Add(regex, (replaceWithFormat != null) ? replaceWithFormat : String.Empty);
        }

        /// <summary>
        /// Hashtable keys come back in no fixed order, so overlapping edits can depend on
        /// enumeration order. Literal keys replace every occurrence. For example, a regex key of
        /// "\&lt;body(?=[\s/&gt;]).*?&gt;" with the format "{0}&lt;p&gt;" turns "&lt;BODY
        /// class=a&gt;" into "&lt;BODY class=a&gt;&lt;p&gt;", but only at the first match.
        /// </summary>
        public void PerformRegisteredReplacements()
        {
            foreach (string strKey in RegisteredStringReplacements.Keys)
            {
                Buffer = Buffer.Replace(strKey, RegisteredStringReplacements[strKey].ToString());
            }

            string strBuffer = Buffer.ToString();
            foreach (string strKey in RegisteredRegExReplacements.Keys)
            {
                Regex regEx = new Regex(strKey, RegexOptions.IgnoreCase);
                Match regExMatch = regEx.Match(strBuffer);

                if (regExMatch.Success)
                {
                    string replaceWith = String.Format(RegisteredRegExReplacements[strKey].ToString(), regExMatch.Value);
                    strBuffer = regEx.Replace(strBuffer, replaceWith, 1);
                }
            }

            // The same StringBuilder instance is emptied and refilled, so references to Buffer
            // stay valid.
            this.Clear();
            this.Buffer.Append(strBuffer);
        }

        public StringBuilder Buffer
        {
            get { return _buffer; }
            protected set { _buffer = value; }
        }

        #region methods

        public override void Write(char value)
        {
            Buffer.Append(value);
        }

        public virtual void WriteBufferTo(bool replaceRegisteredStrings, bool clearBuffer)
        {
            // perform all registered replacements in buffer before writing buffer contents
            if (replaceRegisteredStrings)
                PerformRegisteredReplacements();

            // all of the base class members (notably INDENT) are private and unavailable to inner writer
            for (int i = 0; i < Buffer.Length; i++)
            {
                // only writes current BaseWriter (Response.OutputStream) encoded buffer
                base.Write(Buffer[i]);
            }

            if (clearBuffer)
                Clear();
        }

        /// <summary>
        /// If writer is null, the method returns before any replacement or clearing, so the buffer
        /// keeps its content.
        /// </summary>
        public virtual void WriteBufferTo(TextWriter writer, bool replaceRegisteredStrings, bool clearBuffer)
        {
            if (writer == null) return;

            // perform all registered replacements in buffer before writing buffer contents
            if (replaceRegisteredStrings)
                PerformRegisteredReplacements();

            // all of the base class members (notably INDENT) are private and unavailable to inner writer
            for (int i = 0; i < Buffer.Length; i++)
            {
                // only writes current BaseWriter (Response.OutputStream) encoded buffer
                writer.Write(Buffer[i]);
            }

            if (clearBuffer)
                Clear();
        }

        /// <summary>
        /// Clears only the text. The registered edits remain and are applied again on the next
        /// replacement pass.
        /// </summary>
        public virtual void Clear()
        {
            Buffer.Remove(0, Buffer.Length);
        }

        public override string ToString()
        {
            return Buffer.ToString();
        }
        #endregion
    }
}
