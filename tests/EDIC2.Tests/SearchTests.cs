using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EDIC2.Tests
{
    public class SearchTests
    {
        [Fact]
        public void HeadwordSearchListsEntriesInEachArrangement()
        {
            Behind.OnMainForm(form =>
            {
                Arrange(form, "tbmArrSearchOrderDic");
                Search(form, "go");
                Assert.Equal(new[] { "go", "行く", "（ある場所へ）行く、進む。 過去形 went、過去分詞 gone。 歩いて行くときは walk を使う。", "good" }, Column(form, 0, 4));
                Assert.Equal(new[] { "[英和]", "[この語句を含む例文を検索]", "[全文を表示]", "[英和]" }, Column(form, 1, 4));
                // Each entry takes three rows: headword, meaning and description, so two entries
                // give six rows.
                Assert.Equal(6, Rows(form).Count);
                Assert.Equal("検索結果: 2 件", MainWindow.Status(form));
                // Only the headword rows, 0 and 3, are drawn in red.
                Assert.True(RedPixels(form, 0) > 0 && RedPixels(form, 3) > 0 && RedPixels(form, 1) == 0);

                Arrange(form, "tbmArrSearchOrderPerfect");
                Search(form, "go");
                Assert.Equal(new[] { "go", "good" }, new[] { Column(form, 0, 4)[0], Column(form, 0, 4)[3] });
                Assert.Equal(6, Rows(form).Count);

                Arrange(form, "tbmArrSearchAgreePerfect");
                Search(form, "go");
                // Exact match only keeps "go" and drops "good", leaving one entry of three rows.
                Assert.Equal(3, Rows(form).Count);
                Search(form, "went");
                Assert.Equal(new[] { "went", "行く", "《動詞》goの過去形" }, Column(form, 0, 3));
                Assert.Equal("検索結果: 1 件", MainWindow.Status(form));

                Arrange(form, "tbmArrSearchOrderDic");
                // The three boxes are searched together; "look" and "up" find "look up" even
                // though the third word is only a prefix.
                Search(form, "look", "up", "loo");
                Assert.Equal(new[] { "look up", "調べる" }, Column(form, 0, 2));
                Assert.Equal(3, Rows(form).Count);
            });
        }

        [Fact]
        public void EmptyInputAsksForAWordAndSearchesNothing()
        {
            Behind.OnMainForm(form =>
            {
                Search(form, "go");
                // Input with no letters, including one made only of these marks, counts as no
                // word.
                foreach (string input in new[] { "", "・-ー" })
                {
                    string shown = Ui.Answer(DialogResult.OK, () => Search(form, input, " ", ""));
                    // Mono draws the message itself; the box's caption is what Ui.Answer reads.
                    Assert.StartsWith("検索語\n", shown);
                    // The earlier result for "go" stays, so a refused search clears nothing.
                    Assert.Equal("go", Column(form, 0, 1)[0]);
                    Assert.Equal("検索結果: 2 件", MainWindow.Status(form));
                }
            });
        }

        [Fact]
        public void ExampleSearchFindsKatakanaAndHiraganaSpellings()
        {
            Behind.OnMainForm(form =>
            {
                // Ctrl+E switches to example search, which lists two rows per example.
                Behind.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(Keys.Control | Keys.E));
                Search(form, "リンゴ");
                // A katakana word also finds the hiragana spelling.
                Assert.Equal(new[] { "She cut the apple in half.", "彼女はりんごを半分に切った。", "I eat an apple every morning.", "私は毎朝リンゴを食べる。" }, Column(form, 0, 4));
                Assert.Equal(new[] { "[英和]", "[全文を表示]" }, Column(form, 1, 2));
                Assert.Equal("検索結果: 2 件", MainWindow.Status(form));
                Search(form, "ねこ");
                Assert.Equal("小さなねこがドアの後ろに隠れていた。", Column(form, 0, 4)[1]);
                Assert.Equal("ネコがいすの上で寝ている。", Column(form, 0, 4)[3]);
            });
        }

        [Fact]
        public void NoHitProposesNearSpellingsAndFollowsOne()
        {
            Behind.OnMainForm(form =>
            {
                Search(form, "wak");
                Assert.Equal("該当する項目がありません。以下の言葉で検索しなおしますか？\n\n  walk", Pane(form).Text.Trim());
                Assert.Equal("pane", Shown(form));

                ClickLink(form, "walk");
                // Clicking a proposed word starts a new search, which runs on other threads.
                Ui.PumpUntil(() => Done(form));
                Assert.Equal(new[] { "walk", "歩く" }, Column(form, 0, 2));
                Assert.Equal("list", Shown(form));

                // In the exact-only arrangement a clicked word is searched in both passes, and
                // its search ends once, after the second.
                Arrange(form, "tbmArrSearchAgreePerfect");
                Search(form, "wak");
                string log = Behind.DataPath + "/log/EDIC2log" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                int before = File.ReadAllLines(log).Length;
                ClickLink(form, "walk");
                Ui.PumpUntil(() => Done(form));
                string[] lines = File.ReadAllLines(log);
                int ends = 0;
                // Only the lines written after the click are counted, so searches made earlier in
                // the run do not count.
                for (int i = before; i < lines.Length; i++)
                    ends += lines[i].Contains("END SEARCH") ? 1 : 0;
                Assert.Equal(1, ends);
                Assert.Equal(new[] { "walk", "歩く" }, Column(form, 0, 2));
            });
        }

        [Fact]
        public void WaitAllHandsOnAFailureAndStartsAgainAfterAStop()
        {
            Drarenor.Search.WaitAllThread wait = new Drarenor.Search.WaitAllThread();
            wait.Start();
            // Assert.Throws passes only for exactly Exception, not for a subclass such as
            // ArgumentNullException.
            Assert.Throws<Exception>(() => wait.WaitAll(null));

            // A stop while a wait is on releases the waiter, and a new start waits again.
            Thread waiter = new Thread(() => wait.WaitAll(new WaitHandle[] { new ManualResetEvent(false) }));
            waiter.Start();
            DateTime end = DateTime.Now.AddSeconds(10);
            // Polls for up to 10 seconds so the stop comes while the waiter is actually waiting.
            while (!Behind.Get<bool>(wait, "m_isWorking") && DateTime.Now < end)
                Thread.Sleep(10);
            wait.Stop();
            // The test fails if the stop has not released the waiter within 5 seconds.
            Assert.True(waiter.Join(5000));
            wait.Start();
            // The event is already set, so this returns at once only if the restart took effect.
            wait.WaitAll(new WaitHandle[] { new ManualResetEvent(true) });
            wait.Exit();
        }

        [Fact]
        public void NoHitInExampleSearchProposesNothing()
        {
            Behind.OnMainForm(form =>
            {
                Behind.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(Keys.Control | Keys.E));
                Search(form, "wak");
                Assert.Equal("該当する項目がありません。", Pane(form).Text.Trim());
            });
        }

        [Fact]
        public void FullTextViewShowsTheEntryAndFollowsItsLinks()
        {
            Behind.OnMainForm(form =>
            {
                Search(form, "go");
                MainWindow.OpenEntry(form, 2);
                RichTextBox pane = Pane(form);
                // The link word "walk" is padded by two spaces on each side.
                Assert.Equal("go\n行く\n（ある場所へ）行く、進む。\n過去形 went、過去分詞 gone。\n歩いて行くときは  walk  を使う。\n", pane.Text);
                Assert.Equal("pane", Shown(form));
                pane.Select(0, 2);
                Assert.Equal(Color.Red.ToArgb(), pane.SelectionColor.ToArgb());
                pane.Select(pane.Text.IndexOf("went"), 4);
                float english = pane.SelectionFont.Size;
                pane.Select(pane.Text.IndexOf("過去形"), 3);
                // English text is drawn two points larger than Japanese text.
                Assert.Equal(pane.SelectionFont.Size + 2, english);

                ClickLink(form, "walk");
                Assert.StartsWith("walk\n歩く\n", pane.Text);

                // Returning to the list brings back the earlier "go" results, not "walk".
                Behind.Call(form, "btnSearchListView_Click", null, EventArgs.Empty);
                Assert.Equal("list", Shown(form));
                Assert.Equal("go", Column(form, 0, 1)[0]);
            });
        }

        [Fact]
        public void ExampleSearchFromAnEntryAndBackToItsHeadword()
        {
            Behind.OnMainForm(form =>
            {
                Search(form, "go");
                // Row 1 of an entry is its example-search link, which starts a search for the
                // headword.
                MainWindow.OpenEntry(form, 1);
                Ui.PumpUntil(() => Done(form));
                Assert.Equal("go", Behind.Get<ComboBox>(form, "cbWordBox1").Text);
                Assert.Equal(new[] { "I go to school by bus.", "私はバスで学校へ行く。" }, Column(form, 0, 2));

                // In the example list, row 1 holds the full-text link of the first example.
                MainWindow.OpenEntry(form, 1);
                Assert.Equal("I go to school by bus.\n私はバスで学校へ行く。\n[収録辞書見出し:(go)]\n", Pane(form).Text);
                // "go)" finds the headword link in brackets; "go" alone would match the example
                // sentence first.
                ClickLink(form, "go)");
                Assert.StartsWith("go\n行く\n（ある場所へ）", Pane(form).Text);
            });
        }

        static void Arrange(MainForm form, string menuItem)
        {
            // The menu item is passed as sender; the handler gets the arrangement from it.
            Behind.Call(form, "tbmArrSearch_Click", Behind.Get<ToolStripMenuItem>(form, menuItem), EventArgs.Empty);
        }

        static void Search(MainForm form, string word1, string word2 = "", string word3 = "")
        {
            Behind.Get<ComboBox>(form, "cbWordBox1").Text = word1;
            Behind.Get<TextBox>(form, "txtWordBox2").Text = word2;
            Behind.Get<TextBox>(form, "txtWordBox3").Text = word3;
            Behind.Call(form, "btnSearch_Click", null, EventArgs.Empty);
            Ui.PumpUntil(() => Done(form));
        }

        static bool Done(MainForm form)
        {
            Thread order = Behind.Get<Thread>(form, "m_ThreadOrder");
            Thread perfect = Behind.Get<Thread>(form, "m_ThreadPerfect");
            // A thread that is still null was never started, which counts as done.
            return (order == null || !order.IsAlive) && (perfect == null || !perfect.IsAlive);
        }

        static DataRowCollection Rows(MainForm form)
        {
            return Behind.Get<DataTable>(form, "m_Table").Rows;
        }

        static string[] Column(MainForm form, int column, int count)
        {
            string[] cells = new string[count];
            for (int i = 0; i < count; i++)
                cells[i] = Rows(form)[i][column].ToString();
            return cells;
        }

        static RichTextBox Pane(MainForm form)
        {
            return Behind.Get<RichTextBox>(form, "rtbView");
        }

        /// <summary>"list" or "pane", whichever of the two the window shows alone.</summary>
        static string Shown(MainForm form)
        {
            SplitContainer split = Behind.Get<SplitContainer>(form, "splitContainer1");
            return split.Panel1Collapsed == split.Panel2Collapsed ? "neither or both" : split.Panel1Collapsed ? "pane" : "list";
        }

        /// <summary>Counts the red pixels the grid draws in the first cell of the row.</summary>
        static int RedPixels(MainForm form, int row)
        {
            DataGridView grid = Behind.Get<DataGridView>(form, "dgvList");
            Rectangle cell = grid.GetCellDisplayRectangle(0, row, false);
            int count = 0;
            using (Bitmap image = new Bitmap(grid.Width, grid.Height))
            {
                grid.DrawToBitmap(image, new Rectangle(0, 0, grid.Width, grid.Height));
                for (int x = cell.Left; x < cell.Right; x++)
                    for (int y = cell.Top; y < cell.Bottom; y++)
                        if (image.GetPixel(x, y).R > 200 && image.GetPixel(x, y).G < 80)
                            count++;
            }
            return count;
        }

        /// <summary>Clicks with the mouse on the second character of the text in the reading pane.</summary>
        static void ClickLink(MainForm form, string text)
        {
            RichTextBox pane = Pane(form);
            // Adding 1 moves the click off the word's first boundary; text that is not found gives
            // -1 + 1, the start of the pane.
            int index = pane.Text.IndexOf(text) + 1;
            Point at = pane.GetPositionFromCharIndex(index);
            pane.Select(index, 0);
            // Calls OnMouseUp directly, a few pixels inside the character, with the caret already
            // placed at that index.
            Behind.Call(pane, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X + 1, at.Y + 2, 0));
        }
    }
}
