using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Talterio
{
    /// <summary>
    /// 処理の進捗を表示し、キャンセルを受け付けるモーダルウィンドウ。
    /// 表示されるとworkerを開始し、終わると閉じる。
    /// </summary>
    class ProgressForm : Form
    {
        /// <summary>
        /// Set by the derived constructors, and it must be set before Shown fires.
        /// </summary>
        protected Worker worker;

        /// <param name="noparent">バッチモードのように親ウィンドウが無い場合はtrue</param>
        public ProgressForm(Form owner, bool noparent)
        {
            InitializeComponent();
            this.Icon = Talterio.Properties.Resources.appicon;
            if (noparent)
            {
                // 親ウィンドウが表示されていないので、タスクバーに出して画面の中央に置く
                this.ShowInTaskbar = true;
                this.StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// ワーカースレッドからでもこのフォームを親にしてダイアログを表示する
        /// </summary>
        public DialogResult showDlg(Form dlg)
        {
            if (InvokeRequired)
            {
                // Invoke runs ShowDialog on the UI thread. It blocks the calling worker until the
                // dialog closes, then returns its result.
                return (DialogResult)Invoke((Func<DialogResult>)delegate { return dlg.ShowDialog(this); });
            }
            return dlg.ShowDialog(this);
        }

        private void ProgressForm_Shown(object sender, EventArgs e)
        {
            // Handlers are attached before RunWorkerAsync so no event is missed. Work starts only
            // once the window is visible.
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage must be 0 to 100 for the default bar range. UserState must be a
            // string or null.
            progressBar.Value = e.ProgressPercentage;
            labelStatus.Text = (string)e.UserState;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // e.Error holds whatever the work threw. The form closes in either case.
                MsgBox.reportException(this, e.Error);
            }
            // IsBusy is already false when RunWorkerCompleted is raised, so FormClosing lets this
            // close go through.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            labelStatus.Text = "キャンセル中...";
            worker.cancelAsync();
        }

        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 処理中は閉じずにキャンセルし、処理が終わってから閉じる
            if (worker.IsBusy)
            {
                // A close during work becomes a cancel request. The real close comes from the
                // completed handler.
                btnCancel_Click(sender, e);
                e.Cancel = true;
            }
        }

        private void InitializeComponent()
        {
            this.labelStatus = new Label();
            this.progressBar = new ProgressBar();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.AutoEllipsis = true;
            this.labelStatus.Location = new Point(12, 9);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(330, 24);
            this.labelStatus.Text = "準備中...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(12, 36);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(330, 20);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(136, 66);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 23);
            this.btnCancel.Text = "キャンセル(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(354, 98);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Shown += new EventHandler(this.ProgressForm_Shown);
            this.FormClosing += new FormClosingEventHandler(this.ProgressForm_FormClosing);
            this.ResumeLayout(false);
        }

        private Label labelStatus;
        private ProgressBar progressBar;
        private Button btnCancel;
    }

    /// <summary>
    /// 暗号書庫を展開する進捗ウィンドウ
    /// </summary>
    class ExpandProgressForm : ProgressForm
    {
        public ExpandProgressForm(Form owner, bool noparent, string srcFile, string destDir, Talterio.Properties.Settings settings)
            : base(owner, noparent)
        {
            this.Text = "展開中 - " + Path.GetFileName(srcFile);
            this.worker = new Expander(this, srcFile, destDir, settings);
        }
    }

    /// <summary>
    /// 暗号書庫を作成する進捗ウィンドウ
    /// </summary>
    class ArchiveProgressForm : ProgressForm
    {
        public ArchiveProgressForm(Form owner, bool noparent, string[] files, string destFile, Talterio.Properties.Settings settings)
            : base(owner, noparent)
        {
            this.Text = "作成中 - " + Path.GetFileName(destFile);
            this.worker = new Archiver(this, files, destFile, settings);
        }
    }
}
