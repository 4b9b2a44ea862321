using System;
using System.IO;
using System.Text;

namespace RALMEDEX.Common.Utils
{
    /// <summary>
    /// A writer over a file for XmlSerializer output that leaves out the characters XML 1.0
    /// cannot hold, whether they come raw or as the character references ("&amp;#x0;") that
    /// XmlTextWriter writes for them, so that the saved file loads again.
    /// </summary>
    public class SafeXmlStreamWriter : StreamWriter
    {
        private readonly StringBuilder pending = new StringBuilder();

        public SafeXmlStreamWriter(string path)
            : base(path)
        {
        }

        public override void Write(char value)
        {
            Put(value);
        }

        public override void Write(char[] buffer, int index, int count)
        {
            for (int i = index; i < index + count; i++)
            {
                Put(buffer[i]);
            }
        }

        public override void Write(string value)
        {
            if (value != null)
            {
                foreach (char c in value)
                {
                    Put(c);
                }
            }
        }

        public override void Flush()
        {
            Release();
            base.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Holds back a "&amp;#x" reference until its ";" shows whether it names a legal character.
        /// </summary>
        private void Put(char c)
        {
            if (pending.Length == 0 && c != '&')
            {
                if (IsXmlChar(c) || char.IsSurrogate(c))
                {
                    base.Write(c);
                }
                return;
            }
            pending.Append(c);
            string text = pending.ToString();
            if (text.Length <= 3 ? "&#x".StartsWith(text) : (Uri.IsHexDigit(c) && text.Length <= 10))
            {
                return;
            }
            if (c == ';' && text.Length > 4)
            {
                int code = Convert.ToInt32(text.Substring(3, text.Length - 4), 16);
                pending.Length = 0;
                if (IsXmlChar(code))
                {
                    base.Write(text);
                }
                return;
            }
            pending.Length--;
            Release();
            Put(c);
        }

        private void Release()
        {
            string text = pending.ToString();
            pending.Length = 0;
            base.Write(text);
        }

        private static bool IsXmlChar(int code)
        {
            return code == 0x9 || code == 0xA || code == 0xD
                || (code >= 0x20 && code <= 0xD7FF)
                || (code >= 0xE000 && code <= 0xFFFD)
                || (code >= 0x10000 && code <= 0x10FFFF);
        }
    }
}
