/*
 * Dialog for choosing which dictionaries are searched and in what order, kept in the shared
 * Program.p_config. The constructor fills a checked list from Setting_OrderDics, or from
 * InfoTables when that string doesn't fit. OK writes the list order and ticks back into the
 * config, and the Up/Down buttons swap neighbouring rows. A radio pair picks all-dictionary or
 * selected-dictionary search, and three flags stop the radio handler and the item-check handler
 * from setting each other off while one drives the other. Any close is refused while no dictionary
 * is ticked.
 */
using System ;
using System . Windows . Forms ;

namespace EDIC2
{
    public class DictionarySettingForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.RadioButton rdoPartSearch;
        private System.Windows.Forms.RadioButton rdoTotalSearch;
        private System.Windows.Forms.CheckedListBox clstDicList;
        private System.Windows.Forms.Button btnInitOrderDic;
        private System.Windows.Forms.Button btnTotalCancel;
        private System.Windows.Forms.Button btnTotalSelection;

        /// <summary>
        /// True from construction until Load. While set, ItemCheck events are ignored and radio
        /// changes are not treated as clicks, so filling the list in the constructor doesn't switch
        /// search modes.
        /// </summary>
        private bool m_LoadItemCheck = true;
        /// <summary>
        /// Set while code ticks or unticks every row for a radio change, so the ItemCheck events
        /// this raises don't flip the mode to selected-dictionary search.
        /// </summary>
        private bool m_ClickRadio = false;
        /// <summary>
        /// Set by clstDicList_ItemCheck just before it selects rdoPartSearch. It tells the radio
        /// handler to keep the current ticks instead of clearing them all, and the handler resets
        /// it.
        /// </summary>
        private bool m_AutoRadioCheck = false;

