using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EDIC2
{
    /// <summary>
    /// The reading pane: a RichTextBox that holds inserted links and prints its text page by page.
    /// A link is drawn blue and underlined, and its range is kept here, so a click inside it raises
    /// LinkClicked on Windows and under Mono alike (Mono's RichTextBox has no link format and
    /// ignores SendMessage).
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// One inserted link: its place in Text and the text LinkClicked reports for it.
        /// </summary>
        private class LinkRange
        {
            public int Start;
            public int Length;
            public string LinkText;
            public Font BaseFont;
            public Color BaseColor;
        }

        private List<LinkRange> m_Links = new List<LinkRange>();

        /// <summary>
        /// Inserts text at the position as a link; LinkClicked reports the text.
        /// </summary>
        public void InsertLink(string text, int position)
        {
            InsertLink(text, position, text);
        }

        /// <summary>
        /// Inserts text at the caret as a link; only the text is shown, and LinkClicked reports
        /// "text#hyperlink".
        /// </summary>
        public void InsertLink(string text, string hyperlink)
        {
            InsertLink(text, SelectionStart, text + "#" + hyperlink);
        }

        private void InsertLink(string text, int position, string linkText)
        {
            Select(position, 0);
            Font font = SelectionFont ?? Font;
            Color color = SelectionColor;

            SelectedText = text;

            Select(position, text.Length);
            SelectionFont = new Font(font, font.Style | FontStyle.Underline);
            SelectionColor = Color.Blue;

            // On Windows text put at an empty selection takes its format; the SelectedText
            // override does the same for Mono.
            Select(position + text.Length, 0);
            SelectionFont = font;
            SelectionColor = color;

            LinkRange link = new LinkRange();
            link.Start = position;
            link.Length = text.Length;
            link.LinkText = linkText;
            link.BaseFont = font;
            link.BaseColor = color;
            m_Links.Add(link);
        }

        /// <summary>
        /// Keeps the link ranges on their text: links after the replaced selection move with it,
        /// and a link the replacement cuts into is no longer a link. Text put right after a link
        /// gets the format in force before the link: Mono gives new text the format of the
        /// character before it and keeps no format for an empty selection.
        /// </summary>
        public override string SelectedText
        {
            get { return base.SelectedText; }
            set
            {
                int start = SelectionStart;
                int end = start + SelectionLength;
                int oldLength = TextLength;
                LinkRange before = null;

                foreach (LinkRange link in m_Links)
                {
                    if (start.Equals(link.Start + link.Length))
                    {
                        before = link;
                    }
                }

                base.SelectedText = value;

                int delta = TextLength - oldLength;
                for (int i = m_Links.Count - 1; i >= 0; i--)
                {
                    LinkRange link = m_Links[i];
                    if (end <= link.Start)
                    {
                        link.Start += delta;
                    }
                    else if (start < link.Start + link.Length)
                    {
                        m_Links.RemoveAt(i);
                    }
                }

                int inserted = end - start + delta;
                if (before != null && 0 < inserted)
                {
                    Select(start, inserted);
                    if (SelectionColor.ToArgb().Equals(Color.Blue.ToArgb()) && SelectionFont != null && SelectionFont.Underline)
                    {
                        SelectionFont = before.BaseFont;
                        SelectionColor = before.BaseColor;
                    }
                    Select(start + inserted, 0);
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (TextLength.Equals(0))
            {
                m_Links.Clear();
            }
            base.OnTextChanged(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = (LinkAt(e.Location) != null) ? Cursors.Hand : DefaultCursor;
        }

        /// <summary>
        /// A left click (not a drag that selected text) on a link raises LinkClicked.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button.Equals(MouseButtons.Left) && SelectionLength.Equals(0))
            {
                LinkRange link = LinkAt(e.Location);
                if (link != null)
                {
                    OnLinkClicked(new LinkClickedEventArgs(link.LinkText));
                }
            }
        }

        /// <summary>
        /// The link whose characters lie under the point, or null.
        /// </summary>
        private LinkRange LinkAt(Point pt)
        {
            if (m_Links.Count.Equals(0) || TextLength.Equals(0))
            {
                return null;
            }
            // GetCharIndexFromPosition may give the character boundary nearest the point; the
            // character under the point is the one that starts at or left of it.
            int index = GetCharIndexFromPosition(pt);
            Point pos = GetPositionFromCharIndex(index);
            if (pt.X < pos.X && 0 < index)
            {
                index--;
                pos = GetPositionFromCharIndex(index);
            }
            if (pt.Y < pos.Y)
            {
                return null;
            }
            foreach (LinkRange link in m_Links)
            {
                if (link.Start <= index && index < link.Start + link.Length)
                {
                    return link;
                }
            }
            return null;
        }

        /// <summary>
        /// Prints the text from charFrom into e.MarginBounds in the control's font and returns the
        /// first character not printed; charTo or more means the text is done. A call with
        /// charFrom 0 starts a job: the pages before startPage are laid out and skipped.
        /// </summary>
        public int Print(int charFrom, int charTo, int startPage, PrintPageEventArgs e)
        {
            string text = Text;
            charTo = Math.Min(charTo, text.Length);
            RectangleF bounds = e.MarginBounds;

            StringFormat format = new StringFormat(StringFormat.GenericDefault);
            format.FormatFlags |= StringFormatFlags.LineLimit;

            if (charFrom.Equals(0))
            {
                for (int page = 1; page < startPage && charFrom < charTo; page++)
                {
                    charFrom = NextPage(e.Graphics, text, charFrom, charTo, bounds, format);
                }
            }
            if (charTo <= charFrom)
            {
                return charTo;
            }

            int next = NextPage(e.Graphics, text, charFrom, charTo, bounds, format);
            using (SolidBrush brush = new SolidBrush(Color.Black))
            {
                e.Graphics.DrawString(text.Substring(charFrom, next - charFrom), Font, brush, bounds, format);
            }
            return next;
        }

        /// <summary>
        /// The first character after the whole lines of text from charFrom that fit in bounds. At
        /// least one character is taken, and white space left at the end goes with this page.
        /// </summary>
        private int NextPage(Graphics g, string text, int charFrom, int charTo, RectangleF bounds, StringFormat format)
        {
            int fitted;
            int lines;
            g.MeasureString(text.Substring(charFrom, charTo - charFrom), Font, bounds.Size, format, out fitted, out lines);
            int next = charFrom + Math.Max(fitted, 1);
            if (text.Substring(next, charTo - next).Trim().Length.Equals(0))
            {
                next = charTo;
            }
            return next;
        }
    }
}
