using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talterio
{
    /// <summary>
    /// 暗号書庫を展開する時にパスワードを聞くダイアログ
    /// </summary>
    class PasswordForExpandForm : Form
    {
        public PasswordForExpandForm()
        {
            InitializeComponent();
            this.Icon = Talterio.Properties.Resources.appicon;
        }

        public string getPass()
        {
            return textBoxPass.Text;
        }

        /// <summary>
        /// There is no confirmation here. OK closes the dialog directly with DialogResult.OK, even
        /// for an empty password.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelPass = new Label();
            this.textBoxPass = new TextBox();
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
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(126, 62);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(207, 62);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "キャンセル(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // PasswordForExpandForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(294, 97);
            this.Controls.Add(this.labelPass);
            this.Controls.Add(this.textBoxPass);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordForExpandForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "パスワードの入力";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label labelPass;
        private TextBox textBoxPass;
        private Button btnOk;
        private Button btnCancel;
    }
}
