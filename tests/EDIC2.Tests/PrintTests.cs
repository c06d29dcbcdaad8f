using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EDIC2.Tests
{
    /// <summary>
    /// Printing goes to the default printer, CUPS's PDF printer on CI. Pages are counted through
    /// the PrintPage events of the program's own PrintDocument; a printed job lands as a PDF in the
    /// PDF folder of the user's home.
    /// </summary>
    public class PrintTests
    {
        [Fact]
        public void PrintListPrintsItsRowsPageByPageAndTheChosenRange()
        {
            List<string> shown = new List<string>();
            Behind.OnMainForm(form =>
            {
                MainWindow.Search(form, "w");
                // A 197 mm bottom margin leaves room for 10 of the 18 rows under the page number,
                // 11 without it.
                PageSetup(form, "25", "197", false);

                List<string> before = PdfFiles();
                Assert.Equal(2, Print(form, null, null, shown));
                string pdf = PrintedPdf(before);
                Assert.Equal(2, Pages(pdf));
                // The rows' text reaches the page, and in their shading: "wall" stands six rows
                // below "go", rows the fills place at 72 points an inch of the 100 they are in.
                float rowHeight = Behind.Get<float>(Behind.Get<object>(form, "m_MyDataGridViewPrinter"), "m_RowsHeight");
                Assert.InRange(Top(pdf, "wall") - Top(pdf, "go"), 6 * rowHeight * 0.72 - 1, 6 * rowHeight * 0.72 + 1);
                Assert.Equal(1, Print(form, "1", "1", shown));
                Assert.Empty(shown);
                Assert.Equal(0, Print(form, "3", "3", shown));
                Assert.Equal(new[] { "印刷する内容がないです。" }, shown);
                shown.Clear();
                Assert.Equal(1, Print(form, "2", "2", shown));
            });
            Behind.OnMainForm(form =>
            {
                // Nothing listed yet in this window, after a job in the one before.
                Assert.Equal(0, Print(form, null, null, shown));
                Assert.Equal(new[] { "印刷する内容がないです。" }, shown);
            });
        }

        [Fact]
        public void PrintWithAnEntryOpenPrintsItsTextOverThePagesItNeeds()
        {
            Behind.OnMainForm(form =>
            {
                MainWindow.Search(form, "w");
                MainWindow.OpenEntry(form, 11);
                Assert.StartsWith("water\n水\n", Behind.Get<RichTextBox>(form, "rtbView").Text);
                // Room for two lines a page.
                PageSetup(form, "25", "260", false);

                List<string> before = PdfFiles();
                int pages = Print(form, null, null, new List<string>());
                Assert.True(pages > 1, pages + " page(s)");
                string pdf = PrintedPdf(before);
                Assert.Equal(pages, Pages(pdf));
                // Every line is printed, none lost at a page's end.
                Assert.Equal(Regex.Replace(Behind.Get<RichTextBox>(form, "rtbView").Text, "\\s", ""), Regex.Replace(PdfText(pdf, ""), "page \\d+|\\s", ""));

                // The pages as drawn, through a preview controller in place of the printer's: each
                // has its number at the right just above the margin, clear of the text below.
                PreviewPrintController drawn = new PreviewPrintController();
                Rectangle margins = Rectangle.Empty;
                Answer(() => Behind.Call(form, "mmPrint_Click", null, EventArgs.Empty), f =>
                {
                    PrintDocument doc = Behind.Get<PrintDialog>(form, "printdg").Document;
                    doc.PrintController = drawn;
                    doc.PrintPage += (s, e) => margins = e.MarginBounds;
                    Click(f, "OK");
                });
                Assert.True(drawn.GetPreviewPageInfo().Length > 1);
                foreach (PreviewPageInfo page in drawn.GetPreviewPageInfo())
                    Assert.True(DarkPixels((Bitmap)page.Image, new Rectangle(margins.Right - 40, margins.Top - 12, 40, 12)) > 0);

                // The preview's own print button (on Windows it prints the previewed document)
                // hands over to the print dialog and cancels its own job, which leaves the next
                // print whole.
                PrintDocument previewed = Preview(form, out _);
                previewed.PrintController = new StandardPrintController();
                Answer(previewed.Print, f => Click(f, "OK"));
                Assert.Equal(pages, Print(form, null, null, new List<string>()));
            });
        }

        [Fact]
        public void PreviewShowsThePagesOfThePrint()
        {
            Behind.OnMainForm(form =>
            {
                Assert.Equal("印刷する対象がないです。", Answer(() => Behind.Call(form, "mmPreview_Click", null, EventArgs.Empty), Ok)[0]);

                MainWindow.Search(form, "w");
                PageSetup(form, "25", "200", false);
                int pages;
                PrintDocument previewed = Preview(form, out pages);
                Assert.Equal(2, pages);
                // Mono's preview may make its pages a second time while making them: that pass
                // makes the pages again, and opens no print dialog.
                PreviewPrintController again = new PreviewPrintController();
                previewed.PrintController = again;
                Assert.Empty(Answer(previewed.Print, f => f.DialogResult = DialogResult.Cancel));
                Assert.Equal(2, again.GetPreviewPageInfo().Length);
                Assert.Equal(2, Print(form, null, null, new List<string>()));
            });
        }

        [Fact]
        public void ListPagesHoldTheRowsTheyAreGivenWithOrWithoutPageNumberAndTitle()
        {
            Behind.OnMainForm(form =>
            {
                MainWindow.Search(form, "w");
                PageSetup(form, "25", "197", false);
                // 18 rows, 11 a page without the page number: two pages, not the first for ever.
                Assert.Equal(2, ListPages(form, false, false, 0, 0));
                // The title takes room as the page number does: page 1 alone is one page.
                Assert.Equal(1, ListPages(form, true, true, 1, 1));
            });
        }

        /// <summary>印刷プレビュー: waits for its pages (up to ten seconds), closes it and returns the previewed document.</summary>
        static PrintDocument Preview(MainForm form, out int pages)
        {
            int made = 0;
            PrintDocument previewed = null;
            DateTime giveUp = DateTime.Now.AddSeconds(10);
            Answer(() => Behind.Call(form, "mmPreview_Click", null, EventArgs.Empty), f =>
            {
                // Once the pages are made, the preview keeps its start page within them.
                PrintPreviewControl preview = ((PrintPreviewDialog)f).PrintPreviewControl;
                preview.StartPage = 99;
                if (preview.StartPage < 99 || DateTime.Now > giveUp)
                {
                    made = preview.StartPage + 1;
                    previewed = ((PrintPreviewDialog)f).Document;
                    f.DialogResult = DialogResult.OK;
                }
            });
            pages = made;
            return previewed;
        }

        /// <summary>The pages DataGridViewPrinter draws of the window's list (at most 10).</summary>
        static int ListPages(MainForm form, bool title, bool paging, int from, int to)
        {
            PrintDocument doc = new PrintDocument();
            doc.DefaultPageSettings = Behind.Get<PageSettings>(form, "m_PageSetting");
            doc.PrintController = new PreviewPrintController();
            DataGridViewPrinter printer = new DataGridViewPrinter(Behind.Get<DataGridView>(form, "dgvList"), doc, title, "EDIC2 Print", paging, 0, from, to);
            int pages = 0;
            doc.PrintPage += (s, e) => e.HasMorePages = printer.DrawDataGridView(e.Graphics) == 1 && ++pages < 10;
            doc.Print();
            return pages + 1;
        }

        [Fact]
        public void PageSetupGoesToTheNextPrintAndIsSavedAtClose()
        {
            Rectangle margins = Rectangle.Empty;
            string pdf = null;
            Behind.OnMainForm(form =>
            {
                MainWindow.Search(form, "w");
                PageSetup(form, "30", "40", true);
                List<string> before = PdfFiles();
                Answer(() => Behind.Call(form, "mmPrint_Click", null, EventArgs.Empty), f =>
                {
                    Behind.Get<PrintDialog>(form, "printdg").Document.PrintPage += (s, e) => margins = e.MarginBounds;
                    Click(f, "OK");
                });
                pdf = PrintedPdf(before);
            });
            // 25 mm, 30 mm in hundredths of an inch, on an A4 sheet turned on its side.
            Assert.Equal(new Point(98, 118), margins.Location);
            Assert.Contains("/MediaBox [0 0 841 594]", pdf);

            string saved = File.ReadAllText(Behind.DataPath + "/Config.xml");
            Assert.Contains("<PrintMarginTop>118</PrintMarginTop>", saved);
            Assert.Contains("<PrintMarginBottom>157</PrintMarginBottom>", saved);
            Assert.Contains("<PrintLandscape>True</PrintLandscape>", saved);
        }

        [Fact]
        public void CopyAndSelectAllPutThePaneTextOnTheClipboard()
        {
            Behind.OnMainForm(form =>
            {
                MainWindow.Search(form, "w");
                // walk links to go.
                MainWindow.OpenEntry(form, 5);
                RichTextBox pane = Behind.Get<RichTextBox>(form, "rtbView");
                Assert.Contains(" go ", pane.Text);

                Behind.Get<ToolStripMenuItem>(form, "mmAllSelect").PerformClick();
                Behind.Get<ToolStripMenuItem>(form, "mmCopy").PerformClick();
                Assert.Equal(pane.Text, Clipboard.GetText());

                pane.Select(pane.Text.IndexOf(" go ") - 3, 8);
                Behind.Get<ToolStripMenuItem>(form, "cmCopy").PerformClick();
                Assert.Equal(pane.SelectedText, Clipboard.GetText());
                Assert.DoesNotContain("#0", Clipboard.GetText());
                Behind.Get<ToolStripMenuItem>(form, "cmAllSelect").PerformClick();
                Assert.Equal(pane.Text, pane.SelectedText);
                Assert.Equal("", Behind.Get<TextBox>(form, "txtWordBox3").Text);
            });
        }

        [Fact]
        public void AboutAndHelpOpenAndClose()
        {
            Behind.OnMainForm(form =>
            {
                string about = Ui.Answer(DialogResult.OK, () => Behind.Call(form, "mmVersionInfo_Click", null, EventArgs.Empty));
                Assert.StartsWith("バージョン情報\n", about);
                Assert.Contains("バージョン " + Program.p_config.Edic2Version, about);
                string help = Ui.Answer(DialogResult.Cancel, () => Behind.Call(form, "mmHelp_Click", null, EventArgs.Empty));
                Assert.StartsWith("ヘルプ\n■ 検索のしかた", help);
                foreach (Form f in Application.OpenForms)
                    Assert.False(f.Modal, f.Text);
            });
        }

        /// <summary>Chooses margins in millimetres and the orientation in ページ設定 and presses OK.</summary>
        static void PageSetup(MainForm form, string top, string bottom, bool landscape)
        {
            Answer(() => Behind.Call(form, "mmPageSetup_Click", null, EventArgs.Empty), f =>
            {
                f.Controls.Find("textbox_top", true)[0].Text = top;
                f.Controls.Find("textbox_bottom", true)[0].Text = bottom;
                ((RadioButton)f.Controls.Find(landscape ? "radio_landscape" : "radio_portrait", true)[0]).Checked = true;
                ((Button)f.Controls.Find("button_ok", true)[0]).PerformClick();
            });
        }

        /// <summary>
        /// 印刷: types the page range (null for all) into the print dialog and presses OK; returns
        /// the pages printed and adds the messages shown to the list.
        /// </summary>
        static int Print(MainForm form, string from, string to, List<string> shown)
        {
            int pages = 0;
            List<string> answered = Answer(() => Behind.Call(form, "mmPrint_Click", null, EventArgs.Empty), f =>
            {
                Behind.Get<PrintDialog>(form, "printdg").Document.PrintPage += (s, e) => pages += e.Cancel ? 0 : 1;
                if (from != null)
                {
                    // Mono's dialog: the two boxes of the "Print range" group, from and to.
                    List<Control> range = new List<Control>();
                    foreach (Control group in f.Controls)
                        if (group.Text == "Print range")
                            foreach (Control c in group.Controls)
                                if (c is TextBox)
                                    range.Add(c);
                    range[0].Text = from;
                    range[1].Text = to;
                }
                Click(f, "OK");
            }, Ok, Ok, Ok);
            shown.AddRange(answered.GetRange(1, answered.Count - 1));
            return pages;
        }

        static int DarkPixels(Bitmap image, Rectangle area)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (image.GetPixel(x, y).GetBrightness() < 0.5)
                        count++;
            return count;
        }

        static void Ok(Form f)
        {
            f.DialogResult = DialogResult.OK;
        }

        static void Click(Form f, string button)
        {
            foreach (Control c in f.Controls)
                if (c is Button && c.Text == button)
                    ((Button)c).PerformClick();
        }

        /// <summary>
        /// Answers the modal windows that open within the action in turn, each with the next
        /// answer, and returns what each showed: a message box's text, else the window's caption.
        /// An answer that leaves the window's DialogResult unset is tried again.
        /// </summary>
        static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            List<string> shown = new List<string>();
            List<Form> answered = new List<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form modal = null;
                foreach (Form f in Application.OpenForms)
                    if (f.Modal && !answered.Contains(f))
                        modal = f;
                if (modal == null || answered.Count == answers.Length)
                    return;
                // Mono draws a message box's text itself and keeps it in this field.
                FieldInfo text = modal.GetType().GetField("msgbox_text", Behind.All);
                string showing = text != null ? (string)text.GetValue(modal) : modal.Text;
                answers[answered.Count](modal);
                if (modal.DialogResult != DialogResult.None)
                {
                    answered.Add(modal);
                    shown.Add(showing);
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        /// <summary>The PDFs in the printer's output folder: CUPS-PDF writes into ~/PDF of the user the job runs as.</summary>
        static List<string> PdfFiles()
        {
            string home = null;
            foreach (string line in File.ReadAllLines("/etc/passwd"))
                if (line.StartsWith(Environment.UserName + ":"))
                    home = line.Split(':')[5];
            return Directory.Exists(home + "/PDF") ? new List<string>(Directory.GetFiles(home + "/PDF", "*.pdf")) : new List<string>();
        }

        /// <summary>The PDF printed since the list was taken, once whole; waits for it up to 30 seconds.</summary>
        static string PrintedPdf(List<string> before)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < end)
            {
                foreach (string file in PdfFiles())
                    if (!before.Contains(file))
                    {
                        string pdf = File.ReadAllText(file, System.Text.Encoding.GetEncoding("iso-8859-1"));
                        if (Regex.IsMatch(pdf, "%%EOF\\s*$"))
                            return pdf;
                    }
                Thread.Sleep(200);
            }
            return "";
        }

        static int Pages(string pdf)
        {
            return Regex.Matches(pdf, "/Type\\s*/Page(?!s)").Count;
        }

        /// <summary>The printed text through poppler's pdftotext, with each word's box given -bbox.</summary>
        static string PdfText(string pdf, string options)
        {
            ProcessStartInfo start = new ProcessStartInfo("pdftotext", options + " - -");
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.StandardOutputEncoding = System.Text.Encoding.UTF8;
            using (Process pdftotext = Process.Start(start))
            {
                byte[] bytes = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(pdf);
                pdftotext.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                pdftotext.StandardInput.Close();
                return pdftotext.StandardOutput.ReadToEnd();
            }
        }

        /// <summary>The top of the first printed word that is the word given, in points.</summary>
        static double Top(string pdf, string word)
        {
            Match box = Regex.Match(PdfText(pdf, "-bbox"), "yMin=\"([0-9.]+)\"[^>]*>" + word + "<");
            Assert.True(box.Success, word + " is not printed");
            return double.Parse(box.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
