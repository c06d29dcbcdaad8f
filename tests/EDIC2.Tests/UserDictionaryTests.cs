using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace EDIC2.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor clears saved data before every
    /// test and Dispose runs after it.
    /// </summary>
    public class UserDictionaryTests : IDisposable
    {
        public UserDictionaryTests()
        {
            Behind.ClearSavedData();
        }

        /// <summary>Removes the E-DIC1 user data a test wrote, so the user's own import does not bring it in.</summary>
        public void Dispose()
        {
            // File.Delete does nothing for a missing file, so tests that never wrote it pass here
            // too.
            File.Delete(EdicUserDataPath);
        }

        [Fact]
        public void DialogAddEditDeleteShowInListAndSearch()
        {
            Session((form, dlg) =>
            {
                Add(dlg, "zebrafish", "ゼブラフィッシュ", "A zebrafish swims.", "ゼブラフィッシュが泳ぐ。");
                Assert.Equal(new[] { "zebrafish|ゼブラフィッシュ|A zebrafish swims.|ゼブラフィッシュが泳ぐ。" }, Rows(dlg));
                // The search row shows the headword and the dictionary tag, from col1 and col2.
                Assert.Equal("zebrafish|[ユーザー]", Search(form, "zebrafish")[0]);

                Select(dlg, "zebrafish");
                Modal.With<AddUserDictionary>(edit =>
                {
                    Assert.Equal("zebrafish", Behind.Get<TextBox>(edit, "txtIndexEn").Text);
                    Behind.Get<TextBox>(edit, "txtIndexEn").Text = "quagga";
                    Behind.Get<TextBox>(edit, "txtIndexJp").Text = "クアッガ";
                    Click(edit, "btnOk_Click");
                }, () => Click(dlg, "btnEdit_Click"));
                Assert.Equal(new[] { "quagga|クアッガ|A zebrafish swims.|ゼブラフィッシュが泳ぐ。" }, Rows(dlg));
                // The edit replaces the headword, so the old one no longer finds anything.
                Assert.Empty(Search(form, "zebrafish"));
                Assert.Equal("quagga|[ユーザー]", Search(form, "quagga")[0]);

                Select(dlg, "quagga");
                Assert.Equal("選択した項目を削除しますか。",
                    Modal.Message(DialogResult.Yes, () => Click(dlg, "btnDelete_Click")));
                Assert.Empty(Rows(dlg));
                Assert.Empty(Search(form, "quagga"));
            });
        }

        [Fact]
        public void EntryWithoutHeadwordIsRefused()
        {
            Session((form, dlg) =>
            {
                string message = null;
                DialogResult result = DialogResult.None;
                Modal.With<AddUserDictionary>(add =>
                {
                    // A blank English headword with no Japanese one counts as missing, even with
                    // an example filled in.
                    Behind.Get<TextBox>(add, "txtIndexEn").Text = " ";
                    Behind.Get<TextBox>(add, "txtExampleEn").Text = "An example alone.";
                    message = Modal.Message(DialogResult.OK, () => Click(add, "btnOk_Click"));
                    result = add.DialogResult;
                    // A refused OK leaves the box open with DialogResult None; Cancel closes it so
                    // the Add click can return.
                    if (result == DialogResult.None)
                        add.DialogResult = DialogResult.Cancel;
                }, () => Click(dlg, "btnAdd_Click"));
                Assert.Equal("英語見出しか日本語見出しを入力してください。", message);
                Assert.Equal(DialogResult.None, result);
                Assert.Empty(Rows(dlg));
            });
        }

        [Fact]
        public void CsvExportWritesHeaderAndQuotedRows()
        {
            string path = Scratch("export.csv");
            Session((form, dlg) =>
            {
                // The fields hold a comma, double quotes and a line break, each of which needs CSV
                // quoting.
                Add(dlg, "apple", "りんご", "I ate an apple, then a pear.", "りんごを食べた。");
                Add(dlg, "say", "言う", "He said \"hi\".", "「やあ」と言った。");
                Add(dlg, "pen", "ペン", "A pen." + Environment.NewLine + "Two pens.", "ペン。");
            });
            string message = Menu("mmExport", path);
            Assert.Equal("ユーザーデータをエクスポートしました。", message);
            // Quoted fields double their inner quotes, and the line break stays inside the quotes,
            // so ReadAllLines splits that record over two lines.
            Assert.Equal(new[]
            {
                "英語見出し,日本語見出し,英語例文,日本語例文",
                "apple,りんご,\"I ate an apple, then a pear.\",りんごを食べた。",
                "say,言う,\"He said \"\"hi\"\".\",「やあ」と言った。",
                "pen,ペン,\"A pen.",
                "Two pens.\",ペン。",
            }, File.ReadAllLines(path, Encoding.Default));
            // The example with a line break comes back whole.
            Assert.Equal("ユーザーデータをインポートしました。", Menu("mmImport", path));
            // Three rows were added and the import appended three copies, so index 5 is the
            // imported pen.
            Session((form, dlg) => Assert.Equal("pen|ペン|A pen." + Environment.NewLine + "Two pens.|ペン。", Rows(dlg)[5]));
        }

        [Fact]
        public void CsvImportAddsRowsWithNewIds()
        {
            string path = Scratch("import.csv");
            File.WriteAllLines(path, new[]
            {
                "英語見出し,日本語見出し,英語例文,日本語例文",
                "apple,りんご,\"I ate an apple, then a pear.\",りんごを食べた。",
                "say,言う,\"He said \"\"hi\"\".\",「やあ」と言った。",
            }, Encoding.Default);
            // With one record present, the imported rows get Ids 2 and 3.
            Session((form, dlg) => Add(dlg, "first", "最初", "", ""));
            Assert.Equal("ユーザーデータをインポートしました。", Menu("mmImport", path));
            Session((form, dlg) =>
            {
                Assert.Equal(new[]
                {
                    "first|最初||",
                    "apple|りんご|I ate an apple, then a pear.|りんごを食べた。",
                    "say|言う|He said \"hi\".|「やあ」と言った。",
                }, Rows(dlg));
                Assert.Equal(new[] { "00000000001", "00000000002", "00000000003" }, Ids(dlg));
            });
        }

        [Fact]
        public void CsvFileNotInThatFormIsRefused()
        {
            string path = Scratch("bad.csv");
            File.WriteAllLines(path, new[]
            {
                "英語見出し,日本語見出し,英語例文,日本語例文",
                "good,良い,,",
                "one,two,three,four,five",
            }, Encoding.Default);
            // A single row with five fields refuses the whole file, so even the valid row is not
            // added.
            Assert.Equal("ユーザー辞書にインポートできません。", Menu("mmImport", path));
            Session((form, dlg) => Assert.Empty(Rows(dlg)));
        }

        [Fact]
        public void XmlExportThenImportFromTheDialog()
        {
            string path = Scratch("export.xml");
            Session((form, dlg) =>
            {
                Add(dlg, "apple", "りんご", "An apple <red> & round.", "赤いりんご。");
                Modal.File(path, () =>
                    Assert.Equal("ユーザーデータをエクスポートしました。",
                        Modal.Message(DialogResult.OK, () => Click(dlg, "btnXmlExport_Click"))));
                Modal.File(path, () =>
                    Assert.Equal("ユーザーデータをインポートしました。",
                        Modal.Message(DialogResult.OK, () => Click(dlg, "btnXmlImport_Click"))));
                // Import appends equal entries again under new Ids rather than merging them.
                Assert.Equal(new[]
                {
                    "apple|りんご|An apple <red> & round.|赤いりんご。",
                    "apple|りんご|An apple <red> & round.|赤いりんご。",
                }, Rows(dlg));
                Assert.Equal(new[] { "00000000001", "00000000002" }, Ids(dlg));

                // Once the last Id is taken, an import adds no record without one.
                EDictRecord last = new EDictRecord { Id = "00000099999", SubId = "000", IndexEn = "last" };
                Program.se.UserDic_AddDoc(ref last);
                Modal.File(path, () => Modal.Message(DialogResult.OK, () => Click(dlg, "btnXmlImport_Click")));
                Assert.Equal(new[] { "00000000001", "00000000002", "00000099999" }, Ids(dlg));
            });
            // The round trip above shows that < and & come back intact.
            Assert.Contains("<IndexEn>apple</IndexEn>", File.ReadAllText(path));
        }

        [Fact]
        public void XmlWithUnknownElementIsRefused()
        {
            string path = Scratch("bad.xml");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserDic>"
                + "<Word><IndexEn>good</IndexEn><IndexJp>良い</IndexJp></Word>"
                + "<Word><IndexEn>x</IndexEn><Meaning>y</Meaning></Word></UserDic>");
            Session((form, dlg) =>
            {
                string message = null;
                Modal.File(path, () =>
                    message = Modal.Message(DialogResult.OK, () => Click(dlg, "btnXmlImport_Click")));
                // One unknown element refuses the whole file; the valid Word is not added either.
                Assert.Equal("ユーザー辞書XMLデータ形式が正しくありません。", message);
                Assert.Empty(Rows(dlg));
            });
        }

        [Fact]
        public void EdicUserDataImportAddsEachRecord()
        {
            WriteEdicUserData(
                new[] { "apple", "りんご", "An apple a day.", "一日一個のりんご。" },
                new[] { "pear", "なし", "", "" });
            Assert.Equal("E-DICユーザーデータをインポートしました。", EdicImport());
            Session((form, dlg) =>
            {
                Assert.Equal(new[] { "apple|りんご|An apple a day.|一日一個のりんご。", "pear|なし||" }, Rows(dlg));
                // Ids number from 1 in file order.
                Assert.Equal(new[] { "00000000001", "00000000002" }, Ids(dlg));
            });
        }

        [Fact]
        public void EdicUserDataImportWithoutFileFails()
        {
            File.Delete(EdicUserDataPath);
            Assert.Equal("E-DICユーザー辞書にインポートできません。", EdicImport());
        }

        [Fact]
        public void ImportsAfterAnEditTakeUnusedIds()
        {
            string path = Scratch("after-edit.csv");
            File.WriteAllLines(path, new[] { "英語見出し,日本語見出し,英語例文,日本語例文", "csv,シーエスブイ,," }, Encoding.Default);
            WriteEdicUserData(new[] { "edic", "イーディック", "", "" });
            Session((form, dlg) =>
            {
                Add(dlg, "first", "最初", "", "");
                Add(dlg, "second", "二番目", "", "");
                Select(dlg, "first");
                Modal.With<AddUserDictionary>(edit =>
                {
                    Behind.Get<TextBox>(edit, "txtIndexJp").Text = "一番目";
                    Click(edit, "btnOk_Click");
                }, () => Click(dlg, "btnEdit_Click"));
            });
            Menu("mmImport", path);
            EdicImport();
            Session((form, dlg) =>
            {
                // Editing record 1 takes no new Id, so the CSV import gets 3 and the E-DIC import
                // gets 4.
                Assert.Equal(new[] { "first|一番目||", "second|二番目||", "csv|シーエスブイ||", "edic|イーディック||" }, Rows(dlg));
                Assert.Equal(new[] { "00000000001", "00000000002", "00000000003", "00000000004" }, Ids(dlg));
            });
        }

        // ---- helpers ----

        /// <summary>Calls a click handler of the form or dialog.</summary>
        static void Click(object target, string handler)
        {
            // The handler is named by a string, so a renamed handler fails only at run time; the
            // sender is null.
            Behind.Call(target, handler, null, EventArgs.Empty);
        }

        /// <summary>Opens the main window, runs the steps on it and closes it.</summary>
        static void InMainForm(Action<MainForm> steps)
        {
            Ui.Run(() =>
            {
                MainForm form = Behind.OpenMainForm();
                try
                {
                    steps(form);
                }
                finally
                {
                    Behind.CloseMainForm(form);
                }
            });
        }

        /// <summary>
        /// Opens the main window and ユーザー辞書 from its menu, runs the steps inside the dialog and
        /// closes both. The dictionary stays for the next session.
        /// </summary>
        static void Session(Action<MainForm, UserDictionary> steps)
        {
            // The finally cancels the dialog even when steps throw, so the menu handler returns
            // and the window can close.
            InMainForm(form => Modal.With<UserDictionary>(dlg =>
            {
                try { steps(form, dlg); }
                finally { dlg.DialogResult = DialogResult.Cancel; }
            }, () => Click(form, "mmUserDic_Click")));
        }

        static void Add(UserDictionary dlg, string indexEn, string indexJp, string exampleEn, string exampleJp)
        {
            Modal.With<AddUserDictionary>(add =>
            {
                Behind.Get<TextBox>(add, "txtIndexEn").Text = indexEn;
                Behind.Get<TextBox>(add, "txtIndexJp").Text = indexJp;
                Behind.Get<TextBox>(add, "txtExampleEn").Text = exampleEn;
                Behind.Get<TextBox>(add, "txtExampleJp").Text = exampleJp;
                Click(add, "btnOk_Click");
            }, () => Click(dlg, "btnAdd_Click"));
        }

        /// <summary>
        /// The file sits under the application-data folder, outside Behind.DataPath, and Dispose
        /// deletes it after each test.
        /// </summary>
        static readonly string EdicUserDataPath =
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/SENTENC2-USERDATA.dat";

        /// <summary>
        /// Writes E-DIC1 user data: a little-endian count, then per record the English and Japanese
        /// headwords (128 bytes each), the English and Japanese examples (256 each) and 1545 bytes
        /// the import skips, each text NUL-padded in the system code page.
        /// </summary>
        static void WriteEdicUserData(params string[][] records)
        {
            // One record is 128+128+256+256+1545 = 2313 bytes, so n records make 4 + 2313·n bytes
            // with the count.
            int[] sizes = { 128, 128, 256, 256, 1545 };
            Directory.CreateDirectory(Path.GetDirectoryName(EdicUserDataPath));
            using (BinaryWriter w = new BinaryWriter(File.Create(EdicUserDataPath)))
            {
                // BinaryWriter writes the int as four little-endian bytes.
                w.Write(records.Length);
                foreach (string[] record in records)
                {
                    for (int i = 0; i < sizes.Length; i++)
                    {
                        byte[] field = new byte[sizes[i]];
                        // Fields past the given strings stay all NUL; CopyTo throws if the encoded
                        // text is longer than its field.
                        if (i < record.Length)
                            Encoding.Default.GetBytes(record[i]).CopyTo(field, 0);
                        w.Write(field);
                    }
                }
            }
        }

        static string Scratch(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "EDIC2.Tests");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            // A file left over from an earlier run is deleted, so the checks see only this test's
            // output.
            File.Delete(path);
            return path;
        }

        /// <summary>Opens the main window, clicks the 設定 menu item, answers its file dialog with
        /// the path and returns the message it ends with.</summary>
        static string Menu(string item, string path)
        {
            string message = null;
            // Modal.File answers the file dialog and Modal.Message the box that follows; both poll
            // during the same click.
            InMainForm(form => Modal.File(path, () => message = Modal.Message(DialogResult.OK,
                Behind.Get<ToolStripMenuItem>(form, item).PerformClick)));
            return message;
        }

        /// <summary>Runs E-DIC1ユーザー辞書インポート and returns the message it ends with.</summary>
        static string EdicImport()
        {
            string message = null;
            InMainForm(form => message = Modal.Message(DialogResult.OK, () =>
                Click(form, "mmEdicUserDataImport_Click")));
            return message;
        }

        static string[] Ids(UserDictionary dlg)
        {
            List<string> ids = new List<string>();
            // Tag holds the record's Id string.
            foreach (ListViewItem item in Behind.Get<ListView>(dlg, "lvUserDic").Items)
                ids.Add((string)item.Tag);
            return ids.ToArray();
        }

        static void Select(UserDictionary dlg, string indexEn)
        {
            foreach (ListViewItem item in Behind.Get<ListView>(dlg, "lvUserDic").Items)
                item.Selected = item.Text == indexEn;
        }

        /// <summary>The dialog's rows as "IndexEn|IndexJp|ExampleEn|ExampleJp".</summary>
        static string[] Rows(UserDictionary dlg)
        {
            List<string> rows = new List<string>();
            foreach (ListViewItem item in Behind.Get<ListView>(dlg, "lvUserDic").Items)
            {
                List<string> cells = new List<string>();
                foreach (ListViewItem.ListViewSubItem sub in item.SubItems)
                    cells.Add(sub.Text);
                rows.Add(string.Join("|", cells));
            }
            return rows.ToArray();
        }

        /// <summary>
        /// Headword search in the main window; its rows as "col1|col2". With no hits the status
        /// reads 0 件 and the old rows stay in the (collapsed) list, so none are returned.
        /// </summary>
        static string[] Search(MainForm form, string word)
        {
            MainWindow.Search(form, word);
            List<string> rows = new List<string>();
            // The status text is the only sign of zero hits, since the old rows stay in m_Table.
            if (MainWindow.Status(form) == "検索結果: 0 件")
                return rows.ToArray();
            foreach (DataRow row in Behind.Get<DataTable>(form, "m_Table").Rows)
                rows.Add(row["col1"] + "|" + row["col2"]);
            return rows.ToArray();
        }

        /// <summary>
        /// Answers modal windows opened within an action: the newest modal form of a kind, not one
        /// already open (the user-dictionary dialog is itself modal while its own boxes open).
        /// </summary>
        static class Modal
        {
            /// <summary>Runs the steps on the first new modal T; what they throw is rethrown after.</summary>
            public static void With<T>(Action<T> steps, Action action) where T : Form
            {
                With(f => f is T, f => steps((T)f), action);
            }

            /// <summary>
            /// Presses the answer on every message box and returns their messages, one a line (Mono's
            /// box keeps its message in msgbox_text).
            /// </summary>
            public static string Message(DialogResult answer, Action action)
            {
                List<string> texts = new List<string>();
                With(f => f.GetType().Name == "MessageBoxForm", f =>
                {
                    // GetField gives null if the field is renamed, and the test then fails with a
                    // NullReferenceException.
                    texts.Add((string)f.GetType().GetField("msgbox_text", Behind.All).GetValue(f));
                    // Setting DialogResult on a modal form closes it.
                    f.DialogResult = answer;
                }, action, true);
                // Null means no box appeared, which an Assert.Equal against a message reports as a
                // mismatch.
                return texts.Count == 0 ? null : string.Join("\n", texts);
            }

            /// <summary>Answers the first file dialog (Mono's own form) with the path.</summary>
            public static void File(string path, Action action)
            {
                With(f => f.GetType().Name == "DialogForm", f =>
                {
                    // The exact ComboBox type with DropDown style picks the editable file-name
                    // box.
                    foreach (Control c in f.Controls)
                        if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
                            c.Text = path;
                    // Buttons are matched by English caption; either one accepts the path.
                    foreach (Control c in f.Controls)
                        if (c is Button && (c.Text == "Open" || c.Text == "Save"))
                            ((Button)c).PerformClick();
                }, action);
            }

            static void With(Func<Form, bool> match, Action<Form> steps, Action action, bool every = false)
            {
                // Forms open before the action are never answered, so an outer modal dialog is not
                // mistaken for the new one.
                List<Form> before = new List<Form>();
                foreach (Form f in Application.OpenForms)
                    before.Add(f);
                Exception error = null;
                // A Windows Forms timer ticks on the UI thread, and the modal loop inside action
                // keeps pumping messages, so ticks run while action is blocked.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form found = null;
                    foreach (Form f in Application.OpenForms)
                        if (f.Modal && !before.Contains(f) && match(f))
                            found = f;
                    if (found == null)
                        return;
                    // Recorded so that, with every set, the same box is not answered twice.
                    before.Add(found);
                    // Stopped before steps run, since steps may open modal loops of their own
                    // during which the timer would tick again.
                    if (!every)
                        timer.Stop();
                    try { steps(found); }
                    catch (Exception x)
                    {
                        // Only the last error is kept; the form is cancelled so action can return
                        // instead of hanging.
                        error = x;
                        if (found.Visible)
                            found.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
                // If nothing ever matches, action returns and no error is raised here.
                try { action(); }
                finally { timer.Stop(); timer.Dispose(); }
                // Rethrown only after action returns, with the original kept as the inner
                // exception.
                if (error != null)
                    throw new Exception(error.Message, error);
            }
        }
    }
}
