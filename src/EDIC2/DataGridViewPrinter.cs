/*
 * Prints the first column of a DataGridView one page at a time through a PrintDocument, with an
 * optional right-aligned page number and a centred title above the rows. The caller invokes
 * DrawDataGridView once per page. It runs Calculate, which on the first call measures the row
 * height, works out rows per page and turns the requested page range into a start and end row. It
 * then runs DrawHeader and DrawRows, which advance the row index and return whether another page
 * is needed. Row index, end row, page counter and print flag are static, so they carry from page
 * to page, are shared by all instances and are reset by the constructor.
 */
#region using
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing; 
#endregion
namespace EDIC2
{  
    /// <summary>
    /// Holds one job's settings and page geometry per instance; paging progress lives in the static
    /// fields.
    /// </summary>
    class DataGridViewPrinter
    { 
        #region 변수 선언
          
        private DataGridView TheDataGridView;

        private PrintDocument ThePrintDocument;

        private Boolean IsWithTitle;

        private String TheTitleText;

        /// <summary>
        /// Set in the constructor and used by both Calculate and DrawHeader, so the reserved and
        /// the drawn title heights match.
        /// </summary>
        private Font TheTitleFont;

        private Boolean IsWithPaging;

        /// <summary>
        /// Grid index of the next row to draw; DrawRows moves it across pages and puts it back to 0
        /// once the range is done.
        /// </summary>
        private static int m_CurrentRow;

        /// <summary>
        /// Exclusive end index of the rows to print, set by Calculate from the page range.
        /// </summary>
        private static int m_EndRow;

        /// <summary>
        /// Pages started so far. DrawHeader adds one per enabled page, and Calculate runs only
        /// while it is 0. For a range it starts at fromPage minus 1, so the first printed page
        /// shows its own number.
        /// </summary>
        private static int m_PageNumber;

        /// <summary>
        /// When false, DrawHeader skips the page number and DrawRows returns -1.
        /// </summary>
        private static bool m_PrintEnable;

        // Printer Info.
        private int m_PageWidth;

        /// <summary>
        /// Paper height as it lies, swapped from PaperSize in landscape; like the margins, in
        /// hundredths of an inch.
        /// </summary>
        private int m_PageHeight;

        private int LeftMargin;

        private int TopMargin;

        private int RightMargin;

        private int BottomMargin;

        /// <summary>
        /// 1-based page range from the caller; 0 for both prints every page, and Calculate swaps a
        /// reversed pair.
        /// </summary>
        private int m_FromPage;

        private int m_ToPage;

        /// <summary>
        /// Vertical drawing position on the current page, set to TopMargin by DrawHeader and moved
        /// down by the header and by each row.
        /// </summary>
        private float m_CurrentY;

        /// <summary>
        /// Height of one line of the grid's default font, used for every row.
        /// </summary>
        private float m_RowsHeight;

        /// <summary>
        /// Rows print as one cell spanning the printable width.
        /// </summary>
        private float m_ColumnWidth;

        /// <summary>
        /// Counter that DrawRows checks at the end of the range to choose its return value;
        /// Calculate sets it to 0.
        /// </summary>
        private int m_ColumnPoint;

        /// <summary>
        /// 0 selects the pale green pattern in ChangeColor, and any other value selects the khaki
        /// one.
        /// </summary>
        private int m_ColorFormat;
        #endregion
        /// <summary>
        /// Paper size and margins are copied as numbers from the default page settings here, so
        /// later changes to those settings are not seen.
        /// </summary>
        public DataGridViewPrinter(DataGridView aDataGridView, PrintDocument aPrintDocument, 
                                    Boolean WithTitle, String aTitleText, Boolean WithPaging, int colorFormat, int fromPage, int toPage)
        { 
            TheDataGridView = aDataGridView;
            ThePrintDocument = aPrintDocument;
            IsWithTitle = WithTitle;
            TheTitleText = aTitleText;
            TheTitleFont = new Font("MS Gothic", 14, FontStyle.Bold);
            IsWithPaging = WithPaging;
            m_ColorFormat = colorFormat;
            m_PageNumber = 0;
            m_FromPage = fromPage;
            m_ToPage = toPage;
             
            // PaperSize gives portrait dimensions, so landscape swaps width and height.
            if(ThePrintDocument.DefaultPageSettings.Landscape == false)
            { 
                m_PageWidth = ThePrintDocument.DefaultPageSettings.PaperSize.Width; 
                m_PageHeight = ThePrintDocument.DefaultPageSettings.PaperSize.Height;
            }
            else
            {
                m_PageHeight = ThePrintDocument.DefaultPageSettings.PaperSize.Width;
                m_PageWidth = ThePrintDocument.DefaultPageSettings.PaperSize.Height; 
            }
             
            LeftMargin = ThePrintDocument.DefaultPageSettings.Margins.Left;
            TopMargin = ThePrintDocument.DefaultPageSettings.Margins.Top;
            RightMargin = ThePrintDocument.DefaultPageSettings.Margins.Right;
            BottomMargin = ThePrintDocument.DefaultPageSettings.Margins.Bottom;
             
            m_CurrentRow = 0;
            // Calculate leaves the flag alone for a list with no rows; the last job's must not count.
            m_PrintEnable = false;
        }

