using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;

using Talterio.Properties;

namespace Talterio
{
    public class VersionForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label labelVersion;
        private Button btnOk;

        public VersionForm()
        {
            InitializeComponent();
        }

        private void Version_Load(object sender, EventArgs e)
        {
            Trace.WriteLine(this.GetType() + "を表示します。", this.GetType().Name);
            this.Icon = Resources.appicon;
            string copyRight = "";
            Assembly asm = Assembly.GetEntryAssembly();
            object[] attributes = asm.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (attributes != null && attributes.Length > 0) {
                copyRight = ((AssemblyCopyrightAttribute)(attributes[0])).Copyright;
            }
            labelVersion.Text = "バージョン" + Application.ProductVersion + "\n" + copyRight;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Traces the close to pair with the trace written on load.
        /// </summary>
        private void VersionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Trace.WriteLine(this.GetType() + "を閉じました。", this.GetType().Name);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelVersion = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // labelVersion
            // 
            this.labelVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelVersion.BackColor = Color.Transparent;
            this.labelVersion.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelVersion.ForeColor = Color.LightYellow;
            this.labelVersion.Image = Resources.logo;
            this.labelVersion.Location = new Point(-3, -3);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(300, 200);
            this.labelVersion.TabIndex = 1;
            this.labelVersion.Text = "Version: \r\ncopyRight";
            this.labelVersion.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.Cancel;
            this.btnOk.ImageAlign = ContentAlignment.BottomRight;
            this.btnOk.Location = new Point(110, 200);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "閉じる(&C)";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // VersionForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(294, 231);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.labelVersion);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "VersionForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Version";
            this.Load += new EventHandler(this.Version_Load);
            this.FormClosed += new FormClosedEventHandler(this.VersionForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
