// Test helpers: all window work runs on one STA thread, and the main window is opened the way
// Program.Main builds it, running the code that MainForm_Load runs after the product-key check.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EDIC2.Tests
{
    static class Ui
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Runs the action on the window thread and rethrows what it throws.</summary>
        public static void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.WaitOne();
            }
            if (error != null)
                throw new Exception(error.Message, error);
        }

        /// <summary>Pumps window messages until the condition holds (or ten seconds pass).</summary>
        public static void PumpUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
        }

        /// <summary>Closes the first modal window that opens within the action, pressing the given answer.</summary>
        public static string Answer(DialogResult answer, Action action)
        {
            string text = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Modal)
                    {
                        text = Describe(f);
                        f.DialogResult = answer;
                        timer.Stop();
                        return;
                    }
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return text;
        }

        static string Describe(Control c)
        {
            string s = c.Text;
            foreach (Control child in c.Controls)
                s += "\n" + Describe(child);
            return s;
        }
    }

    static class Behind
    {
        public const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static readonly string DataPath =
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/E-DIC2";

        /// <summary>Starts from no saved settings and an empty user dictionary.</summary>
        public static void ClearSavedData()
        {
            File.Delete(DataPath + "/Config.xml");
            if (Directory.Exists(DataPath + "/U_000"))
                Directory.Delete(DataPath + "/U_000", true);
        }

        /// <summary>
        /// Builds MainForm as Program.Main does and shows it with what MainForm_Load does once the
        /// product key is valid; the check itself is left out, never passed. Call on the window thread.
        /// </summary>
        public static MainForm OpenMainForm()
        {
            MainForm form = new MainForm();
            Program.mf = form;
            form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "MainForm_Load");
            // MainForm_Shown starts the text hook, which Mono cannot load: its message is answered.
            Ui.Answer(DialogResult.OK, form.Show);
            Get<SplitContainer>(form, "splitContainer1").Panel2Collapsed = true;
            Call(form, "LoadSettings");
            Call(form, "InitMainForm");
            Application.DoEvents();
            return form;
        }

        /// <summary>Closes the window and the search engine, as the end of Program.Main does.</summary>
        public static void CloseMainForm(MainForm form)
        {
            form.Close();
            form.Dispose();
            Program.se.Exit();
        }

        /// <summary>Opens the main window from no saved data, runs the test on it and closes it, on the window thread.</summary>
        public static void OnMainForm(Action<MainForm> test)
        {
            Ui.Run(() =>
            {
                ClearSavedData();
                MainForm form = OpenMainForm();
                try
                {
                    test(form);
                }
                finally
                {
                    CloseMainForm(form);
                }
            });
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Field(target, name).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = null;
            foreach (MethodInfo m in type.GetMethods(All))
                if (m.Name == name && m.GetParameters().Length == args.Length)
                    method = m;
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        static FieldInfo Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(target.GetType().Name, name);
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
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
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
            System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer { Interval = 200 };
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
