using System;
using System.Windows.Forms;
using System.Drawing;

namespace EDIC2
{
    /// <summary>
    /// GDC column that allows only the TextRedView cell type
    /// as cell template.
    /// </summary>
    class TextRedViewColumn : DataGridViewColumn
    {
        public TextRedViewColumn()
            : base(new TextRedViewCell())
        {
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a TextRedViewCell.
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(TextRedViewCell)))
                {
                    throw new InvalidCastException("Must be a TextRedView");
                }
                base.CellTemplate = value;
            }
        }
    }
    /// <summary>
    /// DGridView TextRedViewCell class.
    /// </summary>
    public class TextRedViewCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Up to three search words, copied from the config on each paint so changes show on the
        /// next repaint.
        /// </summary>
        private string[] srcWords = new string[3];

        public TextRedViewCell()
            : base()
        {
        }

        /// <summary>
        /// Splits the text into alternating plain and matched pieces: even indexes draw black and
        /// odd indexes draw red.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            string s = (formattedValue.ToString());
            string tempText = s;
            System.Collections.Generic.IList<string> splitwords = new System.Collections.Generic.List<string>();
            System.Collections.Generic.IList<int> hyphenidx = new System.Collections.Generic.List<int>();

            int[] firstIdx = { 0, 0, 0 };
            int cutlength = 0;
            int iAccumulation = 0;
            int i = 0;
            int j = 0;
            int ch_pos = 0;

            bool bFindHyphen = false;

            srcWords[0] = Program.p_config.RedSrcWordInfo[0];
            srcWords[1] = Program.p_config.RedSrcWordInfo[1];
            srcWords[2] = Program.p_config.RedSrcWordInfo[2];

            if (hyphenidx.Count > 0)
            {
                Edic2Function.SetRangeOrderhyphen(ref hyphenidx);
                Drarenor.Search.SearchEngine.Normalize(ref tempText);
                for (i = 0; i < hyphenidx.Count; i++)
                {
                    tempText = tempText.Insert(tempText.Length, " ");
                }
                bFindHyphen = true;
            }
            iAccumulation = 0;
            // Each pass cuts the text before the earliest match plus the match itself, then
            // continues after the match.
            for (j = 0; j < s.Length; j = iAccumulation)
            {
                for (i = 0; i < srcWords.Length; i++)
                {
                    // An empty search word counts as not found, so it can never match at every
                    // position.
                    if (srcWords[i].Equals(string.Empty))
                    {
                        firstIdx[i] = -1;
                    }
                    else
                    {
                        firstIdx[i] = tempText.IndexOf(srcWords[i], iAccumulation);
                    }
                }
                // With no match left, the rest of the text becomes a final plain piece and the
                // loop ends.
                if ((firstIdx[0] < 0) && (firstIdx[1] < 0) && (firstIdx[2] < 0))
                {
                    if (iAccumulation.Equals(0))
                    {
                        splitwords.Add(s);
                        break;
                    }
                    splitwords.Add(s.Substring(iAccumulation));
                    break;
                }
                // Both arrays are passed together so each index stays paired with its word.
                Edic2Function.SetRangeOrderIndex(ref firstIdx, ref srcWords);
                for (i = 0; i < firstIdx.Length; i++)
                {
                    if (!(firstIdx[i].Equals(-1)))
                    {
                        cutlength = srcWords[i].Length;
                        if (iAccumulation.Equals(firstIdx[i]))
                        {
                            if (bFindHyphen)
                            {
                                for (int m = 0; m < hyphenidx.Count; m++)
                                {
                                    if (firstIdx[i] > hyphenidx[m])
                                    {
                                        firstIdx[i] = firstIdx[i] + 1;
                                        cutlength++;
                                    }
                                    if (iAccumulation < hyphenidx[m])
                                    {
                                        ch_pos = iAccumulation + srcWords[i].Length;
                                        if (ch_pos > hyphenidx[m])
                                        {
                                            cutlength++;
                                        }
                                    }
                                }
                            }
                            // A match at the current position still needs a plain piece first; the
                            // empty string keeps matches on odd indexes.
                            splitwords.Add("");
                            splitwords.Add(s.Substring(iAccumulation, cutlength));
                            iAccumulation += cutlength;
                            break;
                        }
                        else if (iAccumulation <= firstIdx[i])
                        {
                            if (bFindHyphen)
                            {
                                for (int m = 0; m < hyphenidx.Count; m++)
                                {
                                    if (firstIdx[i] >= hyphenidx[m])
                                    {
                                        firstIdx[i] = firstIdx[i] + 1;
                                    }
                                    if (firstIdx[i] < hyphenidx[m])
                                    {
                                        ch_pos = firstIdx[i] + srcWords[i].Length;
                                        if (ch_pos >= hyphenidx[m])
                                        {
                                            cutlength++;
                                        }
                                    }
                                }
                            }
                            // The plain text between the current position and the match goes
                            // first, then the match itself.
                            splitwords.Add(s.Substring(iAccumulation, firstIdx[i] - iAccumulation));
                            iAccumulation = firstIdx[i];
                            splitwords.Add(s.Substring(iAccumulation, cutlength));
                            iAccumulation += cutlength;
                            break;
                        }
                    }
                }
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.Trimming = StringTrimming.EllipsisWord;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            stringFormat.LineAlignment = StringAlignment.Center;

            StringFormat stringFormat1 = new StringFormat();
            // Trailing spaces are measured so that pieces ending in a space keep their width.
            stringFormat1.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;

            using (SolidBrush backBrush = new SolidBrush(cellStyle.BackColor))
                graphics.FillRectangle(backBrush, cellBounds);
            SizeF sz;
            RectangleF rect;
            float posX = cellBounds.X;
            float posY = cellBounds.Y;
            float totalSize = cellBounds.Width;
            float totalSztmp = (float)0.0;
            float subtotal = (float)0.0;
            // An empty cell still gets one piece, so the single-piece branch below draws it.
            if (splitwords.Count.Equals(0))
            {
                splitwords.Add("");
            }
            if (splitwords.Count > 1)
            {
                for (i = 0; i < splitwords.Count; i++)
                {
                    sz = graphics.MeasureString(splitwords[i], cellStyle.Font, 1000, stringFormat1);
                    totalSztmp = totalSztmp + sz.Width;
                    // Once the widths reach the cell width, this piece is shortened by the
                    // overflow plus 10. For example, a 100-wide cell, a running total of 120 and a
                    // 30-wide piece give a width of 30 − 10 = 20.
                    if (totalSztmp >= totalSize)
                    {
                        subtotal = (totalSztmp - totalSize) - 10;
                        rect = new RectangleF(posX, posY, sz.Width - subtotal, cellBounds.Height);
                    }
                    else
                    {
                        rect = new RectangleF(posX, posY, sz.Width, cellBounds.Height);
                    }
                    if (i % 2 != 0)
                    {
                        graphics.DrawString(splitwords[i], cellStyle.Font, Brushes.Red, rect, stringFormat);
                    }
                    else
                    {
                        graphics.DrawString(splitwords[i], cellStyle.Font, Brushes.Black, rect, stringFormat);
                    }

                    // Empty pieces take no room; other pieces overlap by 4 to offset the padding
                    // MeasureString adds.
                    if (!(splitwords[i].Equals("")))
                    {
                        posX = posX + rect.Width - 4;
                    }
                }

            }
            else
            {
                // Without a match, the text is drawn whole in black with ellipsis trimming.
                graphics.DrawString(formattedValue.ToString(), cellStyle.Font, Brushes.Black, cellBounds, stringFormat);
            }
            stringFormat.Dispose();
            stringFormat1.Dispose();
        }
    }
}