        /// <summary>
        /// 전체 Rows, Page수, Page per Row, 출력의 넓이및 높이를 정함
        /// </summary>
        /// <param name="g">Graphics</param>
        private void Calculate(Graphics g)
        { 
            // Runs only while m_PageNumber is 0. DrawHeader bumps it once a page prints, so
            // layout and range are fixed on the first page. The static row state is shared by
            // every instance.
            if (m_PageNumber == 0 && TheDataGridView.Rows.Count > 0)
            { 
                // Every row is taken to be one line as high as a sample string in the grid's
                // default font.
                Font aFont = TheDataGridView.DefaultCellStyle.Font;
                SizeF aSize = g.MeasureString("Anything", aFont);
                m_RowsHeight = aSize.Height;

                // With page width 850 and margins of 100 and 100, the single column is 650 wide.
                m_ColumnWidth = m_PageWidth - LeftMargin - RightMargin;
                m_ColumnPoint = 0;

                int m = 0;

                // Rows start below the page number and the title DrawHeader puts above them, as
                // in DrawRows.
                float y = TopMargin + (IsWithPaging ? g.MeasureString("Page", new Font("Tahoma", 8, FontStyle.Regular)).Height : 0);
                y += IsWithTitle ? g.MeasureString(TheTitleText, TheTitleFont).Height : 0;
                for (; m < TheDataGridView.Rows.Count; m++)
                {
                    y += m_RowsHeight;

                    // The row that crosses the limit still counts, matching DrawRows, which draws
                    // that row before breaking. Example: top 100, bottom 100, height 1100, rows 20
                    // high and no page number or title gives a limit of 900. Row 41 reaches y=920,
                    // so 41 rows per page.
                    if ((int)y > m_PageHeight - TopMargin - BottomMargin)
                    {
                        m++;
                        break;
                    }
                }

                // When the loop ends without crossing the limit, m equals Rows.Count and all rows
                // fit on one page.
                int rowsPerPage = m;
                int totalPage = 0;
                // total page count 
                totalPage = TheDataGridView.Rows.Count / rowsPerPage;
                // Ceiling division: 100 rows at 41 per page give 2 full pages plus 18 rows, so 3
                // pages.
                if (TheDataGridView.Rows.Count % rowsPerPage != 0)
                { 
                    totalPage++;
                }

                int fromPage = m_FromPage;
                int toPage = m_ToPage;
                // Both bounds 0 means print everything from row 0.
                if ((m_FromPage == 0) && (m_ToPage == 0))
                {
                    m_PrintEnable = true;
                    m_CurrentRow = 0;
                    m_EndRow = TheDataGridView.Rows.Count;
                }
                else
                {
                    // A reversed range such as 3 to 1 prints as 1 to 3.
                    if (m_FromPage > m_ToPage)
                    {
                        fromPage = m_ToPage;
                        toPage = m_FromPage; 
                    }
                    // Printing needs a start page within 1..totalPage, while the end page may go
                    // past totalPage and is clipped to the last row. Example: 41 rows per page,
                    // 100 rows, pages 2 to 5 give rows 41 to 99, and the first page is numbered 2.
                    if (fromPage <= totalPage && fromPage > 0)
                    {
                        m_CurrentRow = (fromPage - 1) * rowsPerPage;
                        m_PageNumber = fromPage - 1;
                        m_PrintEnable = true;
                        if(toPage >= totalPage)
                        {
                            m_EndRow = TheDataGridView.Rows.Count;

                        }
                        else
                        {
                            m_EndRow = toPage * rowsPerPage;
                        }
                    }
                    else
                    {
                        // With a start page out of range nothing prints, and since DrawHeader then
                        // leaves m_PageNumber at 0, Calculate repeats on every call.
                        m_PrintEnable = false;
                    }
                }
            }
        }


