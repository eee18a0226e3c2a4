// Stand-in for the outside control Khendys.Controls.ExRichTextBox: a RichTextBox that adds plain
// text in a given font by building the RTF for it.
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Khendys.Controls
{
    public class ExRichTextBox : RichTextBox
    {
        /// <summary>
        /// Appends the text at the end in the box's own font.
        /// </summary>
        public void AppendTextAsRtf(string text)
        {
            AppendTextAsRtf(text, Font);
        }

        public void AppendTextAsRtf(string text, Font font)
        {
            Select(TextLength, 0);
            InsertTextAsRtf(text, font);
        }

        /// <summary>
        /// Inserts the text in the given font at the caret (replacing the selection) and puts the
        /// caret behind it.
        /// </summary>
        public void InsertTextAsRtf(string text, Font font)
        {
            if (string.IsNullOrEmpty(text))
                return;
            // Mono's RTF reader does not split the line at a \par that follows text already in
            // that line (it only adds a line end to the line's text, and the next piece lands
            // behind it on the same line), so line breaks go in as plain text.
            text = text.Replace("\r\n", "\n").Replace('\r', '\n');
            int cut = text.IndexOf('\n');
            if (cut >= 0)
            {
                InsertTextAsRtf(text.Substring(0, cut), font);
                SelectedText = "\n";
                InsertTextAsRtf(text.Substring(cut + 1), font);
                return;
            }
            int start = SelectionStart;
            int before = TextLength - SelectionLength;
            SelectedRtf = BuildRtf(text, font);
            Select(start + (TextLength - before), 0);
        }

        private static string BuildRtf(string text, Font font)
        {
            StringBuilder rtf = new StringBuilder();
            rtf.Append(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil\fcharset0 ").Append(font.Name).Append(";}}");
            rtf.Append(@"\f0\fs").Append(((int)Math.Round(font.SizeInPoints * 2)).ToString(CultureInfo.InvariantCulture));
            if (font.Bold)
                rtf.Append(@"\b");
            if (font.Italic)
                rtf.Append(@"\i");
            if (font.Underline)
                rtf.Append(@"\ul");
            rtf.Append(' ');
            // line breaks never reach here: InsertTextAsRtf inserts them as plain text
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c == '\t')
                    rtf.Append(@"\tab ");
                else if (c < 128)
                    rtf.Append(c);
                else if (c < 256)
                    rtf.Append(@"\'").Append(((int)c).ToString("x2"));
                else
                    rtf.Append(@"\u").Append(((short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
            }
            rtf.Append('}');
            return rtf.ToString();
        }
    }
}
