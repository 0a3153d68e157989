using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talterio
{
    /// <summary>
    /// 暗号書庫を作成する時にパスワードを聞くダイアログ。確認のため2回入力させる。
    /// </summary>
    class PasswordForCreateForm : Form
    {
        public PasswordForCreateForm()
        {
            InitializeComponent();
            this.Icon = Talterio.Properties.Resources.appicon;
        }

        public string getPass()
        {
            return textBoxPass.Text;
        }

        /// <summary>
        /// btnOk has no DialogResult, so a mismatch keeps the dialog open. Only equal entries
        /// return OK, and an empty pair counts as equal.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (textBoxPass.Text != textBoxConfirm.Text)
            {
                MsgBox.warning(this, "パスワードが一致しません。もう一度入力してください。");
                // Only the confirmation box is cleared. The first entry stays.
                textBoxConfirm.Text = "";
                textBoxConfirm.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelPass = new Label();
            this.textBoxPass = new TextBox();
            this.labelConfirm = new Label();
            this.textBoxConfirm = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelPass
            // 
            this.labelPass.AutoSize = true;
            this.labelPass.Location = new Point(12, 12);
            this.labelPass.Name = "labelPass";
            this.labelPass.Text = "暗号書庫のパスワードを入力してください。";
            // 
            // textBoxPass
            // 
            this.textBoxPass.Location = new Point(12, 32);
            this.textBoxPass.Name = "textBoxPass";
            this.textBoxPass.Size = new Size(270, 19);
            this.textBoxPass.TabIndex = 0;
            this.textBoxPass.UseSystemPasswordChar = true;
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new Point(12, 60);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Text = "確認のため、もう一度入力してください。";
            // 
            // textBoxConfirm
            // 
            this.textBoxConfirm.Location = new Point(12, 80);
            this.textBoxConfirm.Name = "textBoxConfirm";
            this.textBoxConfirm.Size = new Size(270, 19);
            this.textBoxConfirm.TabIndex = 1;
            this.textBoxConfirm.UseSystemPasswordChar = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(126, 110);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(207, 110);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "キャンセル(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PasswordForCreateForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(294, 145);
            this.Controls.Add(this.labelPass);
            this.Controls.Add(this.textBoxPass);
            this.Controls.Add(this.labelConfirm);
            this.Controls.Add(this.textBoxConfirm);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordForCreateForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "パスワードの設定";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label labelPass;
        private TextBox textBoxPass;
        private Label labelConfirm;
        private TextBox textBoxConfirm;
        private Button btnOk;
        private Button btnCancel;
    }
}
