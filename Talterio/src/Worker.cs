using System.ComponentModel;
using ObnoDex;

namespace Talterio
{
    /// <summary>
    /// ProgressFormの下で動くバックグラウンド処理。runWorkに処理の中身を書く。
    /// </summary>
    abstract class Worker : BackgroundWorker
    {
        public ProgressForm parentForm;     // 進捗を表示し、ダイアログの親になるフォーム

        /// <summary>
        /// Both flags must be set, or ReportProgress and CancelAsync throw
        /// InvalidOperationException.
        /// </summary>
        public Worker(ProgressForm form)
        {
            this.parentForm = form;
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }

        protected abstract void runWork(DoWorkEventArgs e);

        /// <summary>
        /// Does not call base, so DoWork handlers never run and runWork is the only work done.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            runWork(e);
        }

        public bool isCancelled
        {
            get { return CancellationPending; }
        }

        public void cancelAsync()
        {
            CancelAsync();
        }

        /// <summary>
        /// Statuses not listed report nothing.
        /// </summary>
        public void reportProgress(ProgressStatus status)
        {
            switch (status)
            {
                case ProgressStatus.Initialize: ReportProgress(0, "初期化中..."); break;
                case ProgressStatus.KeyGenerate: ReportProgress(0, "鍵を生成中..."); break;
                case ProgressStatus.KeyRestore: ReportProgress(0, "鍵を復元中..."); break;
                case ProgressStatus.PackageInit: ReportProgress(0, "暗号書庫を準備中..."); break;
                case ProgressStatus.Terminate: ReportProgress(100, "終了処理中..."); break;
            }
        }

        /// <summary>
        /// total must not be zero. Integer division truncates, so 3 of 8 gives 37.
        /// </summary>
        public void reportProgress(string filename, int current, int total)
        {
            ReportProgress(current * 100 / total, filename);
        }
    }
}