        public DictionarySettingForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which leaves rdoTotalSearch checked by default and
            // wires the radio handler that the next step triggers.
            InitCheckedListBox();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnUp and btnDown share btnUpDn_Click. rdoPartSearch has no handler of its own;
        /// rdoTotalSearch_CheckedChanged fires whenever either radio changes, because the two share
        /// a container. The total select and cancel buttons start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DictionarySettingForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.rdoPartSearch = new System.Windows.Forms.RadioButton();
            this.rdoTotalSearch = new System.Windows.Forms.RadioButton();
            this.clstDicList = new System.Windows.Forms.CheckedListBox();
            this.btnInitOrderDic = new System.Windows.Forms.Button();
            this.btnTotalCancel = new System.Windows.Forms.Button();
            this.btnTotalSelection = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(276 , 492);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75 , 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(276 , 113);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(75 , 37);
            this.btnDown.TabIndex = 11;
            this.btnDown.Text = "下へ";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnUpDn_Click);
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(276 , 66);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(75 , 34);
            this.btnUp.TabIndex = 10;
            this.btnUp.Text = "上へ";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUpDn_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(195 , 492);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75 , 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // rdoPartSearch
            // 
            this.rdoPartSearch.AutoSize = true;
            this.rdoPartSearch.Location = new System.Drawing.Point(12 , 34);
            this.rdoPartSearch.Name = "rdoPartSearch";
            this.rdoPartSearch.Size = new System.Drawing.Size(131 , 16);
            this.rdoPartSearch.TabIndex = 9;
            this.rdoPartSearch.TabStop = true;
            this.rdoPartSearch.Text = "検索する辞書を選択";
            this.rdoPartSearch.UseVisualStyleBackColor = true;
            // 
            // rdoTotalSearch
            // 
            this.rdoTotalSearch.AutoSize = true;
            this.rdoTotalSearch.Checked = true;
            this.rdoTotalSearch.Location = new System.Drawing.Point(12 , 12);
            this.rdoTotalSearch.Name = "rdoTotalSearch";
            this.rdoTotalSearch.Size = new System.Drawing.Size(131 , 16);
            this.rdoTotalSearch.TabIndex = 7;
            this.rdoTotalSearch.TabStop = true;
            this.rdoTotalSearch.Text = "すべての辞書を選択";
            this.rdoTotalSearch.UseVisualStyleBackColor = true;
            this.rdoTotalSearch.CheckedChanged += new System.EventHandler(this.rdoTotalSearch_CheckedChanged);
            // 
            // clstDicList
            // 
            this.clstDicList.Location = new System.Drawing.Point(12 , 66);
            this.clstDicList.Name = "clstDicList";
            this.clstDicList.Size = new System.Drawing.Size(246 , 420);
            this.clstDicList.TabIndex = 5;
            this.clstDicList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clstDicList_ItemCheck);
            // 
            // btnInitOrderDic
            // 
            this.btnInitOrderDic.Location = new System.Drawing.Point(12 , 492);
            this.btnInitOrderDic.Name = "btnInitOrderDic";
            this.btnInitOrderDic.Size = new System.Drawing.Size(120 , 23);
            this.btnInitOrderDic.TabIndex = 12;
            this.btnInitOrderDic.Text = "初期の設定に戻す";
            this.btnInitOrderDic.UseVisualStyleBackColor = true;
            this.btnInitOrderDic.Click += new System.EventHandler(this.btnInitOrderDic_Click);
            // 
            // btnTotalCancel
            // 
            this.btnTotalCancel.Location = new System.Drawing.Point(264 , 5);
            this.btnTotalCancel.Name = "btnTotalCancel";
            this.btnTotalCancel.Size = new System.Drawing.Size(64 , 23);
            this.btnTotalCancel.TabIndex = 13;
            this.btnTotalCancel.Text = "全体解除";
            this.btnTotalCancel.UseVisualStyleBackColor = true;
            this.btnTotalCancel.Visible = false;
            this.btnTotalCancel.Click += new System.EventHandler(this.btnTotalCancel_Click);
            // 
            // btnTotalSelection
            // 
            this.btnTotalSelection.Location = new System.Drawing.Point(195 , 5);
            this.btnTotalSelection.Name = "btnTotalSelection";
            this.btnTotalSelection.Size = new System.Drawing.Size(63 , 23);
            this.btnTotalSelection.TabIndex = 14;
            this.btnTotalSelection.Text = "全体選択";
            this.btnTotalSelection.UseVisualStyleBackColor = true;
            this.btnTotalSelection.Visible = false;
            this.btnTotalSelection.Click += new System.EventHandler(this.btnTotalSelection_Click);
            // 
            // DictionarySettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F , 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(363 , 527);
            this.Controls.Add(this.btnTotalSelection);
            this.Controls.Add(this.btnTotalCancel);
            this.Controls.Add(this.btnInitOrderDic);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.rdoPartSearch);
            this.Controls.Add(this.rdoTotalSearch);
            this.Controls.Add(this.clstDicList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DictionarySettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "表示辞書設定";
            this.Load += new System.EventHandler(this.DictionarySettingForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DictionarySettingForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 辞書の最初の表示設定を行う。
        /// </summary>
        private void InitCheckedListBox()
        {
            // This comes before any row is added. Selecting rdoPartSearch fires
            // rdoTotalSearch_CheckedChanged, whose SelectionCheckBox(false) then runs over an
            // empty list and clears nothing.
            if (!Program.p_config.IsDicTotalSearch)
            {
                this.rdoPartSearch.Checked = true;
            }

            // Saved format is table$True|table$False, one entry per table in search order. It is
            // used only when the entry count matches InfoTables; e.g. "A$True|B$False" with two
            // tables gives two rows, A ticked and B not.
            string[] tmpstr = Program.p_config.Setting_OrderDics.Split('|');
            string[] teStr;
            if (tmpstr.Length == Program.p_config.InfoTables.Length)
            {
                for (int i = 0; i < tmpstr.Length; i++)
                {
                    teStr = tmpstr[i].Split('$');
                    // Malformed entries, and table names not found in InfoTables, are skipped, so
                    // the list can end up shorter than InfoTables.
                    if (teStr.Length == 2)
                    {
                        foreach (TableInfo nfo in Program.p_config.InfoTables)
                        {
                            if (teStr[0] == nfo.tableName)
                            {
                                // Rows show the dictionary name, not the table name;
                                // ChangeOrderDictionary maps them back through
                                // HtEdic2DicNameTable.
                                this.clstDicList.Items.Add(nfo.dicName, Convert.ToBoolean(teStr[1]));
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Fallback: InfoTables order, with each table's own enable flag as its tick.
                foreach (TableInfo nfo in Program.p_config.InfoTables)
                {
                    this.clstDicList.Items.Add(nfo.dicName, nfo.enable);
                }
            }
        }

        private void btnOk_Click(object sender , EventArgs e)
        {
            ChangeOrderDictionary();
            // Close runs the FormClosing check, so when nothing is ticked the dialog stays open
            // and nothing has been saved.
            this.Close();
        }

        /// <summary>
        /// 表示辞書を設定をする。
        /// </summary>
        private void ChangeOrderDictionary()
        {
            string tableName = string.Empty;
            bool chk = false;
            // 設定ファイルへ書き込む
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string strTable = string.Empty;
            if (this.rdoTotalSearch.Checked)
            {
                // In all-dictionary mode every entry is saved as True. m_ClickRadio keeps these
                // ticks from switching the mode to selected-dictionary search.
                m_ClickRadio = true;
                SelectionCheckBox(true);
                m_ClickRadio = false;
            }
            // With nothing ticked the closing check refuses to close, and nothing is saved.
            if (!IsAnyChecked()) return;
            // Saving starts here; SearchingOrder is rebuilt from the list order.
            Program.p_config.IsDicTotalSearch = this.rdoTotalSearch.Checked;
            Program.p_config.SearchingOrder.Clear();
            //単一辞書の時対象辞書
            for (int i = 0; i < this.clstDicList.Items.Count; i++)
            {
                tableName = this.clstDicList.Items[i].ToString();
                // Maps the displayed dictionary name back to the table name that is saved and
                // searched.
                strTable = Program.p_config.HtEdic2DicNameTable[tableName].ToString();
                chk = this.clstDicList.GetItemChecked(i);
                // The first entry gets no leading separator, giving the same '|'-joined string
                // that InitCheckedListBox reads.
                if (i == 0)
                {
                    sb.Append(strTable + "$" + chk.ToString());
                }
                else
                {
                    sb.Append("|" + strTable + "$" + chk.ToString());
                }
                Program.p_config.SearchingOrder.Add(strTable);
                // Selected mode: each matching table's enable follows its tick, and table U_015
                // also carries its tick into UseU015.
                if (!Program.p_config.IsDicTotalSearch)
                {
                    for (int j = 0; j < Program.p_config.InfoTables.Length; j++)
                    {
                        if (Program.p_config.InfoTables[j].tableName == strTable)
                        {
                            if (Program.p_config.InfoTables[j].tableName.Equals("U_015"))
                            {
                                Program.p_config.UseU015 = chk;
                            }
                            Program.p_config.InfoTables[j].enable = chk;
                            break;
                        }
                    }
                }
                else
                {
                    // All mode: enable is set by list position, so after the loop the first
                    // Items.Count tables are enabled and UseU015 is true.
                    Program.p_config.InfoTables[i].enable = true;
                    Program.p_config.UseU015 = true;
                }
            }
            Program.p_config.Setting_OrderDics = sb.ToString();
        }

        private void btnInitOrderDic_Click(object sender , EventArgs e)
        {
            // 順序を初期値に戻す
            if (MessageBox.Show("初期の設定に戻しますか？" , "質問" , MessageBoxButtons.OKCancel , MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Rebuilds the list from IniTables with every row ticked and switches to
                // all-dictionary mode. Nothing is written to the config until OK.
                this.clstDicList.Items.Clear();
                foreach (string str in Program.p_config.IniTables)
                {
                    this.clstDicList.Items.Add(str , true);
                }
                this.rdoTotalSearch.Checked = true;
            }
        }

        private void btnCancel_Click(object sender , EventArgs e)
        {
            // Leaves the config untouched, but FormClosing still blocks the close while no row is
            // ticked.
            this.Close();
        }

        private void rdoTotalSearch_CheckedChanged(object sender , EventArgs e)
        {
            // After Load every radio change counts as a click, so the ticks SelectionCheckBox sets
            // below are ignored by clstDicList_ItemCheck.
            if (!m_LoadItemCheck)
            {
                m_ClickRadio = true;
            }
            if (this.rdoTotalSearch.Checked)
            {
                SelectionCheckBox(true);
            }
            else if (m_AutoRadioCheck)
            {
                // The mode change came from an item tick, so the ticks are kept and only the flag
                // is cleared.
                m_AutoRadioCheck = false;
            }
            else
            {
                // User picked selected-dictionary mode directly, so it starts with no rows ticked.
                SelectionCheckBox(false);
            }
            if (m_ClickRadio)
            {
                m_ClickRadio = false;
            }
        }

        /// <summary>
        /// 順序を上下に変更する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpDn_Click(object sender , EventArgs e)
        {
            try
            {
                int idx = this.clstDicList.SelectedIndex;
                // With nothing selected, SelectedItem is null and this throws; the catch asks the
                // user to select a dictionary and logs the error.
                string name = this.clstDicList.SelectedItem.ToString();
                bool chk = this.clstDicList.GetItemChecked(idx);

                int updn = 0;
                string tmp = string.Empty;
                bool tmpchk = false;
                int max = this.clstDicList.Items.Count - 1;

                // Dispatch is by control Name, so renaming either button stops it from moving
                // anything.
                switch (((Button)sender).Name)
                {
                    case "btnUp":
                        if (idx > 0)
                        {
                            updn = idx - 1;
                            // The selection moves with the item, so repeated clicks keep moving
                            // the same dictionary. Example: row 2 of four moves to 1, and the two
                            // rows swap text and tick state.
                            this.clstDicList.SelectedIndex = updn;
                            tmp = this.clstDicList.SelectedItem.ToString();
                            tmpchk = this.clstDicList.GetItemChecked(updn);
                            this.clstDicList.Items[updn] = name;
                            this.clstDicList.SetItemChecked(updn , chk);
                            this.clstDicList.Items[idx] = tmp;
                            this.clstDicList.SetItemChecked(idx , tmpchk);
                        }
                        break;
                    case "btnDown":
                        // max is the last index; the bottom row here, like the top row for Up,
                        // stays where it is.
                        if (idx < max)
                        {
                            updn = idx + 1;
                            this.clstDicList.SelectedIndex = updn;
                            tmp = this.clstDicList.SelectedItem.ToString();
                            tmpchk = this.clstDicList.GetItemChecked(updn);
                            this.clstDicList.Items[updn] = name;
                            this.clstDicList.SetItemChecked(updn , chk);
                            this.clstDicList.Items[idx] = tmp;
                            this.clstDicList.SetItemChecked(idx , tmpchk);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("順番を変える辞書を選択してください。" , "メッセージ" , MessageBoxButtons.OK , MessageBoxIcon.Exclamation);
                LogPrint.LogWriteLine(eBlk.BLK_MAIN , eLevel.D_NORMAL , " : {0} {1}" , ex.Message , ex.StackTrace);
            }
        }

        /// <summary>
        /// 全体選択する。
        /// </summary>
        /// <param name="sender">起動オブジェクト</param>
        /// <param name="e">イベント</param>
        private void btnTotalSelection_Click(object sender , EventArgs e)
        {
            SelectionCheckBox(true);
        }

        /// <summary>
        /// 全体解除する。
        /// </summary>
        /// <param name="sender">起動オブジェクト</param>
        /// <param name="e">イベント</param>
        private void btnTotalCancel_Click(object sender , EventArgs e)
        {
            SelectionCheckBox(false);
        }

        /// <summary>
        /// チェックボックスを選択・解除 を表示する。
        /// </summary>
        /// <param name="chk">選択時はtrue、解除はfalse。引数</param>
        private void SelectionCheckBox(bool chk)
        {
            // Ticks set here reach clstDicList_ItemCheck like user ticks, which is why the radio
            // paths set m_ClickRadio around this call.
            for (int i = 0; i < this.clstDicList.Items.Count; i++)
            {
                this.clstDicList.SetItemChecked(i , chk);
            }
        }

        private void DictionarySettingForm_FormClosing(object sender , FormClosingEventArgs e)
        {
            // Covers every close, including Cancel and the title-bar button.
            if (!IsAnyChecked())
            {
                MessageBox.Show("検索する辞書を選択してください。" , "警告" , MessageBoxButtons.OK , MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
        }

        private bool IsAnyChecked()
        {
            bool resultCheck = false;
            // Stops at the first ticked row; an empty list gives false.
            for (int i = 0; i < this.clstDicList.Items.Count; i++)
            {
                resultCheck = this.clstDicList.GetItemChecked(i);
                if (resultCheck)
                {
                    break;
                }
            }
            return resultCheck;
        }

        private void clstDicList_ItemCheck(object sender , ItemCheckEventArgs e)
        {
            // Ignored before Load and while a radio change is setting every row.
            if (m_LoadItemCheck)
            {
                return;
            }
            if (m_ClickRadio)
            {
                return;
            }
            // A tick or untick in all-dictionary mode moves to selected-dictionary mode, and
            // m_AutoRadioCheck keeps the current ticks.
            if (!this.rdoPartSearch.Checked)
            {
                m_AutoRadioCheck = true;
                this.rdoPartSearch.Checked = true;
            }
        }

        private void DictionarySettingForm_Load(object sender , EventArgs e)
        {
            // From here, ItemCheck and radio changes are treated as user actions.
            m_LoadItemCheck = false;
        }
    }
}
