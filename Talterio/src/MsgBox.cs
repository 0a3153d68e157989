/*
 * A modal message dialog built only by the static factories: each one creates an instance, sets
 * the message, title, icon and sound, adds buttons with addBtn in display order, and shows the
 * dialog through doModal and invokeDlg. The value returned is the Result of the button that was
 * clicked, or Cancel when the form is closed any other way. On Load the label and form height are
 * fitted to the icon, the buttons are centred and the sound plays. When an exception is attached,
 * a details button writes its message and stack trace to a text file the user picks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using ObnoDex;

namespace Talterio
{
    public class MsgBox : Form
    {
        /// <summary>
        /// Each added button paired with its Result; list order sets the left-to-right layout and
        /// the tab order.
        /// </summary>
        private List<Pair<Button, Result>> btns;
        /// <summary>
        /// Stays Cancel unless a button handled by btn_Click is pressed, so closing from the title
        /// bar reports Cancel.
        /// </summary>
        private Result dialogRslt = Result.Cancel;
        private SystemSound snd;
        private Exception exception;
 
        /// <summary>
        /// Reachable only through the static factories. ex may be null, and then addBtn leaves out
        /// any SaveDetails button.
        /// </summary>
        private MsgBox(SystemSound snd, Exception ex)
        {
            InitializeComponent();
            this.Icon = Talterio.Properties.Resources.appicon;
            this.snd = snd;
            this.btns = new List<Pair<Button, Result>>();
            this.exception = ex;
        }

        /// <summary>
        /// With the 64-pixel icon at top 3 and a 12-pixel label, the label moves to 3 + (64 - 12) /
        /// 2 = 29 so it is centred beside the icon. A taller label instead grows the form by the
        /// difference, and the bottom-anchored buttons move down with it.
        /// </summary>
        private void MsgDlg_Load(object sender, EventArgs e)
        {
            if (labelMsg.Height < pictureBoxMark.Height)
            {
                // ラベルが画像より小さい
                // ラベルを位置を移動
                labelMsg.Top = pictureBoxMark.Top +
                                (pictureBoxMark.Height - labelMsg.Height) / 2;
            }
            else
            {
                // ラベルが画像より大きい
                // フォームの高さを増やす
                Height += (labelMsg.Height - pictureBoxMark.Height);
            }

            // ボタンを配置
            arrangeBtns();

            // 効果音
            snd.Play();
        }

        /// <summary>
        /// Adds up each button's width plus twice the hidden template's left margin, then starts at
        /// half the leftover width. Assuming a margin of 3, a 238-pixel form with two 85-pixel
        /// buttons gives a total of 182, so the buttons sit at 28 and 119. Top is copied from the
        /// template button.
        /// </summary>
        private void arrangeBtns()
        {
            // ボタン群の全幅
            int all = 0;
            foreach (Pair<Button, Result> p in btns)
            {
                all += p.first.Width + (btnSmpl.Margin.Left * 2);
            }

            int left = (Width - all) / 2;
            foreach (Pair<Button, Result> p in btns)
            {
                Button b = p.first;
                b.Left = left;
                b.Top = btnSmpl.Top;

                left += b.Width + (btnSmpl.Margin.Left * 2);
            }
        }

        /// <summary>
        /// A SaveDetails request is dropped when no exception is attached; this is why warning,
        /// which passes null, shows only OK.
        /// </summary>
        private void addBtn(Result type)
        {
            if(type == Result.SaveDetails && exception == null)
            {
                return;
            }

            // ボタンを追加
            Button b = new Button();
            btns.Add(UtilFuncs.makePair(b, type));

            // ボタン初期化
            b.Parent = this;
            b.UseVisualStyleBackColor = true;
            b.AutoSize = true;
            // Computed after the Add, so the first button gets tab index 4, after the label's 2.
            b.TabIndex = 3 + btns.Count;
            b.Anchor = btnSmpl.Anchor;
            
            b.Text = getBtnText(type);
            if (type == Result.SaveDetails)
            {
                // The details button does not close the dialog, so the user can save and then
                // still choose another button.
                b.Click += new EventHandler(btn_SaveDetails);
            }
            else
            {
                b.Click += new EventHandler(btn_Click);
            }

            // DefalutButton や CancelButton の設定
            switch(type)
            {
                // Enter presses this button. When several buttons qualify, the last one added
                // wins, and the same holds for CancelButton below.
                case Result.Ok:
                case Result.Yes:
                    this.AcceptButton = b;
                    break;
                // Esc presses this button, so it goes through btn_Click and reports its own Result
                // rather than the Cancel default.
                case Result.Cancel:
                case Result.No:
                case Result.Abort:
                    this.CancelButton = b;
                    break;
                default:
                    break;
            }
        }

        private string getBtnText(Result type)
        {
            switch (type)
            {
                case Result.Ok: return "OK(&O)";
                case Result.Yes: return "はい(&Y)";
                case Result.No: return "いいえ(&N)";
                case Result.Cancel: return "キャンセル(&C)";
                case Result.Skip: return "スキップ(&S)";
                case Result.Overwrite: return "置換(&R)";
                case Result.OverwriteAll: return "全置換(&A)";
                case Result.Retry: return "再試行(&R)";
                case Result.Abort: return "中止(&X)";
                case Result.SaveDetails: return "詳細を保存(&D)";
                default: return "ボタン";
            }
        }

        /// <summary>
        /// Finds the sender's Result by reference among the added buttons; Close then ends the
        /// ShowDialog call in invokeDlg.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            foreach (Pair<Button, Result> p in btns)
            {
                if (sender.Equals(p.first))
                {
                    dialogRslt = p.second;
                }
            }
            Close();
        }

        /// <summary>
        /// Writes to the file chosen in the save dialog; a write failure is reported through a
        /// nested MsgBox owned by this dialog.
        /// </summary>
        private void btn_SaveDetails(object sender, EventArgs e)
        {
            if(exception == null)
            {
                return;
            }

            if(saveErrorInfoDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(saveErrorInfoDialog.FileName))
                {
                    sw.WriteLine("エラーメッセージ:");
                    sw.WriteLine(exception.Message);
                    sw.WriteLine();
                    sw.WriteLine("スタックとレース:");
                    sw.WriteLine(exception.StackTrace);
                }
            }
            catch (Exception ex)
            {
                MsgBox.reportException(this, ex);
            }

        }

        public static void info(Form parent, string msg)
        {
            System.Diagnostics.Trace.WriteLine("情報メッセージ(" + msg +
                                    ")を表示します。", typeof(MsgBox).Name);
            // Plain notice with a beep and a single OK button.
            MsgBox dlg = new MsgBox(SystemSounds.Beep, null);
            dlg.labelMsg.Text = msg;
            dlg.Text = "お知らせ";
            dlg.pictureBoxMark.Image = Talterio.Properties.Resources.info;
            dlg.addBtn(Result.Ok);
            dlg.doModal(parent);
            return;
        }

        public static void warning(Form parent, string msg)
        {
            System.Diagnostics.Trace.WriteLine("警告メッセージ(" + msg +
                                    ")を表示します。", typeof(MsgBox).Name);
            // No exception is passed, so the SaveDetails request below is dropped and only OK
            // appears.
            MsgBox dlg = new MsgBox(SystemSounds.Exclamation, null);
            dlg.labelMsg.Text = msg;
            dlg.Text = "残念なお知らせ";
            dlg.pictureBoxMark.Image = Talterio.Properties.Resources.exclamation;
            dlg.addBtn(Result.Ok);
            dlg.addBtn(Result.SaveDetails);
            dlg.doModal(parent);
            return;
        }

        public static void error(Form parent, string msg, Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("エラーメッセージ(" + msg +
                                    ")を表示します。", typeof(MsgBox).Name);
            // The exception is attached here, which makes the details button appear.
            MsgBox dlg = new MsgBox(SystemSounds.Exclamation, ex);
            dlg.labelMsg.Text = msg;
            dlg.Text = "悲しいお知らせ";
            dlg.pictureBoxMark.Image = Talterio.Properties.Resources.exclamation;
            dlg.addBtn(Result.Ok);
            dlg.addBtn(Result.SaveDetails);
            dlg.doModal(parent);
            return;
        }

        /// <summary>
        /// Writes the exception's type, message and stack trace to Trace, then shows
        /// Exception_ObnoDexBase and its subclasses as a warning without details, and any other
        /// exception as an error that can be saved. parent may be null, as Program.Main passes.
        /// </summary>
        public static void reportException(Form parent,
                                            Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("例外(" + ex.GetType().Name +
                                    ")が発生しました。", typeof(MsgBox).Name);

            System.Diagnostics.Trace.WriteLine("例外メッセージ:" + ex.Message,
                                                        typeof(MsgBox).Name);

            System.Diagnostics.Trace.WriteLine("スタックトレース:" + ex.StackTrace,
                                                        typeof(MsgBox).Name);

            if (ex is Exception_ObnoDexBase)
            {
                // 注意喚起する程の例外ではない
                // 詳細を保存するようなものはない
                MsgBox.warning(parent, ex.Message);
            }
            else
            {
                // 事細かに報告すべき例外
                // アノマリなのか、バグなのか判断つかない
                MsgBox.error(parent, ex.Message, ex);
            }
            return;
        }

        public enum Result { Ok=0, Cancel=1, Yes=2, No=3, Skip=4, Retry=5,
                             Overwrite=6, OverwriteAll=7,
                             Abort=8, SaveDetails=9 };

        /// <summary>
        /// No is the cancel button, so Esc answers No, while closing from the title bar answers
        /// Cancel.
        /// </summary>
        public static Result askYesNo(Form parent, string msg)
        {
            MsgBox dlg = new MsgBox(SystemSounds.Question, null);
            dlg.labelMsg.Text = msg;
            dlg.Text = "お問い合わせ";
            dlg.pictureBoxMark.Image = Talterio.Properties.Resources.question;
            dlg.addBtn(Result.Yes);
            dlg.addBtn(Result.No);
            return dlg.doModal(parent);
        }

        /// <summary>
        /// Abort is the cancel button here; no accept button is set because none of the three is Ok
        /// or Yes.
        /// </summary>
        public static Result askRetry(Form parent, string file, string msg)
        {
            MsgBox dlg = new MsgBox(SystemSounds.Question, null);
            dlg.labelMsg.Text = msg;
            dlg.Text = "お問い合わせ";
            dlg.pictureBoxMark.Image = Talterio.Properties.Resources.question;
            dlg.addBtn(Result.Retry);
            dlg.addBtn(Result.Skip);
            dlg.addBtn(Result.Abort);
            return dlg.doModal(parent);
        }

        /// <summary>
        /// Returns Overwrite, OverwriteAll, Skip or Abort, or Cancel if the dialog is closed from
        /// the title bar; Esc gives Abort.
        /// </summary>
        public static Result askOverwrite(Form parent, string file)
        {
            MsgBox dlg = new MsgBox(SystemSounds.Question, null);
            dlg.labelMsg.Text = file + "\r\n" +
                "は既に存在します。置き換えますか？\r\n" +
                "置き換えるなら「置換」を選択してください。\r\n" +
                "他のファイルも置き換えるなら「全部置換」を選択してください。\r\n" +
                "処理を中断するには「キャンセル」を選択してください。";
            dlg.Text = "お問い合わせ";
            dlg.pictureBoxMark.Image = Talterio.Properties.Resources.overwrite;
            dlg.addBtn(Result.Overwrite);
            dlg.addBtn(Result.OverwriteAll);
            dlg.addBtn(Result.Skip);
            dlg.addBtn(Result.Abort);
            return dlg.doModal(parent);
        }

        private Result doModal(Form parent)
        {
            return invokeDlg(this, parent);
        }

        /// <summary>
        /// A null owner shows the dialog unowned. An owner that belongs to another thread gets the
        /// dialog marshalled onto its UI thread through Invoke, and the caller blocks until it
        /// closes. The DialogResult is not used; the answer is read from dialogRslt, which stays
        /// readable after the form is disposed.
        /// </summary>
        private static Result invokeDlg(MsgBox msgBox, Form owner)
        {
            Result result = Result.Cancel;

            MethodInvoker showDlg = delegate()
            {
                DialogResult rslt = DialogResult.Cancel;
                if (owner == null)
                {
                    rslt = msgBox.ShowDialog();
                }
                else if (owner.InvokeRequired)
                {
                    owner.Invoke((MethodInvoker)delegate
                    {
                        rslt = msgBox.ShowDialog(owner);
                    });
                }
                else
                {
                    rslt = msgBox.ShowDialog(owner);
                }
            };
            showDlg();
            // The save dialog is not held in components, so it needs its own Dispose.
            msgBox.saveErrorInfoDialog.Dispose();
            msgBox.Dispose();

            return msgBox.dialogRslt;
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so here only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxMark = new System.Windows.Forms.PictureBox();
            this.btnSmpl = new System.Windows.Forms.Button();
            this.labelMsg = new System.Windows.Forms.Label();
            this.saveErrorInfoDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMark)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxMark
            // 
            this.pictureBoxMark.Image = global::Talterio.Properties.Resources.question;
            this.pictureBoxMark.Location = new System.Drawing.Point(3, 3);
            this.pictureBoxMark.Name = "pictureBoxMark";
            this.pictureBoxMark.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxMark.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxMark.TabIndex = 0;
            this.pictureBoxMark.TabStop = false;
            // 
            // btnSmpl
            // 
            this.btnSmpl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSmpl.Enabled = false;
            this.btnSmpl.Location = new System.Drawing.Point(135, 77);
            this.btnSmpl.Name = "btnSmpl";
            this.btnSmpl.Size = new System.Drawing.Size(85, 23);
            this.btnSmpl.TabIndex = 100;
            this.btnSmpl.Text = "キャンセル(&C)";
            this.btnSmpl.UseVisualStyleBackColor = true;
            this.btnSmpl.Visible = false;
            // 
            // labelMsg
            // 
            this.labelMsg.AutoEllipsis = true;
            this.labelMsg.AutoSize = true;
            this.labelMsg.Location = new System.Drawing.Point(73, 3);
            this.labelMsg.Name = "labelMsg";
            this.labelMsg.Size = new System.Drawing.Size(50, 12);
            this.labelMsg.TabIndex = 2;
            this.labelMsg.Text = "メッセージ";
            this.labelMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // saveErrorInfoDialog
            // 
            this.saveErrorInfoDialog.DefaultExt = "txt";
            this.saveErrorInfoDialog.Filter = "テキストファイル|*.txt|すべてのファイル|*.*";
            this.saveErrorInfoDialog.Title = "エラー情報の保存";
            // 
            // MsgDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(232, 114);
            this.Controls.Add(this.labelMsg);
            this.Controls.Add(this.btnSmpl);
            this.Controls.Add(this.pictureBoxMark);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(238, 139);
            this.Name = "MsgBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MsgBox";
            this.Load += new System.EventHandler(this.MsgDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMark)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PictureBox pictureBoxMark;
        /// <summary>
        /// A hidden, disabled template button; the real buttons take their Top, Anchor and spacing
        /// from it.
        /// </summary>
        private Button btnSmpl;
        private Label labelMsg;
        private SaveFileDialog saveErrorInfoDialog;

        #endregion
    }
}
