using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace EDIC2.Tests
{
    /// <summary>
    /// Config.xml under Behind.DataPath is read back only after the main window closes, which is
    /// when these tests expect it to be written.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>Puts "go" in the user dictionary, so a search for it hits both dictionaries.</summary>
        static void AddUserGo()
        {
            EDictRecord record = new EDictRecord();
            record.Id = "00000000001";
            record.SubId = "000";
            record.IndexEn = "go";
            record.IndexJp = "ゆく";
            Program.se.UserDic_AddDoc(ref record);
        }

        /// <summary>The dictionary short name of each entry of the list.</summary>
        static List<string> Dictionaries(MainForm form)
        {
            List<string> names = new List<string>();
            System.Data.DataTable table = Behind.Get<System.Data.DataTable>(form, "m_Table");
            // Every three rows of m_Table are treated as one entry, and only the first row of each
            // is read.
            for (int i = 0; i < table.Rows.Count; i += 3)
            {
                // For the user entry this gives "go [ユーザー]": the headword, then the dictionary
                // tag.
                names.Add(table.Rows[i]["col1"] + " " + table.Rows[i]["col2"]);
            }
            return names;
        }

        static void DictionarySetting(MainForm form, Action<Form> act)
        {
            // act has to close the dialog with OK or Cancel, or the click never returns; each use
            // here does.
            MainWindow.OnModal(act, () => Behind.Get<ToolStripMenuItem>(form, "mmDicSetting").PerformClick());
        }

        static void Click(Form dialog, string button)
        {
            Behind.Get<Button>(dialog, button).PerformClick();
        }

        static string Setting(string path)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Behind.DataPath + "/Config.xml");
            // SelectSingleNode gives null for a missing node, so a wrong path fails as a
            // NullReferenceException rather than as an unequal value.
            return config.SelectSingleNode(path).InnerText;
        }

        [Fact]
        public void DictionarySettingOrdersAndChoosesTheDictionariesAndIsSaved()
        {
            Ui.Run(() =>
            {
                // Cleared data makes the list start in the initial order, with the user dictionary
                // first and both dictionaries checked.
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    AddUserGo();
                    MainWindow.Search(form, "go");
                    Assert.Equal(new[] { "go [ユーザー]", "go [英和]", "good [英和]" }, Dictionaries(form));

                    DictionarySetting(form, dialog =>
                    {
                        // Index 1 is 英和 here; btnUp moves the selected item one place up, so 英和
                        // now comes before the user dictionary.
                        Behind.Get<CheckedListBox>(dialog, "clstDicList").SelectedIndex = 1;
                        Click(dialog, "btnUp");
                        Click(dialog, "btnOk");
                    });
                    MainWindow.Search(form, "go");
                    Assert.Equal(new[] { "go [英和]", "good [英和]", "go [ユーザー]" }, Dictionaries(form));

                    DictionarySetting(form, dialog =>
                    {
                        // After the move, index 0 is 英和; once it is unchecked, the part-search
                        // option is the one checked.
                        Behind.Get<CheckedListBox>(dialog, "clstDicList").SetItemChecked(0, false);
                        Assert.True(Behind.Get<RadioButton>(dialog, "rdoPartSearch").Checked);
                        Click(dialog, "btnOk");
                    });
                    MainWindow.Search(form, "go");
                    Assert.Equal(new[] { "go [ユーザー]" }, Dictionaries(form));
                }
                finally
                {
                    // Settings reach Config.xml at close, so reads of the file come after this.
                    Behind.CloseMainForm(form);
                }
                // OrderDics holds id$checked pairs in list order, joined by |; TotalSearch follows
                // the part-search choice.
                Assert.Equal("U_015$False|U_000$True", Setting("Settings/Search/OrderDics"));
                Assert.Equal("False", Setting("Settings/Search/TotalSearch"));

                // A fresh window must rebuild the order and the checks from the saved file alone.
                form = Behind.OpenMainForm();
                try
                {
                    MainWindow.Search(form, "go");
                    Assert.Equal(new[] { "go [ユーザー]" }, Dictionaries(form));
                    DictionarySetting(form, dialog =>
                    {
                        CheckedListBox list = Behind.Get<CheckedListBox>(dialog, "clstDicList");
                        Assert.Equal(new object[] { "英和辞書", "ユーザー辞書" }, new object[] { list.Items[0], list.Items[1] });
                        Assert.False(list.GetItemChecked(0));
                        Assert.True(list.GetItemChecked(1));
                        Click(dialog, "btnCancel");
                    });
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void DictionarySettingGoesBackToTheInitialOrder()
        {
            Behind.OnMainForm(form =>
            {
                AddUserGo();
                DictionarySetting(form, dialog =>
                {
                    CheckedListBox list = Behind.Get<CheckedListBox>(dialog, "clstDicList");
                    list.SelectedIndex = 0;
                    Click(dialog, "btnDown");
                    // After btnDown the user dictionary is at index 1, so this unchecks it.
                    list.SetItemChecked(1, false);
                    Click(dialog, "btnOk");
                });
                MainWindow.Search(form, "go");
                Assert.Equal(new[] { "go [英和]", "good [英和]" }, Dictionaries(form));

                DictionarySetting(form, dialog =>
                {
                    // The reset asks for confirmation first; MainWindow.Message answers it and
                    // returns the prompt.
                    Assert.Equal("初期の設定に戻しますか？", MainWindow.Message(() => Click(dialog, "btnInitOrderDic")));
                    CheckedListBox list = Behind.Get<CheckedListBox>(dialog, "clstDicList");
                    Assert.Equal(new object[] { "ユーザー辞書", "英和辞書" }, new object[] { list.Items[0], list.Items[1] });
                    Assert.Equal(2, list.CheckedItems.Count);
                    // The reset also brings back total search, not only the order and checks.
                    Assert.True(Behind.Get<RadioButton>(dialog, "rdoTotalSearch").Checked);
                    Click(dialog, "btnOk");
                });
                MainWindow.Search(form, "go");
                Assert.Equal(new[] { "go [ユーザー]", "go [英和]", "good [英和]" }, Dictionaries(form));
            });
        }

        [Fact]
        public void DictionarySettingAsksForAChoice()
        {
            Behind.OnMainForm(form =>
            {
                // Kept to show that a refused OK leaves the stored value as it was.
                string saved = Program.p_config.Setting_OrderDics;
                DictionarySetting(form, dialog =>
                {
                    // Up with no item selected is refused with a prompt.
                    Assert.Equal("順番を変える辞書を選択してください。", MainWindow.Message(() => Click(dialog, "btnUp")));

                    CheckedListBox list = Behind.Get<CheckedListBox>(dialog, "clstDicList");
                    list.SetItemChecked(0, false);
                    list.SetItemChecked(1, false);
                    Assert.Equal("検索する辞書を選択してください。", MainWindow.Message(() => Click(dialog, "btnOk")));
                    Assert.True(dialog.Visible);
                    // The refused OK saved nothing, so a Cancel now would keep the settings.
                    Assert.Equal(saved, Program.p_config.Setting_OrderDics);

                    list.SetItemChecked(1, true);
                    Click(dialog, "btnOk");
                });
                // The initial order is kept, and only the first entry is unchecked.
                Assert.Equal("U_000$False|U_015$True", Program.p_config.Setting_OrderDics);
            });
        }

        [Fact]
        public void SettingsAreSavedAtCloseAndReadAtTheNextStart()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                try
                {
                    // SetBounds takes x, y, width, height.
                    form.SetBounds(30, 40, 800, 600);
                    Behind.Get<ToolStripMenuItem>(form, "mmFontLarge").PerformClick();
                    Behind.Get<ToolStripMenuItem>(form, "tbmArrSearchAgreePerfect").PerformClick();
                    MainWindow.OnModal(dialog =>
                    {
                        // Mono's page setup window: margins in millimetres.
                        dialog.Controls.Find("textbox_top", true)[0].Text = "10";
                        dialog.Controls.Find("textbox_left", true)[0].Text = "20";
                        ((Button)dialog.Controls.Find("button_ok", true)[0]).PerformClick();
                    }, () => Behind.Get<ToolStripMenuItem>(form, "mmPageSetup").PerformClick());
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
                Assert.Equal("40", Setting("Settings/MainForm/MainWndPosX"));
                Assert.Equal("30", Setting("Settings/MainForm/MainWndPosY"));
                Assert.Equal("800", Setting("Settings/MainForm/MainWndSizeW"));
                Assert.Equal("Large", Setting("Settings/Font/FontSize"));
                Assert.Equal("2", Setting("Settings/Search/SearchArrangeMethod"));
                // Margins are stored in hundredths of an inch with the fraction dropped: 10 mm is
                // 39.37, stored as 39, and 20 mm is 78.74, stored as 78.
                Assert.Equal("39", Setting("Settings/Print/PrintMarginTop"));
                Assert.Equal("78", Setting("Settings/Print/PrintMarginLeft"));

                form = Behind.OpenMainForm();
                try
                {
                    Assert.Equal(new System.Drawing.Rectangle(30, 40, 800, 600), form.Bounds);
                    // Large shows as 14 point in the list; the Normal size checked in the next
                    // test is 12.
                    Assert.Equal(14, Behind.Get<DataGridView>(form, "dgvList").DefaultCellStyle.Font.Size);
                    Assert.Equal("英語完全一致検索", Behind.Get<ToolStripDropDownButton>(form, "tbmArrSearch").Text);
                    System.Drawing.Printing.Margins margins = Behind.Get<System.Drawing.Printing.PageSettings>(form, "m_PageSetting").Margins;
                    Assert.Equal(39, margins.Top);
                    Assert.Equal(78, margins.Left);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void ANewNumberOfDictionariesStartsFromNewSettings()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                MainForm form = Behind.OpenMainForm();
                // 800 differs from the 700 the window falls back to, so a reset is visible.
                form.Width = 800;
                Behind.Get<ToolStripMenuItem>(form, "mmFontLarge").PerformClick();
                Behind.CloseMainForm(form);

                // As saved when one dictionary fewer was installed.
                string file = Behind.DataPath + "/Config.xml";
                // Replace needs the exact text "<CountDics>2<"; if the file is written
                // differently, nothing changes and the width check fails instead.
                File.WriteAllText(file, File.ReadAllText(file).Replace("<CountDics>2<", "<CountDics>1<"));

                form = Behind.OpenMainForm();
                try
                {
                    // A saved count that differs from the installed one discards all saved
                    // settings, not only the order: width and font go back, and CountDics is
                    // rewritten as 2.
                    Assert.Equal(700, form.Width);
                    Assert.Equal(12, Behind.Get<DataGridView>(form, "dgvList").DefaultCellStyle.Font.Size);
                    Assert.Equal("2", Setting("Settings/Search/CountDics"));
                    Assert.Equal("Normal", Setting("Settings/Font/FontSize"));
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void EachSearchAddsALineToTheDaysLog()
        {
            Ui.Run(() =>
            {
                Behind.ClearSavedData();
                // The name carries today's date as yyyyMMdd, so a run across midnight reads a
                // different file from the one the search writes.
                string log = Behind.DataPath + "/log/EDIC2log" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
                MainForm form = Behind.OpenMainForm();
                try
                {
                    // Counted first because opening the window may already have logged lines.
                    int before = File.ReadAllLines(log).Length;
                    MainWindow.Search(form, "went");
                    // The listing thread writes END SEARCH just after it shows the count.
                    Behind.Get<Thread>(form, "m_ThreadOrder").Join();
                    string[] lines = File.ReadAllLines(log);
                    // One search writes exactly two lines, start then end.
                    Assert.Equal(before + 2, lines.Length);
                    Assert.Contains("START SEARCH [went] [] []", lines[before]);
                    Assert.Contains("END SEARCH Rows(1)", lines[before + 1]);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        [Fact]
        public void AutoSearchFindsAnEntryByHeadwordOrInflectedForm()
        {
            Behind.OnMainForm(form =>
            {
                // Inflected forms map to their headword (went to go, Children to child), whatever
                // the case and whether the letters are full-width.
                Assert.Equal("go", Program.se.AutoSearch("went").IndexEn);
                Assert.Equal("child", Program.se.AutoSearch("Children").IndexEn);
                Assert.Equal("go", Program.se.AutoSearch("ＷＥＮＴ").IndexEn);
                Assert.Equal("write", Program.se.AutoSearch("write").IndexEn);
                Assert.Contains("過去形 wrote", Program.se.AutoSearch("wrote").Comment);
                // No hit, empty input and input of only these marks all return null rather than
                // throwing.
                Assert.Null(Program.se.AutoSearch("xyz"));
                Assert.Null(Program.se.AutoSearch(""));
                Assert.Null(Program.se.AutoSearch("ー・"));
            });
        }
    }
}
