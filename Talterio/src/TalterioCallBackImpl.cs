/*
 * Connects the archive library's callback calls to this program's Worker and MsgBox. Progress and
 * cancellation go straight to the worker, and retry and overwrite questions become modal prompts
 * owned by worker.parentForm. The password comes from the value given at creation when archiving,
 * or from a prompt dialog when expanding. The base class remembers an OverwriteAll answer, so
 * later overwrite questions are answered without asking.
 */
using System.Windows.Forms;
using ObnoDex;

namespace Talterio
{
    class TalterioCallBackImplBase
    {
        public Worker worker;
        /// <summary>
        /// The last overwrite answer; once it is OverwriteAll, askOverWrite stops asking for the
        /// rest of this object's life.
        /// </summary>
        private MsgBox.Result overwriteResult;

        /// <summary>
        /// Passing overwriteAll true seeds the OverwriteAll answer, so no overwrite prompt is ever
        /// shown.
        /// </summary>
        public TalterioCallBackImplBase(Worker worker, bool overwriteAll)
        {
            this.worker = worker;
            this.overwriteResult = (overwriteAll
                                        ? MsgBox.Result.OverwriteAll
                                        : MsgBox.Result.Overwrite);
        }

        public bool isCancelled()
        {
            return worker.isCancelled;
        }

        public void reportProgress(ProgressStatus status)
        {
            worker.reportProgress(status);
        }

        public void reportProgress(string filename, int current, int total)
        {
            worker.reportProgress(filename, current, total);
        }

        /// <summary>
        /// Retry and Skip map directly. Any other answer, including Abort, Esc or closing the
        /// dialog, cancels the worker and returns Cancell.
        /// </summary>
        public AskRetryResult askRetry(string file, string msg)
        {
            // Worker*Classは、ロックをかけないとエラーが多発する
            lock (this)
            {
                MsgBox.Result rslt = MsgBox.askRetry(worker.parentForm,
                                                    file, msg);
                switch (rslt)
                {
                    case MsgBox.Result.Retry: return AskRetryResult.Retry;
                    case MsgBox.Result.Skip: return AskRetryResult.Skip;
                    case MsgBox.Result.Cancel:
                    default:
                        worker.cancelAsync();
                        return AskRetryResult.Cancell;
                }
            }
        }

        /// <summary>
        /// Skip maps to Skip, while Abort or Cancel return Cancell without cancelling the worker,
        /// unlike askRetry. For example, answering OverwriteAll on the first existing file makes
        /// every later call return Overwrite at once, whereas a plain Overwrite is stored and the
        /// next file asks again.
        /// </summary>
        public AskOverwriteResult askOverWrite(string file)
        {
            // Worker*Classは、ロックをかけないとエラーが多発する
            lock (this)
            {
                if (overwriteResult == MsgBox.Result.OverwriteAll)
                {
                    return AskOverwriteResult.Overwrite;
                }

                overwriteResult = MsgBox.askOverwrite(worker.parentForm, file);
                switch (overwriteResult)
                {
                    case MsgBox.Result.OverwriteAll:
                    case MsgBox.Result.Overwrite:
                        return AskOverwriteResult.Overwrite;
                    case MsgBox.Result.Skip:
                        return AskOverwriteResult.Skip;
                    case MsgBox.Result.Cancel:
                    default:
                        return AskOverwriteResult.Cancell;
                }
            }
        }
    }

    class TalterioCreateCallBack : TalterioCallBackImplBase, CallBackInterface
    {
        private string pass;

        /// <summary>
        /// The password given here is returned unchanged, and overwriteAll is false, so every
        /// existing file is asked about.
        /// </summary>
        public TalterioCreateCallBack(Worker worker, string pass)
            : base(worker, /*overwriteAll=*/false)
        {
            this.pass = pass;
        }

        public string getPassword()
        {
            return this.pass;
        }
    }

    class TalterioExpandCallBack : TalterioCallBackImplBase, CallBackInterface
    {
        public TalterioExpandCallBack(Worker worker, bool overwriteAll)
            : base(worker, overwriteAll)
        {
        }

        /// <summary>
        /// Asks through PasswordForExpandForm shown via parentForm.showDlg. Any result other than
        /// OK throws Exception_Cancelled, and the dialog is disposed after the password is read.
        /// </summary>
        public string getPassword()
        {
            using (PasswordForExpandForm dlg = new PasswordForExpandForm())
            {
                DialogResult rslt = worker.parentForm.showDlg(dlg);
                if (rslt != DialogResult.OK)
                {
                    throw new Exception_Cancelled();
                }
                return dlg.getPass();
            }
        }
    }
}
