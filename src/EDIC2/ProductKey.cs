using System;
using System.Windows.Forms;

namespace EDIC2
{
    /// <summary>
    /// プロダクトキー入力ダイアログ。MainForm_Load が保存済みのキーが無効なときに開き、閉じた後に
    /// Program.p_config.ProductKey_valid を見て続行するか終了するかを決める。
    /// </summary>
    public class ProductKey : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.TextBox txtProductKey;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;

        public ProductKey()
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
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtProductKey = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(336, 30);
            this.lblMessage.TabIndex = 3;
            this.lblMessage.Text = "プロダクトキーを入力してください。";
            // 
            // txtProductKey
            // 
            this.txtProductKey.Location = new System.Drawing.Point(12, 45);
            this.txtProductKey.Name = "txtProductKey";
            this.txtProductKey.Size = new System.Drawing.Size(336, 19);
            this.txtProductKey.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(192, 78);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 78);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ProductKey
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 113);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtProductKey);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProductKey";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "プロダクトキー";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 正しいキーだけを保存して閉じる。正しくないキーはメッセージを出してダイアログに残る。
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            string key = this.txtProductKey.Text.Trim();

            if (Edic2Function.ValidateProductKey(key))
            {
                Edic2Function.WriteRegistry(key);
                Program.p_config.ProductKey_valid = true;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show("プロダクトキーが正しくありません。", "プロダクトキー",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.txtProductKey.Focus();
                this.txtProductKey.SelectAll();
            }
        }
    }
}