        private void DrawHeader(Graphics g)
        {
            // Each page starts drawing at the top margin.
            m_CurrentY = TopMargin;

            // Pages are counted with paging off too, so Calculate does not start over on each page.
            if (m_PrintEnable)
                m_PageNumber++;
            if (IsWithPaging && m_PrintEnable)
            {
                String PageNum = "Page " + m_PageNumber.ToString();
            
                StringFormat PageNumberFormat = new StringFormat();
                PageNumberFormat.Trimming = StringTrimming.Word;
                PageNumberFormat.FormatFlags =
                StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
                // Far alignment in a rectangle as wide as the printable area puts the page number
                // against the right margin.
                PageNumberFormat.Alignment = StringAlignment.Far;

                Font f = new Font("Tahoma", 8, FontStyle.Regular);
                RectangleF PageNumberRect = new RectangleF(LeftMargin, m_CurrentY,
                          m_PageWidth - RightMargin - LeftMargin, g.MeasureString(PageNum, f).Height);

                g.DrawString(PageNum, f, new SolidBrush(Color.Black), PageNumberRect, PageNumberFormat);
                // Rows move down by the same page-number height that Calculate reserved.
                m_CurrentY += g.MeasureString(PageNum, f).Height;
            }

            // The title is drawn centred on every page, not only the first.
            if (IsWithTitle)
            {
                StringFormat TitleFormat = new StringFormat();
                TitleFormat.Trimming = StringTrimming.Word;
                TitleFormat.FormatFlags =
                StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
                TitleFormat.Alignment = StringAlignment.Center;

                RectangleF TitleRect = new RectangleF(LeftMargin, m_CurrentY,
                m_PageWidth - RightMargin - LeftMargin, g.MeasureString(TheTitleText, TheTitleFont).Height);
                g.DrawString(TheTitleText, TheTitleFont, Brushes.Black, TitleRect, TitleFormat);
                m_CurrentY += g.MeasureString(TheTitleText, TheTitleFont).Height;
            }
        }

