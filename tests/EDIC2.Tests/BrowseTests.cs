using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace EDIC2.Tests
{
    public class BrowseTests
    {
        [Fact]
        public void CatalogListsTheEntriesAroundTheOpenOneAndStepsThroughThem()
        {
            Behind.OnMainForm(form =>
            {
                MainWindow.Search(form, "go");
                MainWindow.OpenEntry(form, 2);
                MainWindow.Key(form, Keys.Control | Keys.F);

                // The catalog holds every headword around "go", three rows per entry, so the
                // grid's 25 entries match the count in the status line.
                Assert.Equal(new[] { "apple", "behind", "book", "cat", "child", "come", "dictionary", "eat",
                    "glasses", "go", "good", "happy", "ice cream", "look up", "put", "quickly", "run", "soon",
                    "talk", "under", "walk", "wall", "water", "well", "write" }, MainWindow.Headwords(form, 3));
                // "go" is entry 9 of the catalog, and 9 * 3 = 27 is its headword row, which is
                // made current.
                Assert.Equal(27, Behind.Get<DataGridView>(form, "dgvList").CurrentCell.RowIndex);
                Assert.Equal("検索結果: 25 件", MainWindow.Status(form));

                // Row 29 is 27 + 2, the full-text row of "go", so the pane opens on "go" and
                // Ctrl+D and Ctrl+S step from there.
                MainWindow.OpenEntry(form, 29);
                MainWindow.Key(form, Keys.Control | Keys.D);
                Assert.StartsWith("good\n", MainWindow.Pane(form));
                MainWindow.Key(form, Keys.Control | Keys.S);
                // Two presses back from "good" pass "go" and land on "glasses", the entry before
                // it.
                MainWindow.Key(form, Keys.Control | Keys.S);
                Assert.StartsWith("glasses\n", MainWindow.Pane(form));
            });
        }

        [Fact]
        public void PreviousAndNextSayWhenTheDictionaryEnds()
        {
            Behind.OnMainForm(form =>
            {
                MainWindow.Search(form, "write");
                MainWindow.OpenEntry(form, 2);
                // "write" is the last headword, so Ctrl+D only shows the message and the pane
                // keeps "write".
                Assert.Equal("終わりです。", MainWindow.Message(() => MainWindow.Key(form, Keys.Control | Keys.D)));
                Assert.StartsWith("write\n", MainWindow.Pane(form));

                MainWindow.Search(form, "apple");
                MainWindow.OpenEntry(form, 2);
                // "apple" is the first headword, so Ctrl+S stops in the same way.
                Assert.Equal("終わりです。", MainWindow.Message(() => MainWindow.Key(form, Keys.Control | Keys.S)));
                Assert.StartsWith("apple\n", MainWindow.Pane(form));
            });
        }

        [Fact]
        public void CatalogListsAtMostFiftyEntriesEachSide()
        {
            Behind.OnMainForm(form =>
            {
                // 120 user entries u001 to u120 give more than fifty on each side of u060.
                for (int i = 1; i <= 120; i++)
                {
                    EDictRecord record = new EDictRecord();
                    record.Id = i.ToString("00000000000");
                    record.SubId = "000";
                    record.IndexEn = "u" + i.ToString("000");
                    record.IndexJp = "ユーザー" + i;
                    Program.se.UserDic_AddDoc(ref record);
                }
                MainWindow.Search(form, "u060");
                MainWindow.OpenEntry(form, 2);
                MainWindow.Key(form, Keys.Control | Keys.F);

                List<string> words = MainWindow.Headwords(form, 3);
                // u011 to u060 are the fifty entries up to and including the open one, and u061 to
                // u110 are the fifty after it.
                Assert.Equal(100, words.Count);
                Assert.Equal("u011", words[0]);
                Assert.Equal("u060", words[49]);
                Assert.Equal("u110", words[99]);
                // u060 is entry 49 at three rows each, so its headword row is 147.
                Assert.Equal(49 * 3, Behind.Get<DataGridView>(form, "dgvList").CurrentCell.RowIndex);
            });
        }

        [Fact]
        public void InAnExampleViewCatalogAndStepsGoByExamples()
        {
            Behind.OnMainForm(form =>
            {
                // The example view lists two rows per example, English then Japanese, so Headwords
                // is read with a stride of 2.
                Behind.Get<ToolStripButton>(form, "tsbExample").PerformClick();
                MainWindow.Search(form, "picture");
                MainWindow.OpenEntry(form, 1);
                Assert.StartsWith("There is a picture on the wall.\n", MainWindow.Pane(form));

                // water, the next entry, has no example.
                MainWindow.Key(form, Keys.Control | Keys.D);
                Assert.StartsWith("She speaks English very well.\n", MainWindow.Pane(form));

                MainWindow.Key(form, Keys.Control | Keys.F);
                List<string> examples = MainWindow.Headwords(form, 2);
                Assert.Equal(24, examples.Count);
                Assert.Equal("She cut the apple in half.", examples[0]);
                Assert.Equal("She speaks English very well.", examples[22]);
                // The open example is item 22, and 22 * 2 = 44 is its first row.
                Assert.Equal(22 * 2, Behind.Get<DataGridView>(form, "dgvList").CurrentCell.RowIndex);
            });
        }

        [Fact]
        public void BackAndNextReplaySearchesAndViews()
        {
            Behind.OnMainForm(form =>
            {
                SplitContainer split = Behind.Get<SplitContainer>(form, "splitContainer1");
                MainWindow.Search(form, "go");
                MainWindow.Search(form, "cat");
                MainWindow.OpenEntry(form, 2);

                // Opening an entry is a history step of its own, so the first Ctrl+Z goes back to
                // the "cat" list and collapses the pane.
                MainWindow.Key(form, Keys.Control | Keys.Z);
                Assert.Equal(new[] { "cat" }, MainWindow.Headwords(form, 3));
                Assert.True(split.Panel2Collapsed);
                MainWindow.Key(form, Keys.Control | Keys.Z);
                Assert.Equal(new[] { "go", "good" }, MainWindow.Headwords(form, 3));
                Assert.Equal("go", Behind.Get<ComboBox>(form, "cbWordBox1").Text);
                // At the first search there is nothing further back.
                Assert.False(Behind.Get<Button>(form, "btnSearBack").Enabled);

                MainWindow.Key(form, Keys.Control | Keys.Y);
                Assert.Equal(new[] { "cat" }, MainWindow.Headwords(form, 3));
                MainWindow.Key(form, Keys.Control | Keys.Y);
                Assert.False(split.Panel2Collapsed);
                Assert.StartsWith("cat\n", MainWindow.Pane(form));
                // After replaying both steps there is nothing further forward.
                Assert.False(Behind.Get<Button>(form, "btnSearNext").Enabled);
            });
        }

        /// <summary>
        /// Keys pressed through the X server while the search box has focus, as a user types them:
        /// Mono's ComboBox hands each key on to its inner text box, and the form saw it twice.
        /// </summary>
        [Fact]
        public void ShortcutKeysInTheSearchBoxStepOncePerPress()
        {
            Behind.OnMainForm(form =>
            {
                MainWindow.Search(form, "go");
                MainWindow.Search(form, "cat");
                MainWindow.Search(form, "water");
                // Three searches are kept; one press must go back only to "cat", and a doubled key
                // would reach "go".
                CtrlInSearchBox(form, "z");
                Assert.Equal(new[] { "cat" }, MainWindow.Headwords(form, 3));
                CtrlInSearchBox(form, "z");
                // Back to "go" and forward again must end on "cat", one step for each key.
                CtrlInSearchBox(form, "y");
                Assert.Equal(new[] { "cat" }, MainWindow.Headwords(form, 3));

                MainWindow.Search(form, "walk");
                MainWindow.OpenEntry(form, 2);
                CtrlInSearchBox(form, "d");
                Assert.StartsWith("wall\n", MainWindow.Pane(form));
                CtrlInSearchBox(form, "s");
                Assert.StartsWith("walk\n", MainWindow.Pane(form));
            });
        }

        /// <summary>
        /// Clicks into the search box and presses Ctrl and the key with xdotool, Ctrl held until
        /// the program has taken the key, as a user's finger holds it.
        /// </summary>
        static void CtrlInSearchBox(MainForm form, string key)
        {
            ComboBox box = Behind.Get<ComboBox>(form, "cbWordBox1");
            // The point 10 pixels in, at half the height, falls inside the box's text area, so the
            // click gives it focus.
            Point at = box.PointToScreen(new Point(10, box.Height / 2));
            Xdotool("mousemove " + at.X + " " + at.Y + " click 1 keydown ctrl key " + key);
            MainWindow.Wait();
            // Ctrl is released only after the search the key started has finished, so the key is
            // still seen with Ctrl down.
            Ui.PumpUntil(() => !MainWindow.Status(form).Contains("検索中"));
            Xdotool("keyup ctrl");
            MainWindow.Wait();
        }

        static void Xdotool(string arguments)
        {
            using (Process xdotool = Process.Start("xdotool", arguments))
            {
                // Waiting for xdotool to exit makes sure every key has been sent before the test
                // goes on.
                xdotool.WaitForExit();
            }
        }

        [Fact]
        public void WordBoxKeepsTheLastFiftyWordsNewestFirst()
        {
            Behind.OnMainForm(form =>
            {
                ComboBox words = Behind.Get<ComboBox>(form, "cbWordBox1");
                // 51 searches, w0 to w50, so the oldest word w0 is the one dropped.
                for (int i = 0; i <= 50; i++)
                {
                    MainWindow.Search(form, "w" + i);
                }
                Assert.Equal(50, words.Items.Count);
                Assert.Equal("w50", words.Items[0]);
                Assert.Equal("w1", words.Items[49]);

                // A word already kept moves to the top; none is dropped.
                MainWindow.Search(form, "w25");
                Assert.Equal(50, words.Items.Count);
                Assert.Equal("w25", words.Items[0]);
                Assert.Equal("w50", words.Items[1]);
                Assert.Equal("w1", words.Items[49]);
            });
        }

        [Fact]
        public void EscStopsARunningSearchOrElseClearsTheWordBoxes()
        {
            Behind.OnMainForm(form =>
            {
                ComboBox box1 = Behind.Get<ComboBox>(form, "cbWordBox1");
                TextBox box2 = Behind.Get<TextBox>(form, "txtWordBox2");
                TextBox box3 = Behind.Get<TextBox>(form, "txtWordBox3");
                box1.Text = "go";
                // The listing thread waits for the window thread, which is still here: the
                // search is running when Esc comes.
                Behind.Call(form, "btnSearch_Click", null, EventArgs.Empty);
                Assert.Equal("検索を中止しますか。", MainWindow.Message(() => MainWindow.Esc(form)));
                MainWindow.Wait();
                Assert.Equal("検索結果: 0 件", MainWindow.Status(form));
                Assert.Equal(0, Behind.Get<DataTable>(form, "m_Table").Rows.Count);
                Assert.Equal("go", box1.Text);

                box2.Text = "to";
                box3.Text = "school";
                // With no search running, Esc asks nothing and empties all three boxes.
                Assert.Null(MainWindow.Message(() => MainWindow.Esc(form)));
                Assert.Equal("", box1.Text);
                Assert.Equal("", box2.Text);
                Assert.Equal("", box3.Text);
            });
        }

        [Fact]
        public void EscStopsBothPassesOfAnExactFirstSearch()
        {
            Behind.OnMainForm(form =>
            {
                // Exact-first arrangement: the search runs in two passes, and Esc must stop the
                // second one too.
                Behind.Get<ToolStripMenuItem>(form, "tbmArrSearchOrderPerfect").PerformClick();
                Behind.Get<ComboBox>(form, "cbWordBox1").Text = "go";
                Behind.Call(form, "btnSearch_Click", null, EventArgs.Empty);
                Assert.Equal("検索を中止しますか。", MainWindow.Message(() => MainWindow.Esc(form)));
                MainWindow.Wait();
                // The second pass's thread must not still be alive after the stop.
                Assert.False(Behind.Get<System.Threading.Thread>(form, "m_ThreadOrder").IsAlive);
                Assert.Equal("検索結果: 0 件", MainWindow.Status(form));
                Assert.Equal(0, Behind.Get<DataTable>(form, "m_Table").Rows.Count);
            });
        }

        [Fact]
        public void FontSizeChangesTheListAndPaneFonts()
        {
            Behind.OnMainForm(form =>
            {
                DataGridView list = Behind.Get<DataGridView>(form, "dgvList");
                RichTextBox pane = Behind.Get<RichTextBox>(form, "rtbView");
                MainWindow.Search(form, "go");
                MainWindow.OpenEntry(form, 2);

                Behind.Get<ToolStripMenuItem>(form, "mmFontLarge").PerformClick();
                Assert.Equal(14, list.DefaultCellStyle.Font.Size);
                Assert.Equal(14, pane.Font.Size);
                pane.Select(0, 2);
                // The text already in the pane is resized too, not only the default font.
                Assert.Equal(14, pane.SelectionFont.Size);
                Assert.True(Behind.Get<ToolStripMenuItem>(form, "mmFontLarge").Checked);
                Assert.False(Behind.Get<ToolStripMenuItem>(form, "mmFontNormal").Checked);

                Behind.Get<ToolStripMenuItem>(form, "mmFontSmall").PerformClick();
                Assert.Equal(9, list.DefaultCellStyle.Font.Size);
                // Small sets the existing text to 9 as well.
                pane.Select(0, 2);
                Assert.Equal(9, pane.SelectionFont.Size);
                Assert.False(Behind.Get<ToolStripMenuItem>(form, "mmFontLarge").Checked);
            });
        }
    }
}
