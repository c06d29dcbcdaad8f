using System;
using System.Windows.Forms;

namespace EDIC2
{
    /// <summary>
    /// 検索の使い方。検索の種類、並び順、MainForm_KeyDown のショートカットとボタンのツールチップを
    /// 読み取り専用で表示する。
    /// </summary>
    public class Help : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtHelp;
        private System.Windows.Forms.Button btnClose;

        /// <summary>
        /// The keys match MainForm_KeyDown (Ctrl+W, E, Z, Y, S, D, F) and the button tooltips set
        /// in MainForm_Load (Enter, Esc); keep them in step when either changes.
        /// </summary>
        private const string HelpText =
            "■ 検索のしかた\r\n" +
            "検索語を入力して［検索］ボタンを押すか Enter キーを押します。\r\n" +
            "検索語の欄は3つあり、複数の欄に入力すると、すべての語を含むものが表示されます。\r\n" +
            "一覧の行をクリックすると、その内容が下に表示されます。\r\n" +
            "\r\n" +
            "■ 検索の種類（ツールバーで切り替えます）\r\n" +
            "・見出し検索（Ctrl+W）\r\n" +
            "　英語・日本語の見出し語と変化形から検索します。\r\n" +
            "・例文検索（Ctrl+E）\r\n" +
            "　英語・日本語の例文から検索します。\r\n" +
            "\r\n" +
            "■ 検索結果の並び順（ツールバーのメニューで選びます）\r\n" +
            "・英語先頭一致検索\r\n" +
            "　検索語で始まる語を含むものを、辞書ごとに収録順で表示します。\r\n" +
            "・英語完全一致優先検索\r\n" +
            "　検索語と完全に一致するものを先に表示し、\r\n" +
            "　続いて検索語で始まる語を含むものを表示します。\r\n" +
            "・英語完全一致検索\r\n" +
            "　検索語と完全に一致するものだけを表示します。\r\n" +
            "\r\n" +
            "■ キー操作（ボタンにマウスを重ねると、そのキーがツールチップで表示されます）\r\n" +
            "・Enter　　：検索\r\n" +
            "・Esc　　　：検索を中止します。検索中でなければ検索語を消去します。\r\n" +
            "・Ctrl+W　 ：見出し検索に切り替え\r\n" +
            "・Ctrl+E　 ：例文検索に切り替え\r\n" +
            "・Ctrl+Z　 ：前の検索に戻る\r\n" +
            "・Ctrl+Y　 ：次の検索に進む\r\n" +
            "・Ctrl+S　 ：辞書の前の項目を表示\r\n" +
            "・Ctrl+D　 ：辞書の次の項目を表示\r\n" +
            "・Ctrl+F　 ：表示中の項目の前後を一覧表示（索引）\r\n" +
            "Ctrl+Z、Ctrl+Y、Ctrl+S、Ctrl+D、Ctrl+F は、対応するボタンが使えるときだけ働きます。\r\n";

        public Help()
        {
            InitializeComponent();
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
            this.txtHelp = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtHelp
            // 
            this.txtHelp.BackColor = System.Drawing.SystemColors.Window;
            this.txtHelp.Location = new System.Drawing.Point(12, 12);
            this.txtHelp.Multiline = true;
            this.txtHelp.Name = "txtHelp";
            this.txtHelp.ReadOnly = true;
            this.txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtHelp.Size = new System.Drawing.Size(496, 380);
            this.txtHelp.TabIndex = 1;
            this.txtHelp.TabStop = false;
            this.txtHelp.Text = HelpText;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(433, 402);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // Help
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(520, 437);
            this.Controls.Add(this.txtHelp);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Help";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ヘルプ";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
