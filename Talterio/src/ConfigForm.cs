/*
 * A settings dialog whose controls are data-bound in the designer to the default application
 * settings, so each edit is written into those settings as soon as it changes. Load fills in the
 * unbound half of each radio pair and ties the zero-fill option to the delete option. OK copies
 * the algorithm text and saves the settings object given to the constructor. Every close, OK or
 * cancel, then reloads that object from storage, which drops edits that were never saved.
 */
using System;
using System.Windows.Forms;

namespace Talterio {
    public partial class ConfigForm : Form {
        private Properties.Settings settings;

        #region コンストラクタ
        // コンストラクタ
        internal ConfigForm(Properties.Settings settings) {
            InitializeComponent();

            this.settings = settings;
        }
        #endregion

        #region ロード完了イベント
        // ロード完了イベント
        private void ConfigForm_Load(object sender, EventArgs e) {
            this.Icon = Properties.Resources.appicon;

            this.settings.Save();   // ConfigFormSelectedTab のみバインドを反映させるための苦肉の策

            // ラジオボタンの逆を保持する
            this.radioButtonKeyDerivePass.Checked = !this.radioButtonKeyGenRandom.Checked;
            this.radioButtonAskCreateFile.Checked = !this.radioButtonCreateSameDir.Checked;
            this.radioButtonAskExpandDir.Checked = !this.radioButtonExpandSameDir.Checked;
            this.radioButtonUseSavedWrapKeyOnly.Checked = !this.radioButtonAskWrapKeyConfig.Checked;

            // チェックボックスを連動させる
            this.checkZeroClearBeforeDelete.Enabled = this.checkDeleteAfterArchived.Checked;
        }
        #endregion

        #region OKボタン押下イベント
        // OKボタン押下イベント
        private void BtnOK_Click(object sender, EventArgs e) {
            try {
                // 設定のセーブ（これをしないと次回起動時の diff check で No checksum for application settings と言う例外が出る https://support.microsoft.com/en-us/help/815245/you-receive-a-"no-checksum-for-application-settings"-message-after-y ）
                // Mono raises no TextChanged for a DropDownList, so the Text binding never writes the choice back.
                this.settings.ProtectionKeyAlgStr = this.comboKeyAlg.Text;
                // Saving before setting DialogResult means a failed save goes to the catch and
                // leaves the dialog open with its edits intact.
                this.settings.Save();

                this.DialogResult = DialogResult.OK;
                // Close runs ConfigForm_FormClosing, whose Reload reads back the values just
                // saved, so the accepted settings are kept.
                this.Close();
            } catch (Exception ex) {
                Talterio.MsgBox.reportException(this, ex);
            }
        }
        #endregion

        #region 設定画面を閉じる時のイベント
        // 設定画面を閉じる時のイベント
        private void ConfigForm_FormClosing(object sender, FormClosingEventArgs e) {
            // とりあえずキャンセル時には変更前の設定を読み込む
            this.settings.Reload();
        }
        #endregion

        #region 削除フラグ変更イベント
        // 削除フラグ変更イベント
        private void checkDeleteAfterArchived_CheckedChanged(object sender, EventArgs e) {
            // Disabling the zero-fill box does not clear its Checked value, so its stored setting
            // survives while deletion is off.
            this.checkZeroClearBeforeDelete.Enabled = this.checkDeleteAfterArchived.Checked;
        }
        #endregion
    }
}
