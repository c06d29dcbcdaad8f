using System;
using System.Windows.Forms;

namespace EDIC2
{
    /// <summary>
    /// ユーザー辞書（U_000）の項目を追加・編集するダイアログ。編集のときは
    /// Program.p_config.UserDicRowKey の Id の項目を読み込み、同じ Id のまま保存する。
    /// Internal because its constructor takes the internal RWMode.
    /// </summary>
    class AddUserDictionary : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblIndexEn;
        private System.Windows.Forms.Label lblIndexJp;
        private System.Windows.Forms.Label lblExampleEn;
        private System.Windows.Forms.Label lblExampleJp;
        private System.Windows.Forms.TextBox txtIndexEn;
        private System.Windows.Forms.TextBox txtIndexJp;
        private System.Windows.Forms.TextBox txtExampleEn;
        private System.Windows.Forms.TextBox txtExampleJp;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;

        private RWMode m_Mode;

        public AddUserDictionary(RWMode mode)
        {
            InitializeComponent();
            this.m_Mode = mode;
            this.Text = mode == RWMode.Edit ? "ユーザー辞書の編集" : "ユーザー辞書の追加";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblIndexEn = new System.Windows.Forms.Label();
            this.lblIndexJp = new System.Windows.Forms.Label();
            this.lblExampleEn = new System.Windows.Forms.Label();
            this.lblExampleJp = new System.Windows.Forms.Label();
            this.txtIndexEn = new System.Windows.Forms.TextBox();
            this.txtIndexJp = new System.Windows.Forms.TextBox();
            this.txtExampleEn = new System.Windows.Forms.TextBox();
            this.txtExampleJp = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblIndexEn
            // 
            this.lblIndexEn.AutoSize = true;
            this.lblIndexEn.Location = new System.Drawing.Point(12, 15);
            this.lblIndexEn.Name = "lblIndexEn";
            this.lblIndexEn.Size = new System.Drawing.Size(65, 12);
            this.lblIndexEn.TabIndex = 6;
            this.lblIndexEn.Text = "英語見出し";
            // 
            // txtIndexEn
            // 
            this.txtIndexEn.Location = new System.Drawing.Point(100, 12);
            this.txtIndexEn.Name = "txtIndexEn";
            this.txtIndexEn.Size = new System.Drawing.Size(348, 19);
            this.txtIndexEn.TabIndex = 0;
            // 
            // lblIndexJp
            // 
            this.lblIndexJp.AutoSize = true;
            this.lblIndexJp.Location = new System.Drawing.Point(12, 40);
            this.lblIndexJp.Name = "lblIndexJp";
            this.lblIndexJp.Size = new System.Drawing.Size(77, 12);
            this.lblIndexJp.TabIndex = 7;
            this.lblIndexJp.Text = "日本語見出し";
            // 
            // txtIndexJp
            // 
            this.txtIndexJp.Location = new System.Drawing.Point(100, 37);
            this.txtIndexJp.Name = "txtIndexJp";
            this.txtIndexJp.Size = new System.Drawing.Size(348, 19);
            this.txtIndexJp.TabIndex = 1;
            // 
            // lblExampleEn
            // 
            this.lblExampleEn.AutoSize = true;
            this.lblExampleEn.Location = new System.Drawing.Point(12, 65);
            this.lblExampleEn.Name = "lblExampleEn";
            this.lblExampleEn.Size = new System.Drawing.Size(53, 12);
            this.lblExampleEn.TabIndex = 8;
            this.lblExampleEn.Text = "英語例文";
            // 
            // txtExampleEn
            // 
            this.txtExampleEn.Location = new System.Drawing.Point(100, 62);
            this.txtExampleEn.Multiline = true;
            this.txtExampleEn.Name = "txtExampleEn";
            this.txtExampleEn.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtExampleEn.Size = new System.Drawing.Size(348, 60);
            this.txtExampleEn.TabIndex = 2;
            // 
            // lblExampleJp
            // 
            this.lblExampleJp.AutoSize = true;
            this.lblExampleJp.Location = new System.Drawing.Point(12, 131);
            this.lblExampleJp.Name = "lblExampleJp";
            this.lblExampleJp.Size = new System.Drawing.Size(65, 12);
            this.lblExampleJp.TabIndex = 9;
            this.lblExampleJp.Text = "日本語例文";
            // 
            // txtExampleJp
            // 
            this.txtExampleJp.Location = new System.Drawing.Point(100, 128);
            this.txtExampleJp.Multiline = true;
            this.txtExampleJp.Name = "txtExampleJp";
            this.txtExampleJp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtExampleJp.Size = new System.Drawing.Size(348, 60);
            this.txtExampleJp.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(292, 200);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(373, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // AddUserDictionary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 235);
            this.Controls.Add(this.lblIndexEn);
            this.Controls.Add(this.txtIndexEn);
            this.Controls.Add(this.lblIndexJp);
            this.Controls.Add(this.txtIndexJp);
            this.Controls.Add(this.lblExampleEn);
            this.Controls.Add(this.txtExampleEn);
            this.Controls.Add(this.lblExampleJp);
            this.Controls.Add(this.txtExampleJp);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddUserDictionary";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ユーザー辞書の追加";
            this.Load += new System.EventHandler(this.AddUserDictionary_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 編集のときは対象の項目を読み込む。見つからなければ知らせて閉じる。
        /// </summary>
        private void AddUserDictionary_Load(object sender, EventArgs e)
        {
            if (this.m_Mode != RWMode.Edit)
            {
                return;
            }

            // User entries all carry SubId "000" (CsvFunc, XmlFunc, AppendEdicUserData and
            // btnOk_Click set it), and Query picks table U_000 from the Id's first three digits.
            EDictRecord record = Program.se.Query(Program.p_config.UserDicRowKey, "000");
            if (record == null)
            {
                MessageBox.Show("選択した項目がユーザー辞書に見つかりません。", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }

            this.txtIndexEn.Text = record.IndexEn;
            this.txtIndexJp.Text = record.IndexJp;
            this.txtExampleEn.Text = record.ExampleEn;
            this.txtExampleJp.Text = record.ExampleJp;
        }

        /// <summary>
        /// 入力を保存する。見出しが英語・日本語とも空なら保存しない。追加は新しい Id で
        /// UserDic_AddDoc、編集は同じ Id で UserDic_UpdateDoc。
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            bool ret = false;

            // The stored Index and Example are "En | Jp" and every reader trims each half, so
            // surrounding blanks would not survive anyway.
            string indexEn = this.txtIndexEn.Text.Trim();
            string indexJp = this.txtIndexJp.Text.Trim();

            if (indexEn.Equals(string.Empty) && indexJp.Equals(string.Empty))
            {
                MessageBox.Show("英語見出しか日本語見出しを入力してください。", "ユーザー辞書",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.txtIndexEn.Focus();
                return;
            }

            // Built as CsvFunc.ReadCSV and XmlFunc.ReadXml build an entry: Comment takes the
            // English example, SubId is "000", the word forms and Speech stay empty.
            EDictRecord record = new EDictRecord();
            record.IndexEn = indexEn;
            record.IndexJp = indexJp;
            record.ExampleEn = this.txtExampleEn.Text.Trim();
            record.ExampleJp = this.txtExampleJp.Text.Trim();
            record.Comment = record.ExampleEn;
            record.SubId = "000";

            if (this.m_Mode == RWMode.Edit)
            {
                record.Id = Program.p_config.UserDicRowKey;
                ret = Program.se.UserDic_UpdateDoc(record.Id, ref record);
            }
            else
            {
                // The highest Id so far, as CsvFunc.GetUserDicKey takes it.
                EDictRecord last = Program.se.GetLastDoc("U_000");
                string lastId = last == null ? "0" : last.Id;

                record.Id = GenerationUserItemID(lastId);
                if (record.Id.Equals("full"))
                {
                    MessageBox.Show("ユーザー辞書がいっぱいです。これ以上登録できません。", "ユーザー辞書",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ret = Program.se.UserDic_AddDoc(ref record);
            }

            if (!ret)
            {
                MessageBox.Show("ユーザー辞書登録に失敗しました。", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// ユーザー辞書の次の Id を作る。XmlFunc.GenerationUserItemID と同じ規則で、11桁の0埋め。
        /// lastId が 0 以下なら "00000000001"、次が 99999 を超えるなら "full"。
        /// Example: "5" gives "00000000006"; "99999" gives "full".
        /// The rule is repeated here because XmlFunc's method is a private instance method on
        /// a ref int.
        /// </summary>
        public static string GenerationUserItemID(string lastId)
        {
            int id = Convert.ToInt32(lastId);

            if (id <= 0)
            {
                return "00000000001";
            }

            id += 1;
            if (id < 100000)
            {
                return id.ToString("00000000000");
            }
            return "full";
        }
    }
}
