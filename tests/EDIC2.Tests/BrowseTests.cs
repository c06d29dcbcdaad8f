using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace EDIC2.Tests
{
    public class BrowseTests
    {
        [Fact]
        public void CatalogListsTheEntriesAroundTheOpenOneAndStepsThroughThem()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    MainWindow.Search(form, "go");
                    MainWindow.OpenEntry(form, 2);
                    MainWindow.Key(form, Keys.Control | Keys.F);

                    Assert.Equal(new[] { "apple", "behind", "book", "cat", "child", "come", "dictionary", "eat",
                        "glasses", "go", "good", "happy", "ice cream", "look up", "put", "quickly", "run", "soon",
                        "talk", "under", "walk", "wall", "water", "well", "write" }, MainWindow.Headwords(form, 3));
                    Assert.Equal(27, Behind.Get<DataGridView>(form, "dgvList").CurrentCell.RowIndex);
                    Assert.Equal("検索結果: 25 件", MainWindow.Status(form));

                    MainWindow.OpenEntry(form, 29);
                    MainWindow.Key(form, Keys.Control | Keys.D);
                    Assert.StartsWith("good\n", MainWindow.Pane(form));
                    MainWindow.Key(form, Keys.Control | Keys.S);
                    MainWindow.Key(form, Keys.Control | Keys.S);
                    Assert.StartsWith("glasses\n", MainWindow.Pane(form));
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void PreviousAndNextSayWhenTheDictionaryEnds()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    MainWindow.Search(form, "write");
                    MainWindow.OpenEntry(form, 2);
                    Assert.Equal("終わりです。", MainWindow.Message(() => MainWindow.Key(form, Keys.Control | Keys.D)));
                    Assert.StartsWith("write\n", MainWindow.Pane(form));

                    MainWindow.Search(form, "apple");
                    MainWindow.OpenEntry(form, 2);
                    Assert.Equal("終わりです。", MainWindow.Message(() => MainWindow.Key(form, Keys.Control | Keys.S)));
                    Assert.StartsWith("apple\n", MainWindow.Pane(form));
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void CatalogListsAtMostFiftyEntriesEachSide()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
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
                    Assert.Equal(100, words.Count);
                    Assert.Equal("u011", words[0]);
                    Assert.Equal("u060", words[49]);
                    Assert.Equal("u110", words[99]);
                    Assert.Equal(49 * 3, Behind.Get<DataGridView>(form, "dgvList").CurrentCell.RowIndex);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void InAnExampleViewCatalogAndStepsGoByExamples()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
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
                    Assert.Equal(22 * 2, Behind.Get<DataGridView>(form, "dgvList").CurrentCell.RowIndex);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void BackAndNextReplaySearchesAndViews()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    SplitContainer split = Behind.Get<SplitContainer>(form, "splitContainer1");
                    MainWindow.Search(form, "go");
                    MainWindow.Search(form, "cat");
                    MainWindow.OpenEntry(form, 2);

                    MainWindow.Key(form, Keys.Control | Keys.Z);
                    Assert.Equal(new[] { "cat" }, MainWindow.Headwords(form, 3));
                    Assert.True(split.Panel2Collapsed);
                    MainWindow.Key(form, Keys.Control | Keys.Z);
                    Assert.Equal(new[] { "go", "good" }, MainWindow.Headwords(form, 3));
                    Assert.Equal("go", Behind.Get<ComboBox>(form, "cbWordBox1").Text);
                    Assert.False(Behind.Get<Button>(form, "btnSearBack").Enabled);

                    MainWindow.Key(form, Keys.Control | Keys.Y);
                    Assert.Equal(new[] { "cat" }, MainWindow.Headwords(form, 3));
                    MainWindow.Key(form, Keys.Control | Keys.Y);
                    Assert.False(split.Panel2Collapsed);
                    Assert.StartsWith("cat\n", MainWindow.Pane(form));
                    Assert.False(Behind.Get<Button>(form, "btnSearNext").Enabled);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void WordBoxKeepsTheLastFiftyWordsNewestFirst()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    ComboBox words = Behind.Get<ComboBox>(form, "cbWordBox1");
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
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void EscStopsARunningSearchOrElseClearsTheWordBoxes()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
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
                    Assert.Null(MainWindow.Message(() => MainWindow.Esc(form)));
                    Assert.Equal("", box1.Text);
                    Assert.Equal("", box2.Text);
                    Assert.Equal("", box3.Text);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void EscStopsBothPassesOfAnExactFirstSearch()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    Behind.Get<ToolStripMenuItem>(form, "tbmArrSearchOrderPerfect").PerformClick();
                    Behind.Get<ComboBox>(form, "cbWordBox1").Text = "go";
                    Behind.Call(form, "btnSearch_Click", null, EventArgs.Empty);
                    Assert.Equal("検索を中止しますか。", MainWindow.Message(() => MainWindow.Esc(form)));
                    MainWindow.Wait();
                    Assert.False(Behind.Get<System.Threading.Thread>(form, "m_ThreadOrder").IsAlive);
                    Assert.Equal("検索結果: 0 件", MainWindow.Status(form));
                    Assert.Equal(0, Behind.Get<DataTable>(form, "m_Table").Rows.Count);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void FontSizeChangesTheListAndPaneFonts()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    DataGridView list = Behind.Get<DataGridView>(form, "dgvList");
                    RichTextBox pane = Behind.Get<RichTextBox>(form, "rtbView");
                    MainWindow.Search(form, "go");
                    MainWindow.OpenEntry(form, 2);

                    Behind.Get<ToolStripMenuItem>(form, "mmFontLarge").PerformClick();
                    Assert.Equal(14, list.DefaultCellStyle.Font.Size);
                    Assert.Equal(14, pane.Font.Size);
                    pane.Select(0, 2);
                    Assert.Equal(14, pane.SelectionFont.Size);
                    Assert.True(Behind.Get<ToolStripMenuItem>(form, "mmFontLarge").Checked);
                    Assert.False(Behind.Get<ToolStripMenuItem>(form, "mmFontNormal").Checked);

                    Behind.Get<ToolStripMenuItem>(form, "mmFontSmall").PerformClick();
                    Assert.Equal(9, list.DefaultCellStyle.Font.Size);
                    pane.Select(0, 2);
                    Assert.Equal(9, pane.SelectionFont.Size);
                    Assert.False(Behind.Get<ToolStripMenuItem>(form, "mmFontLarge").Checked);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }
    }

    /// <summary>What a user does in the main window, and the modal windows it opens.</summary>
    static class MainWindow
    {
        public static void Search(MainForm form, string word)
        {
            Behind.Get<ComboBox>(form, "cbWordBox1").Text = word;
            Behind.Call(form, "btnSearch_Click", null, EventArgs.Empty);
            Ui.PumpUntil(() => !Status(form).Contains("検索中"));
        }

        /// <summary>Double-clicks the label in the list's second column of the row.</summary>
        public static void OpenEntry(MainForm form, int row)
        {
            DataGridView list = Behind.Get<DataGridView>(form, "dgvList");
            list.CurrentCell = list.Rows[row].Cells[1];
            Behind.Call(form, "dgvList_CellDoubleClick", list, new DataGridViewCellEventArgs(1, row));
            Application.DoEvents();
        }

        public static void Key(MainForm form, Keys keys)
        {
            Behind.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(keys));
            Ui.PumpUntil(() => !Status(form).Contains("検索中"));
        }

        /// <summary>Esc reaches the form's CancelButton.</summary>
        public static void Esc(MainForm form)
        {
            Behind.Call(form, "ProcessDialogKey", Keys.Escape);
        }

        /// <summary>Pumps window messages for half a second.</summary>
        public static void Wait()
        {
            DateTime end = DateTime.Now.AddMilliseconds(500);
            Ui.PumpUntil(() => end < DateTime.Now);
        }

        public static string Status(MainForm form)
        {
            return Behind.Get<ToolStripStatusLabel>(form, "tsslblNum").Text;
        }

        public static string Pane(MainForm form)
        {
            return Behind.Get<RichTextBox>(form, "rtbView").Text;
        }

        /// <summary>The first column of each entry's first row, entries being rowsPerEntry rows.</summary>
        public static List<string> Headwords(MainForm form, int rowsPerEntry)
        {
            List<string> words = new List<string>();
            DataTable table = Behind.Get<DataTable>(form, "m_Table");
            for (int i = 0; i < table.Rows.Count; i += rowsPerEntry)
            {
                words.Add(table.Rows[i]["col1"].ToString());
            }
            return words;
        }

        /// <summary>
        /// Runs act on the newest modal window that opens within the action. A window left on
        /// top for five seconds (one act did not expect, or one that will not close) is disposed
        /// by a second timer, as a timer does not tick again inside its own tick, so the run goes
        /// on; that, or a failure in act, is thrown after the action.
        /// </summary>
        public static void OnModal(Action<Form> act, Action action)
        {
            Exception error = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form top = TopModal();
                if (top != null)
                {
                    timer.Stop();
                    try { act(top); }
                    catch (Exception failure)
                    {
                        error = failure;
                        top.Dispose();
                    }
                }
            };
            Form shown = null;
            DateTime since = DateTime.Now;
            Timer watch = new Timer { Interval = 200 };
            watch.Tick += (s, e) =>
            {
                Form top = TopModal();
                if (top != shown)
                {
                    shown = top;
                    since = DateTime.Now;
                }
                else if (top != null && DateTime.Now - since > TimeSpan.FromSeconds(5))
                {
                    error = error ?? new Exception("Window left open: " + top.Text);
                    top.Dispose();
                }
            };
            timer.Start();
            watch.Start();
            try { action(); }
            finally
            {
                timer.Dispose();
                watch.Dispose();
            }
            if (error != null)
                throw new Exception(error.Message, error);
        }

        static Form TopModal()
        {
            Form top = null;
            foreach (Form f in Application.OpenForms)
            {
                if (f.Modal && f.Visible)
                {
                    top = f;
                }
            }
            return top;
        }

        /// <summary>Presses OK on the message box the action shows and returns its text (Mono's box keeps it in msgbox_text), or null when none shows.</summary>
        public static string Message(Action action)
        {
            string text = null;
            OnModal(f =>
            {
                text = (string)f.GetType().GetField("msgbox_text", Behind.All).GetValue(f);
                f.DialogResult = DialogResult.OK;
            }, action);
            return text;
        }
    }
}