        /// <summary>
        /// Draws rows from m_CurrentRow until the page is full or m_EndRow is reached. It returns 1
        /// when another page is needed, 0 when the range is done, and -1 when nothing is printable.
        /// </summary>
        private int DrawRows(Graphics g)
        {
            Pen GridLinePen = new Pen(TheDataGridView.GridColor, 1);
            StringFormat CellFormat = new StringFormat();
            
            // Long text is cut at a word and ended with an ellipsis instead of wrapping onto a
            // second line.
            CellFormat.Trimming = StringTrimming.EllipsisWord;
            CellFormat.FormatFlags =
                StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;

            string CellStringValue = string.Empty;

            if (!m_PrintEnable)
            {
                return -1;
            }
             
            while (m_CurrentRow < m_EndRow) // print only within
            { 
                // Hidden rows take no space, but the index still moves past them.
                if (TheDataGridView.Rows[m_CurrentRow].Visible == true)
                {
                    Font CellFont = TheDataGridView.DefaultCellStyle.Font;
                    Color CellForeColor = TheDataGridView.DefaultCellStyle.ForeColor;
                    SolidBrush CellForeBrush = new SolidBrush(CellForeColor);

                    // A non-empty highlight replaces both the normal and the alternating back
                    // colours for this row.
                    Color HighlightColor = ChangeColor(m_ColorFormat, m_CurrentRow);
                    SolidBrush CellBackBrush;
                    SolidBrush CellAlterBrush;
                    if(HighlightColor.IsEmpty)
                    {
                        CellBackBrush = new SolidBrush(TheDataGridView.DefaultCellStyle.BackColor);
                        CellAlterBrush = new SolidBrush(TheDataGridView.AlternatingRowsDefaultCellStyle.BackColor);
                    }
                    else
                    {
                        CellBackBrush = new SolidBrush(HighlightColor);
                        CellAlterBrush = new SolidBrush(HighlightColor);  
                    }
                    

                    float Left = LeftMargin;
                    RectangleF r = new RectangleF(Left, m_CurrentY, m_ColumnWidth, m_RowsHeight);

                    // Even grid indices get the normal background and odd ones the alternating
                    // one; under a highlight both are the same colour.
                    if (m_CurrentRow % 2 == 0)
                        g.FillRectangle(CellBackBrush, r);
                    else
                        g.FillRectangle(CellAlterBrush, r); 

                  
                    CellFormat.Alignment = StringAlignment.Near;
                    System.Drawing.RectangleF CellBounds;
                    CellBounds = new RectangleF(Left, m_CurrentY, m_ColumnWidth, m_RowsHeight);

                    // Only the first cell is printed, as its formatted value including any edit
                    // not yet committed.
                    CellStringValue = TheDataGridView.Rows[m_CurrentRow].Cells[0].EditedFormattedValue.ToString();
                 
                    g.DrawString(CellStringValue, CellFont, CellForeBrush, CellBounds, CellFormat);
                    Left += m_ColumnWidth;
                    m_CurrentY += m_RowsHeight;
                    // The row that crosses the bottom limit is drawn. The index then moves past
                    // it, and 1 asks for another page when rows of the range are left.
                    if ((int)m_CurrentY > (m_PageHeight - TopMargin  - BottomMargin) && m_CurrentRow + 1 < m_EndRow)
                    {
                        m_CurrentRow++;
                        return 1;
                    }
                }
                m_CurrentRow++;
            }
            // At the end of the range the index returns to 0. m_ColumnPoint going from 0 to 1
            // yields 0, meaning no more pages, and the counter is set back to 0.
            m_CurrentRow = 0;
            m_ColumnPoint++;
            if (m_ColumnPoint == 1)
            {
                m_ColumnPoint = 0;
                return 0;
            }
            else
            {
                return 1;
            }
        }
           
        /// <summary>
        /// Returns a highlight colour for a grid row index, or an empty colour for no highlight.
        /// Format 0 highlights indices 0 to 2 of every 6 in pale green: row 7 (7 % 6 = 1) is green
        /// and row 4 is not. Other formats highlight indices 0 to 1 of every 4 in khaki. The
        /// pattern follows the grid index, so hidden rows still count.
        /// </summary>
        private Color ChangeColor(int formatColor, int CurrentRow)
        {
            // A default Color is empty, which DrawRows reads as no highlight.
            Color HighlightColor = new Color() ;

            if(formatColor == 0)
            {
                if (CurrentRow % 6 == 0)
                {
                    HighlightColor = System.Drawing.Color.PaleGreen;
                }
                if (CurrentRow % 6 == 1)
                {
                    HighlightColor = System.Drawing.Color.PaleGreen;
                }
                if (CurrentRow % 6 == 2)
                {
                    HighlightColor = System.Drawing.Color.PaleGreen;
                }
            }
            else
            {
                if (CurrentRow % 4 == 0)
                {
                    HighlightColor = System.Drawing.Color.Khaki;
                }
                if (CurrentRow % 4 == 1)
                {
                    HighlightColor = System.Drawing.Color.Khaki;
                }
            }
            return HighlightColor;
        }
         
        /// <summary>
        /// 한 페이지의 Header와 Rows를 출력합니다.
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <returns></returns>
        public int DrawDataGridView(Graphics g)
        {
            // The order matters: Calculate must see the page counter before DrawHeader raises it,
            // and DrawRows draws from the Y position the header leaves.
            try
            {
                Calculate(g);
                DrawHeader(g);
                return DrawRows(g);
            }
            catch (Exception ex)
            {
                // Any exception is logged and shown to the user, and -1 is returned as for a job
                // with nothing to print.
                LogPrint.LogWriteLine(eBlk.BLK_MAIN, eLevel.D_ERROR, " : {0} \r\n {1} \r\n {2} \r\n {3}", ex.Message, ex.StackTrace, ex.Source, ex.InnerException);
                MessageBox.Show("Operation failed: " + ex.Message, Application.ProductName + " - Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }
    }
}
