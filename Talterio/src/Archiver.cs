using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using ObnoDex;

namespace Talterio
{
    /// <summary>
    /// Background work that packs the given files and folders into destFile, then optionally
    /// deletes the originals. Expander's counterpart.
    /// </summary>
    class Archiver : Worker
    {
        public Archiver(ProgressForm form, string[] files, string destFile, Talterio.Properties.Settings settings)
            : base(form)
        {
            this.settings = settings;
            this.files = files;
            this.destFile = destFile;
        }

        protected override void runWork(DoWorkEventArgs e)
        {
            Trace.WriteLine("暗号書庫の作成を開始します。", GetType().Name);
            DateTime t1 = DateTime.Now;
            FileScanner scanner = new FileScanner(this);
            // The scanned file and directory lists feed both create and the later deletion.
            scanner.scan(files);

            // パスワードから鍵を作るなら、ここで一度だけ聞く
            string pass = null;
            if (settings.UsePasswordDerive)
            {
                using (PasswordForCreateForm dlg = new PasswordForCreateForm())
                {
                    if (parentForm.showDlg(dlg) != DialogResult.OK)
                    {
                        // Cancelling either dialog aborts before create is called, so nothing is
                        // written.
                        throw new Exception_Cancelled();
                    }
                    pass = dlg.getPass();
                }
            }

            // 保存してある保管鍵の一覧のコピー。毎回問い合わせるなら、この書庫の分だけ選ばせる
            WrapKeyList wrapKeys = new WrapKeyList();
            wrapKeys.add(settings.WrapKeyList);
            if (settings.AskWrapKeyAtCreate)
            {
                using (WrapKeyConfigForm dlg = new WrapKeyConfigForm(wrapKeys, settings))
                {
                    if (parentForm.showDlg(dlg) != DialogResult.OK)
                    {
                        throw new Exception_Cancelled();
                    }
                }
            }

            // pass is null when password derivation is off.
            TalterioCreateCallBack callback = new TalterioCreateCallBack(this, pass);
            PackageCreater creater = new PackageCreater(callback, getKeyAlg(settings.ProtectionKeyAlgStr), wrapKeys, settings.CompressionOn);
            creater.create(destFile, scanner.files.ToArray(), scanner.dirs.ToArray());

            // Deletion runs only after create has returned. If create throws, the originals are
            // kept.
            if (settings.DeleteAfterArchived)
            {
                if (settings.ZeroClearBeforeDeleteFile)
                {
                    // A zero-filled 4096-byte buffer is used to overwrite the files before they
                    // are deleted.
                    scanner.fillFiles(new byte[4096]);
                }
                if (!scanner.deleteDirAndFiles())
                {
                    // A partial delete failure is only a warning. The archive has already been
                    // created.
                    MsgBox.warning(parentForm, "元のファイルの一部を削除できませんでした。");
                }
            }
            TimeSpan dt = DateTime.Now.Subtract(t1);
            Trace.WriteLine(string.Format("作成時間は{0}[ms]でした。", dt.ToString()), GetType().Name);
        }

        /// <summary>
        /// ConfigFormの暗号アルゴリズム一覧の文字列からアルゴリズムを選ぶ
        /// </summary>
        private static ProtectionKeyAlgorithm getKeyAlg(string name)
        {
            // Strings must match the ConfigForm list exactly. Any other string, including the
            // default setting value, gives AesManaged.
            switch (name)
            {
                case "AES(Cryptographic Service Provider実装)": return ProtectionKeyAlgorithm.AesCsp;
                case "3DES(Cryptographic Service Provider実装)": return ProtectionKeyAlgorithm.TripleDesCsp;
                default: return ProtectionKeyAlgorithm.AesManaged;
            }
        }

        private Talterio.Properties.Settings settings;
        private string[] files;         // 格納するファイルやディレクトリ
        private string destFile;        // 作成する暗号書庫
    }
}
