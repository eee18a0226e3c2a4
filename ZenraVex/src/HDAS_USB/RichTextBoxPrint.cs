using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace HDAS_USB
{
    /// <summary>
    /// A RichTextBox that prints its formatted text into the margin bounds of a page. It lays out
    /// and draws the text itself (fonts, colours, paragraph alignment, word wrap), so it works
    /// without the Windows rich edit control (EM_FORMATRANGE), e.g. on Mono.
    /// </summary>
    public class RichTextBoxPrint : RichTextBox
    {
        // text and style runs, rebuilt when the text changes
        private string m_layoutText;
        private List<StyleRun> m_runs;

        private class StyleRun
        {
            public int start;
            public int length;
            public Font font;
            public Color color;
            public HorizontalAlignment alignment;
        }

        private class LinePart
        {
            public string text;
            public StyleRun style;
            public float width;
        }

        /// <summary>
        /// RTF of the text; an empty value or plain text is taken as text.
        /// </summary>
        public new string Rtf
        {
            get { return base.Rtf; }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    base.Text = "";
                }
                else if (value.StartsWith("{\\rtf"))
                {
                    base.Rtf = value;
                }
                else
                {
                    base.Text = value;
                }
                m_runs = null;
            }
        }

        /// <summary>
        /// Appends text in the given font.
        /// </summary>
        public void AppendTextAsRtf(string text, Font font)
        {
            int start = TextLength;
            AppendText(text);
            Select(start, TextLength - start);
            SelectionFont = font;
            Select(TextLength, 0);
            m_runs = null;
        }

        /// <summary>
        /// Lays the characters charFrom..charTo out into e.MarginBounds, line by line, and draws
        /// them when render is not 0. Returns the index of the first character that did not fit
        /// (charTo when everything fitted).
        /// </summary>
        public int Print(int charFrom, int charTo, PrintPageEventArgs e, int render)
        {
            BuildRuns();
            string text = m_layoutText;
            if (charTo > text.Length)
            {
                charTo = text.Length;
            }
            Graphics g = e.Graphics;
            Rectangle area = e.MarginBounds;
            StringFormat format = new StringFormat(StringFormat.GenericTypographic);
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            float y = area.Top;
            int pos = charFrom;
            while (pos < charTo)
            {
                List<LinePart> line = new List<LinePart>();
                float lineWidth = 0;
                int end = LayoutLine(g, format, text, pos, charTo, area.Width, line, ref lineWidth);
                float height = 0;
                foreach (LinePart part in line)
                {
                    height = Math.Max(height, part.style.font.GetHeight(g));
                }
                if (line.Count == 0)
                {
                    // an empty paragraph has the height of its paragraph mark
                    height = FindRun(Math.Min(pos, text.Length - 1)).font.GetHeight(g);
                }
                if (y + height > area.Bottom)
                {
                    break;
                }
                if (render != 0 && line.Count > 0)
                {
                    float x = area.Left;
                    HorizontalAlignment alignment = line[0].style.alignment;
                    if (alignment == HorizontalAlignment.Center)
                    {
                        x += (area.Width - lineWidth) / 2;
                    }
                    else if (alignment == HorizontalAlignment.Right)
                    {
                        x += area.Width - lineWidth;
                    }
                    foreach (LinePart part in line)
                    {
                        using (Brush brush = new SolidBrush(part.style.color))
                        {
                            g.DrawString(part.text, part.style.font, brush, x, y, format);
                        }
                        x += part.width;
                    }
                }
                y += height;
                pos = end;
                if (pos < charTo && text[pos] == '\n')
                {
                    pos++;
                }
            }
            return pos;
        }

        /// <summary>
        /// Fills one line from pos: whole words while they fit, a word longer than the line is
        /// cut. Returns the index after the line (at the paragraph mark if the line ends there).
        /// </summary>
        private int LayoutLine(Graphics g, StringFormat format, string text, int pos, int charTo, float width, List<LinePart> line, ref float lineWidth)
        {
            int i = pos;
            while (i < charTo && text[i] != '\n')
            {
                StyleRun run = FindRun(i);
                // a word: up to and including the next space, within one style run
                int end = i;
                int runEnd = Math.Min(run.start + run.length, charTo);
                while (end < runEnd && text[end] != '\n' && text[end] != ' ')
                {
                    end++;
                }
                while (end < runEnd && text[end] == ' ')
                {
                    end++;
                }
                string word = text.Substring(i, end - i);
                float w = g.MeasureString(word, run.font, PointF.Empty, format).Width;
                if (lineWidth + w > width && word.Trim().Length > 0)
                {
                    if (line.Count > 0)
                    {
                        // the word goes to the next line
                        return i;
                    }
                    // the word alone is too long: cut it, at least one character per line
                    int n = word.Length;
                    while (n > 1 && g.MeasureString(word.Substring(0, n), run.font, PointF.Empty, format).Width > width)
                    {
                        n--;
                    }
                    word = word.Substring(0, n);
                    w = g.MeasureString(word, run.font, PointF.Empty, format).Width;
                    end = i + n;
                    AddPart(line, word, run, w, ref lineWidth);
                    return end;
                }
                AddPart(line, word, run, w, ref lineWidth);
                i = end;
            }
            return i;
        }

        private static void AddPart(List<LinePart> line, string word, StyleRun run, float w, ref float lineWidth)
        {
            LinePart part = new LinePart();
            part.text = word;
            part.style = run;
            part.width = w;
            line.Add(part);
            lineWidth += w;
        }

        private StyleRun FindRun(int index)
        {
            foreach (StyleRun run in m_runs)
            {
                if (index < run.start + run.length)
                {
                    return run;
                }
            }
            return m_runs[m_runs.Count - 1];
        }

        /// <summary>
        /// Reads font, colour and alignment of every character and joins equal neighbours.
        /// </summary>
        private void BuildRuns()
        {
            if (m_runs != null && m_layoutText == Text)
            {
                return;
            }
            m_layoutText = Text;
            m_runs = new List<StyleRun>();
            int selStart = SelectionStart;
            int selLength = SelectionLength;
            StyleRun current = null;
            for (int i = 0; i < m_layoutText.Length; i++)
            {
                Select(i, 1);
                Font font = SelectionFont ?? Font;
                Color color = SelectionColor;
                HorizontalAlignment alignment = SelectionAlignment;
                if (current != null && current.font.Equals(font) && current.color == color && current.alignment == alignment)
                {
                    current.length++;
                    continue;
                }
                current = new StyleRun();
                current.start = i;
                current.length = 1;
                current.font = font;
                current.color = color;
                current.alignment = alignment;
                m_runs.Add(current);
            }
            if (m_runs.Count == 0)
            {
                current = new StyleRun();
                current.font = Font;
                current.color = ForeColor;
                m_runs.Add(current);
            }
            Select(selStart, selLength);
        }
    }
}
