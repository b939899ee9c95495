// Stand-in for an SMTP server: reads a MIME message far enough to find its attachments: headers
// (folded lines joined), multipart bodies split at their boundary, and part bodies decoded from
// base64 or quoted-printable. A part is an attachment when it names a file (Content-Disposition
// filename or Content-Type name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SmtpStandIn
{
    public class MimePart
    {
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<MimePart> parts = new List<MimePart>();
        private string body;

        public string FileName
        {
            get
            {
                return Parameter("Content-Disposition", "filename") ?? Parameter("Content-Type", "name");
            }
        }

        public static MimePart Parse(string text)
        {
            MimePart part = new MimePart();
            int headerEnd = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            string head = headerEnd >= 0 ? text.Substring(0, headerEnd) : text;
            part.body = headerEnd >= 0 ? text.Substring(headerEnd + 4) : string.Empty;

            string name = null;
            foreach (string line in head.Split(new[] { "\r\n" }, StringSplitOptions.None))
            {
                if ((line.StartsWith(" ") || line.StartsWith("\t")) && name != null)
                {
                    part.headers[name] += " " + line.Trim();
                }
                else if (line.IndexOf(':') > 0)
                {
                    name = line.Substring(0, line.IndexOf(':'));
                    part.headers[name] = line.Substring(line.IndexOf(':') + 1).Trim();
                }
            }

            string boundary = part.Parameter("Content-Type", "boundary");
            if (boundary != null && part.Header("Content-Type").StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
            {
                // The body is split at every occurrence of "--boundary", not only at line starts
                // as RFC 2046 requires. The CRLF before each delimiter, which the RFC counts as
                // part of the delimiter, stays at the end of the section's body.
                string[] sections = part.body.Split(new[] { "--" + boundary }, StringSplitOptions.None);
                // The text before the first boundary is the preamble, the one after "--boundary--"
                // the epilogue.
                for (int i = 1; i < sections.Length; i++)
                {
                    if (sections[i].StartsWith("--"))
                    {
                        break;
                    }
                    string section = sections[i].StartsWith("\r\n") ? sections[i].Substring(2) : sections[i];
                    part.parts.Add(Parse(section));
                }
            }
            return part;
        }

        public IEnumerable<MimePart> Attachments()
        {
            if (this.parts.Count == 0 && this.FileName != null)
            {
                yield return this;
            }
            foreach (MimePart child in this.parts)
            {
                foreach (MimePart attachment in child.Attachments())
                {
                    yield return attachment;
                }
            }
        }

        public byte[] DecodeBody()
        {
            string encoding = this.Header("Content-Transfer-Encoding").ToLowerInvariant();
            if (encoding == "base64")
            {
                return Convert.FromBase64String(this.body.Replace("\r\n", string.Empty).Trim());
            }
            if (encoding == "quoted-printable")
            {
                return DecodeQuotedPrintable(this.body);
            }
            return Encoding.Latin1.GetBytes(this.body);
        }

        private string Header(string name)
        {
            string value;
            return this.headers.TryGetValue(name, out value) ? value : string.Empty;
        }

        /// <summary>
        /// The value of a parameter of a header, e.g. the boundary of Content-Type; null when absent.
        /// </summary>
        private string Parameter(string headerName, string parameterName)
        {
            foreach (string item in this.Header(headerName).Split(';'))
            {
                string[] pair = item.Split(new[] { '=' }, 2);
                // Only a parameter named exactly filename or name matches. RFC 2231 forms such as
                // filename*= or filename*0= are not read, and a ';' inside a quoted value splits
                // the value.
                if (pair.Length == 2 && pair[0].Trim().Equals(parameterName, StringComparison.OrdinalIgnoreCase))
                {
                    return pair[1].Trim().Trim('"');
                }
            }
            return null;
        }

        private static byte[] DecodeQuotedPrintable(string text)
        {
            MemoryStream result = new MemoryStream();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '=' && i + 2 < text.Length && text[i + 1] == '\r' && text[i + 2] == '\n')
                {
                    i += 2;
                }
                else if (text[i] == '=' && i + 2 < text.Length)
                {
                    result.WriteByte(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    result.WriteByte((byte)text[i]);
                }
            }
            return result.ToArray();
        }
    }
}
