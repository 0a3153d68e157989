/*
 * Main window of the tool. Paths dropped on the label, or picked through the File menu, go to
 * doArchiveOrExpand or straight to a progress form, which either packs them into one archive or
 * expands each archive. Output paths come from makePackFileName and makeDestPath. These either use
 * the source location or ask with a dialog, and they throw Exception_Cancelled when the user
 * declines. Every handler shares one Settings object whose SettingsKey picks the active
 * configuration set, and loadConfigSets rebuilds the set-switch menu and reloads settings to match
 * it. Expander runs one expansion for a progress form and can open the result folder afterward.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;

using ObnoDex;
using Talterio.Properties;

namespace Talterio
{
    /// <summary>
    /// My main form object
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Holds designer-created components; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button BtnClose;
        private MenuStrip mainMenu;
        private ToolStripMenuItem FileToolStripMenuItem;
        private ToolStripMenuItem ExitXToolStripMenuItem;
        private ToolStripMenuItem OptionToolStripMenuItem;
        private ToolStripMenuItem HelpToolStripMenuItem;
        private ToolStripMenuItem VersionVToolStripMenuItem;
        private ToolStripMenuItem ManualHToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItemConfig;
        private ToolStripMenuItem ArchiveToolStripMenuItem;
        private ToolStripMenuItem ExpandToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private FolderBrowserDialog archiveFolderSelectDlg;
        private OpenFileDialog expandFileSelectDlg;
        private Label labelDragAndDrop;
        private ToolStripMenuItem toolStripMenuItemWrapKeyConfig;
        private SaveFileDialog createFileDlg;
        private FolderBrowserDialog expandFolderSelectDlg;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItemAddDelConfigSet;
        private ToolStripMenuItem toolStripMenuItemSelectConfigSet;
        private ToolStripMenuItem toolStripMenuItemDefaultConfig;
        private ToolStripMenuItem createConfigSetShortcutToolStripMenuItem;
        private SaveFileDialog createShortcutDlg;
        /// <summary>
        /// Shared settings instance used by every handler. Its SettingsKey names the active
        /// configuration set, and an empty key means the default set. The code calls Reload after
        /// each key change so the values follow the new key.
        /// </summary>
        private Talterio.Properties.Settings settings;

        /// <summary>
        /// Create a new instance
        /// </summary>
        public MainForm(string configSetName)
        {
            // Selects the named set only if it appears among the saved set names; an unknown name
            // leaves the default key in place. A null name list is first replaced by an empty
            // collection so that Contains can be called on it.
            InitializeComponent();
            settings = Talterio.Properties.Settings.Default;
            if(settings.ConfigSetNames == null) {
                settings.ConfigSetNames = new System.Collections.Specialized.StringCollection();
            }
            if(settings.ConfigSetNames.Contains(configSetName)) {
                settings.SettingsKey = configSetName;
                settings.Reload();
            }
        }

        /// <summary>
        /// Releases the component container only on an explicit dispose, then lets Form release the
        /// window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu tree, the dialogs and the drop label, and wires each handler. The drag
        /// events are attached to the label, and only the label has AllowDrop set, so drops are
        /// accepted only over the label.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnClose = new Button();
            this.mainMenu = new MenuStrip();
            this.FileToolStripMenuItem = new ToolStripMenuItem();
            this.ArchiveToolStripMenuItem = new ToolStripMenuItem();
            this.ExpandToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.ExitXToolStripMenuItem = new ToolStripMenuItem();
            this.OptionToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItemWrapKeyConfig = new ToolStripMenuItem();
            this.toolStripMenuItemConfig = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripMenuItemAddDelConfigSet = new ToolStripMenuItem();
            this.toolStripMenuItemSelectConfigSet = new ToolStripMenuItem();
            this.toolStripMenuItemDefaultConfig = new ToolStripMenuItem();
            this.createConfigSetShortcutToolStripMenuItem = new ToolStripMenuItem();
            this.HelpToolStripMenuItem = new ToolStripMenuItem();
            this.ManualHToolStripMenuItem = new ToolStripMenuItem();
            this.VersionVToolStripMenuItem = new ToolStripMenuItem();
            this.archiveFolderSelectDlg = new FolderBrowserDialog();
            this.expandFileSelectDlg = new OpenFileDialog();
            this.labelDragAndDrop = new Label();
            this.createFileDlg = new SaveFileDialog();
            this.expandFolderSelectDlg = new FolderBrowserDialog();
            this.createShortcutDlg = new SaveFileDialog();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnClose
            // 
            this.BtnClose.Anchor = AnchorStyles.Bottom;
            this.BtnClose.DialogResult = DialogResult.Cancel;
            this.BtnClose.Location = new Point(101, 172);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new Size(75, 23);
            this.BtnClose.TabIndex = 2;
            this.BtnClose.Text = "終了(&X)";
            this.BtnClose.UseVisualStyleBackColor = true;
            this.BtnClose.Click += new EventHandler(this.BtnClose_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new ToolStripItem[] {
                this.FileToolStripMenuItem,
                this.OptionToolStripMenuItem,
                this.HelpToolStripMenuItem});
            this.mainMenu.Location = new Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new Size(274, 26);
            this.mainMenu.TabIndex = 3;
            this.mainMenu.Text = "mainMenu";
            // 
            // FileToolStripMenuItem
            // 
            this.FileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.ArchiveToolStripMenuItem,
                this.ExpandToolStripMenuItem,
                this.toolStripSeparator1,
                this.ExitXToolStripMenuItem});
            this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
            this.FileToolStripMenuItem.Size = new Size(85, 22);
            this.FileToolStripMenuItem.Text = "ファイル(&F)";
            // 
            // ArchiveToolStripMenuItem
            // 
            this.ArchiveToolStripMenuItem.Name = "ArchiveToolStripMenuItem";
            this.ArchiveToolStripMenuItem.Size = new Size(142, 22);
            this.ArchiveToolStripMenuItem.Text = "新規作成(&C)";
            this.ArchiveToolStripMenuItem.Click += new EventHandler(this.ArchiveToolStripMenuItem_Click);
            // 
            // ExpandToolStripMenuItem
            // 
            this.ExpandToolStripMenuItem.Name = "ExpandToolStripMenuItem";
            this.ExpandToolStripMenuItem.Size = new Size(142, 22);
            this.ExpandToolStripMenuItem.Text = "展開(&E)";
            this.ExpandToolStripMenuItem.Click += new EventHandler(this.ExpandToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(139, 6);
            // 
            // ExitXToolStripMenuItem
            // 
            this.ExitXToolStripMenuItem.Name = "ExitXToolStripMenuItem";
            this.ExitXToolStripMenuItem.Size = new Size(142, 22);
            this.ExitXToolStripMenuItem.Text = "終了(&X)";
            this.ExitXToolStripMenuItem.Click += new EventHandler(this.ExitXToolStripMenuItem_Click);
            // 
            // OptionToolStripMenuItem
            // 
            this.OptionToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemWrapKeyConfig,
                this.toolStripMenuItemConfig,
                this.toolStripSeparator2,
                this.toolStripMenuItemAddDelConfigSet,
                this.toolStripMenuItemSelectConfigSet,
                this.createConfigSetShortcutToolStripMenuItem});
            this.OptionToolStripMenuItem.Name = "OptionToolStripMenuItem";
            this.OptionToolStripMenuItem.Size = new Size(99, 22);
            this.OptionToolStripMenuItem.Text = "オプション(&O)";
            // 
            // toolStripMenuItemWrapKeyConfig
            // 
            this.toolStripMenuItemWrapKeyConfig.Name = "toolStripMenuItemWrapKeyConfig";
            this.toolStripMenuItemWrapKeyConfig.Size = new Size(275, 22);
            this.toolStripMenuItemWrapKeyConfig.Text = "証明書の選択(&R)...";
            this.toolStripMenuItemWrapKeyConfig.Click += new EventHandler(this.toolStripMenuItemWrapKeyConfig_Click);
            // 
            // toolStripMenuItemConfig
            // 
            this.toolStripMenuItemConfig.Name = "toolStripMenuItemConfig";
            this.toolStripMenuItemConfig.Size = new Size(275, 22);
            this.toolStripMenuItemConfig.Text = "全般の設定(&C)...";
            this.toolStripMenuItemConfig.Click += new EventHandler(this.ConfigToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(272, 6);
            // 
            // toolStripMenuItemAddDelConfigSet
            // 
            this.toolStripMenuItemAddDelConfigSet.Name = "toolStripMenuItemAddDelConfigSet";
            this.toolStripMenuItemAddDelConfigSet.Size = new Size(275, 22);
            this.toolStripMenuItemAddDelConfigSet.Text = "設定セットの追加・削除(&E)...";
            this.toolStripMenuItemAddDelConfigSet.Click += new EventHandler(this.toolStripMenuItemAddConfig_Click);
            // 
            // toolStripMenuItemSelectConfigSet
            // 
            this.toolStripMenuItemSelectConfigSet.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDefaultConfig});
            this.toolStripMenuItemSelectConfigSet.Name = "toolStripMenuItemSelectConfigSet";
            this.toolStripMenuItemSelectConfigSet.Size = new Size(275, 22);
            this.toolStripMenuItemSelectConfigSet.Text = "設定セットの切り替え(&S)";
            // 
            // toolStripMenuItemDefaultConfig
            // 
            this.toolStripMenuItemDefaultConfig.Name = "toolStripMenuItemDefaultConfig";
            this.toolStripMenuItemDefaultConfig.Size = new Size(136, 22);
            this.toolStripMenuItemDefaultConfig.Text = "デフォルト";
            this.toolStripMenuItemDefaultConfig.Click += new EventHandler(this.toolStripMenuItemDefaultConfig_Click);
            // 
            // createConfigSetShortcutToolStripMenuItem
            // 
            this.createConfigSetShortcutToolStripMenuItem.Name = "createConfigSetShortcutToolStripMenuItem";
            this.createConfigSetShortcutToolStripMenuItem.Size = new Size(275, 22);
            this.createConfigSetShortcutToolStripMenuItem.Text = "設定セットのショートカット作成(&Q)";
            this.createConfigSetShortcutToolStripMenuItem.Click += new EventHandler(this.createConfigSetShortcutToolStripMenuItem_Click);
            // 
            // HelpToolStripMenuItem
            // 
            this.HelpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.ManualHToolStripMenuItem,
                this.VersionVToolStripMenuItem});
            this.HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            this.HelpToolStripMenuItem.Size = new Size(75, 22);
            this.HelpToolStripMenuItem.Text = "ヘルプ(&H)";
            // 
            // ManualHToolStripMenuItem
            // 
            this.ManualHToolStripMenuItem.Name = "ManualHToolStripMenuItem";
            this.ManualHToolStripMenuItem.Size = new Size(190, 22);
            this.ManualHToolStripMenuItem.Text = "HTMLなヘルプ(&M)";
            this.ManualHToolStripMenuItem.Click += new EventHandler(this.ManualHToolStripMenuItem_Click);
            // 
            // VersionVToolStripMenuItem
            // 
            this.VersionVToolStripMenuItem.Name = "VersionVToolStripMenuItem";
            this.VersionVToolStripMenuItem.Size = new Size(190, 22);
            this.VersionVToolStripMenuItem.Text = "バージョン情報(&A)...";
            this.VersionVToolStripMenuItem.Click += new EventHandler(this.VersionVToolStripMenuItem_Click);
            // 
            // archiveFolderSelectDlg
            // 
            this.archiveFolderSelectDlg.Description = "対象フォルダの選択";
            // 
            // expandFileSelectDlg
            // 
            this.expandFileSelectDlg.AddExtension = false;
            this.expandFileSelectDlg.DefaultExt = "anc";
            this.expandFileSelectDlg.Filter = "暗号書庫ファイル(*.anc)|*.anc|すべてのファイル(*.*)|*.*";
            this.expandFileSelectDlg.RestoreDirectory = true;
            this.expandFileSelectDlg.SupportMultiDottedExtensions = true;
            this.expandFileSelectDlg.Title = "暗号書庫ファイルの選択";
            // 
            // labelDragAndDrop
            // 
            this.labelDragAndDrop.AllowDrop = true;
            this.labelDragAndDrop.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.labelDragAndDrop.BorderStyle = BorderStyle.FixedSingle;
            this.labelDragAndDrop.Location = new Point(12, 40);
            this.labelDragAndDrop.Name = "labelDragAndDrop";
            this.labelDragAndDrop.Size = new Size(250, 122);
            this.labelDragAndDrop.TabIndex = 5;
            this.labelDragAndDrop.Text = "ここにファイルとかディレクトリとかを\r\nドラッグ＆ドロップしてください。";
            this.labelDragAndDrop.TextAlign = ContentAlignment.MiddleCenter;
            this.labelDragAndDrop.DragDrop += new DragEventHandler(this.MainForm_DragDrop);
            this.labelDragAndDrop.DragEnter += new DragEventHandler(this.MainForm_DragEnter);
            // 
            // createFileDlg
            // 
            this.createFileDlg.DefaultExt = "anc";
            this.createFileDlg.Filter = "暗号書庫ファイル(*.anc)|*.anc|すべてのファイル(*.*)|*.*";
            this.createFileDlg.SupportMultiDottedExtensions = true;
            this.createFileDlg.Title = "作成する暗号書庫ファイルの選択";
            // 
            // expandFolderSelectDlg
            // 
            this.expandFolderSelectDlg.Description = "展開先の選択";
            // 
            // createShortcutDlg
            // 
            this.createShortcutDlg.DefaultExt = "lnk";
            this.createShortcutDlg.Filter = "ショートカット|*.lnk|すべてのファイル|*.*";
            this.createShortcutDlg.Title = "ショートカットの作成";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.BtnClose;
            this.ClientSize = new Size(274, 207);
            this.Controls.Add(this.labelDragAndDrop);
            this.Controls.Add(this.BtnClose);
            this.Controls.Add(this.mainMenu);
            this.MainMenuStrip = this.mainMenu;
            this.MaximizeBox = false;
            this.MinimumSize = new Size(241, 234);
            this.Name = "MainForm";
            this.Text = "Talterio";
            this.Load += new EventHandler(this.MainForm_Load);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Occurs when the form is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // loadConfigSets first resets to the default key and then reselects the given one, so
            // the set chosen in the constructor survives only because its key is passed in here.
            this.Icon = Resources.appicon;
            loadConfigSets(settings.SettingsKey);
            Trace.WriteLine(GetType() + "を表示します。", GetType().Name);
        }

        /// <summary>
        /// Returns the text before the first '(' of a menu caption, e.g. "File(&amp;F)" gives
        /// "File". If the text has no '(', IndexOf returns -1 and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string trimShortCutKey(string src)
        {
            int dist = src.IndexOf('(');
            return src.Substring(0, dist);
        }

        /// <summary>
        /// Called on labelDragAndDrop.DragDrop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try {
                Trace.WriteLine("Drag&Drop:" + e.ToString(), this.GetType().Name);
                if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                    string[] filePath = (string[])e.Data.GetData(DataFormats.FileDrop);
                    // BeginInvoke posts the work to the message loop, so the DragDrop handler
                    // returns before any modal progress dialog opens. Dropped paths are always
                    // passed with noparent false.
                    this.BeginInvoke(new DelegateDoArchOrExp(doArchiveOrExpand), filePath, false);
                }
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        /// <summary>
        /// Called on labelDragAndDrop.DragEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try {
                Trace.WriteLine("DragEnter:" + e.ToString(), this.GetType().Name);
                // Only file drops get the Copy effect; any other data gets None, so the cursor
                // shows no drop and DragDrop is not raised for it.
                if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                    e.Effect = DragDropEffects.Copy;
                }
                else {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        /// <summary>
        /// My doArchiveOrExpand interface
        /// </summary>
        /// <param name="files"></param>
        public void doArchiveOrExpand(string[] files, bool noparent)
        {
            // Classifies each path by extension and refuses a mix of archives and ordinary paths
            // with a warning. It then either expands each archive in turn, each with its own
            // destination and modal progress form, or packs all paths into one archive named after
            // the first path. Example: {a.anc, b.anc} gives two expansions, and {x.txt, dir} gives
            // one archive named from x.txt. An empty array takes the archive branch, where
            // files[0] throws and the catch reports it.
            try {
                // 通常ファイルのみか暗号書庫のみか確認
                bool hasOrdinaryFile = false;  // 通常ファイルを含む
                bool isTalterioArchive = false;    // 暗号書庫を含む
                foreach (string file in files) {
                    // GetExtension returns the dot, e.g. ".anc", so TalterioExtention matches only if
                    // it includes it. The comparison is case-sensitive.
                    if (Path.GetExtension(file) == settings.TalterioExtention) {
                        isTalterioArchive = true;
                    }
                    else {
                        hasOrdinaryFile = true;
                    }
                }
                Trace.WriteLineIf(isTalterioArchive, "暗号書庫が含まれます。", this.GetType().Name);
                Trace.WriteLineIf(hasOrdinaryFile, "通常ファイルが含まれます。", this.GetType().Name);
                if(hasOrdinaryFile) {
                    // 通常ファイルを含む場合
                    if(isTalterioArchive) {
                        // 暗号書庫ファイルと通常ファイルが混在した場合はエラー
                        MsgBox.warning(this, "暗号書庫ファイルと通常ファイルが混在しています。どちらか一方のみを指定してください。");
                        return;
                    }
                    // 通常ファイルの場合は暗号書庫を作成
                }
                if (isTalterioArchive) {
                    // A cancel thrown by makeDestPath for one archive leaves the loop, so the
                    // remaining archives are not expanded.
                    foreach (String file in files) {
                        string destfile = makeDestPath(file, false);
                        ProgressForm form = new ExpandProgressForm(this, noparent, file, destfile, settings);
                        form.ShowDialog(this);
                    }
                }
                else {
                    // For example, with TalterioExtention ".anc" and a first path of C:\w\x.txt,
                    // makePackFileName proposes C:\w\x.txt.anc.
                    string destfile = makeDestPath(files[0], true);
                    ProgressForm form = new ArchiveProgressForm(this, noparent, files, destfile, settings);
                    form.ShowDialog(this);
                }
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ExitXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                // ConfigForm receives the shared settings instance, so it works on the values of
                // whichever set is active.
                ConfigForm form = new ConfigForm(settings);
                form.ShowDialog(this);
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        private void VersionVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                VersionForm form = new VersionForm();
                form.ShowDialog(this);
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        private void ManualHToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                // Builds a file URI for help/index.html under the startup folder. Process.Start
                // then opens it with the shell's associated program.
                UriBuilder ub = new UriBuilder();
                ub.Scheme = "file:///";
                ub.Path = Application.StartupPath + "/help/index.html";
                Trace.WriteLine(ub.Path + "を開きます。", this.GetType().Name);
                Process.Start(ub.Uri.ToString());
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        private void toolStripMenuItemWrapKeyConfig_Click(object sender, EventArgs e)
        {
            try {
                // The list is created before the dialog opens and checked again after it closes,
                // so the setting is not left null for later readers. The dialog is shown without
                // an owner and receives both the list and the settings.
                if (settings.WrapKeyList == null) {
                    settings.WrapKeyList = new WrapKeyList();
                }
                WrapKeyConfigForm dlg = new WrapKeyConfigForm(settings.WrapKeyList, settings);
                dlg.ShowDialog();
                if (settings.WrapKeyList == null) {
                    settings.WrapKeyList = new WrapKeyList();
                }
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        private void ArchiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                // Picks a single folder and packs it alone with noparent false. makePackFileName
                // throws Exception_Cancelled if no output path is accepted, and the catch receives
                // it.
                DialogResult result = archiveFolderSelectDlg.ShowDialog();
                if (result != DialogResult.OK) {
                    return;
                }

                // パック時の出力先のチェック
                string destPath = makePackFileName(archiveFolderSelectDlg.SelectedPath);

                ProgressForm form = new ArchiveProgressForm(this, false, new string [] { archiveFolderSelectDlg.SelectedPath }, destPath, settings);
                form.ShowDialog(this); 
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        /// <summary>
        /// Called on toolStripMenuItemAddDelConfigSet.Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItemAddConfig_Click(object sender, EventArgs e)
        {
            // Set names are kept under the default key, so the key is cleared, and a named set's
            // values give way to the default set's, while the list is edited and saved; then the
            // key is restored. The finally block restores it on cancel or error as well.
            string oldKey = settings.SettingsKey;
            settings.SettingsKey = "";
            // When the key was already empty the values already belong to the default set, so the
            // reload is skipped.
            if (oldKey != "") {
                settings.Reload();
            }
            try {
                AddDelConfigSetForm form = new AddDelConfigSetForm(settings.ConfigSetNames);
                if (form.ShowDialog(this) == DialogResult.OK) {
                    settings.ConfigSetNames = form.getNewNames();
                    settings.Save();
                    settings.SettingsKey = oldKey;
                    // Rebuilds the menu. If oldKey was deleted, no item matches and the default
                    // set is selected, and its key is the one kept.
                    loadConfigSets(oldKey);
                    oldKey = settings.SettingsKey;
                }
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
            finally {
                // After a cancel or an error the key is still empty, so the original key is put
                // back and that set's values are reloaded. When oldKey was itself empty, nothing
                // changes.
                if (settings.SettingsKey != oldKey) {
                    settings.SettingsKey = oldKey;
                    settings.Reload();
                }
            }
        }

        /// <summary>
        /// Called on toolStripMenuItemDefaultConfig.Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItemDefaultConfig_Click(object sender, EventArgs e)
        {
            // Shared Click handler for the default item and for every set item that loadConfigSets
            // adds. It unchecks every item, checks the clicked one and switches the key, then
            // reloads the settings.
            try {
                // toolStripMenuItemSelectConfigSetのサブメニュー項目でCheckedなものをFalseに変更する
                ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;
                if (clickedItem == null) {
                    return;
                }
                ToolStripMenuItem menu = toolStripMenuItemSelectConfigSet;
                for (int ii = 0; ii < menu.DropDownItems.Count; ++ii) {
                    ToolStripMenuItem item = menu.DropDownItems[ii] as ToolStripMenuItem;
                    if (item == null) {
                        continue;
                    }
                    if (item.Checked) {
                        item.Checked = false;
                    }
                }
                // 自分のCheckedをTrueに変更
                clickedItem.Checked = true;
                if (clickedItem.Equals(toolStripMenuItemDefaultConfig)) {
                    settings.SettingsKey = "";
                }
                else {
                    // The item's text is the set name, because loadConfigSets creates each item
                    // from that name.
                    settings.SettingsKey = clickedItem.Text;
                }
                settings.Reload();
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        /// <summary>
        /// Called on createConfigSetShortcutToolStripMenuItem.Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void createConfigSetShortcutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                string configSetName = settings.SettingsKey;
                // An empty key means the default set, and a shortcut can only carry a named set.
                if (configSetName == "") {
                    MsgBox.warning(this, "デフォルトの設定セットのショートカットは作成できません。他の設定セットに切り替えてから実行してください。");
                    return;
                }
                // The suggested name is, for a set called work, "Talterio (work)"; the dialog's
                // DefaultExt adds .lnk.
                createShortcutDlg.FileName = "Talterio (" + configSetName + ")";
                if(createShortcutDlg.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                string shortcutFile = createShortcutDlg.FileName;
                string targetProg = Assembly.GetEntryAssembly().Location;

                // Creates the .lnk through the Windows Script Host COM object. It targets the
                // running program's assembly, passes the set name as a quoted /configset argument,
                // and uses the program's first icon.
                IWshRuntimeLibrary.IWshShell shell = new IWshRuntimeLibrary.WshShellClass();
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutFile);
                shortcut.TargetPath = targetProg;
                shortcut.Arguments = "/configset=\"" + configSetName+"\"";
                shortcut.IconLocation = targetProg + ",0";
                shortcut.Description = "Talterio(" + configSetName + ")";
                shortcut.Save();
            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        private void ExpandToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try {
                // Loops over FileNames, and a cancel thrown for one file ends the loop.
                DialogResult result = expandFileSelectDlg.ShowDialog();
                if (result != DialogResult.OK) {
                    return;
                }

                // 展開先のチェック

                foreach (String srcFile in expandFileSelectDlg.FileNames) {
                    string destDir = makeDestPath(srcFile);
                    ProgressForm form = new ExpandProgressForm(this, false, srcFile, destDir, settings);
                    form.ShowDialog(this);
                }

            }
            catch (Exception ex) {
                MsgBox.reportException(this, ex);
            }
        }

        /// <summary>
        /// コンフィグセットのメニュー項目からコンフィグセットをロードする
        /// </summary>
        /// <param name="configSetName">選択する設定セット名(空文字ならデフォルト)</param>
        private void loadConfigSets(string configSetName)
        {
            // 再構成
            ToolStripMenuItem menu = toolStripMenuItemSelectConfigSet;
            // The fixed default item is re-added first so it stays at the top; set items follow in
            // the order of ConfigSetNames.
            menu.DropDownItems.Clear();
            menu.DropDownItems.Add(toolStripMenuItemDefaultConfig);

            // 一旦デフォルトのコンフィグセットを選択して開く
            toolStripMenuItemDefaultConfig.Checked = false;
            // The default key is loaded first because the list of set names is read from the
            // default set. The wanted set is loaded only after its name has been found.
            settings.SettingsKey = "";
            settings.Reload();

            // With no stored list there are no set items to add, so the default item is checked
            // and the method returns early.
            if (settings.ConfigSetNames == null) {
                settings.ConfigSetNames = new System.Collections.Specialized.StringCollection();
                toolStripMenuItemDefaultConfig.Checked = true;
                return;
            }
            bool isMatchConfigSetName = false;
            foreach (string configSetItemName in settings.ConfigSetNames) {
                ToolStripMenuItem item = new ToolStripMenuItem(configSetItemName);
                item.Click += new System.EventHandler(toolStripMenuItemDefaultConfig_Click);
                menu.DropDownItems.Add(item);
                // The match is exact and case-sensitive. If names repeat, each matching item gets
                // checked.
                if (configSetItemName == configSetName) {
                    item.Checked = true;
                    isMatchConfigSetName = true;
                }
            }
            // With no match, for example an empty name or a deleted set, the key stays empty and
            // the default item is checked.
            if (isMatchConfigSetName) {
                settings.SettingsKey = configSetName;
                settings.Reload();
            }
            else {
                toolStripMenuItemDefaultConfig.Checked = true;
            }
        }

        /// <summary>
        /// Dispatches to the archive-name or expansion-folder helper; both throw
        /// Exception_Cancelled when no path is accepted.
        /// </summary>
        private string makeDestPath(string srcPath, bool isArchive)
        {
            if (isArchive) {
                return makePackFileName(srcPath);
            }
            else {
                return makeDestPath(srcPath);
            }
        }

        /// <summary>
        /// パックファイル名を考える
        /// </summary>
        /// <param name="srcPath"></param>
        /// <returns></returns>
        private string makePackFileName(string srcPath)
        {
            // Appends the extension to the whole path, so folder C:\w\d gives C:\w\d.anc and file
            // x.txt gives x.txt.anc. With CreateSameDir set, that path is used directly unless the
            // file exists and the user declines to overwrite it. Without CreateSameDir, the save
            // dialog proposes that path. Every route that does not return ends in the throw below.
            string dest1 = srcPath + settings.TalterioExtention;    // 暗号書庫ファイル
            if (settings.CreateSameDir) {
                // %(TALTERIO) 元のディレクトリに同名で作成するのなら
                if (File.Exists(dest1)) {                           // 同じファイルが既にある時は
                    MsgBox.Result result = MsgBox.askYesNo(this, dest1 + "\r\nが既に存在しています。上書きしますか？");
                    if (result == MsgBox.Result.Yes) {      // 答がYESなら
                        return dest1;
                    }
                }
                else {
                    return dest1;
                }
            }
            else {
                // %(TALTERIO) 保存先を指定するのなら
                createFileDlg.FileName = dest1;
                if (createFileDlg.ShowDialog() == DialogResult.OK) {
                    return createFileDlg.FileName;
                }
            }
            // なにやらかの理由でOKではなかった場合
            throw new Exception_Cancelled();
            
        }

        private string makeDestPath(string srcFile)
        {
            // With ExpandSameDir set, it returns the archive's own folder. Otherwise it asks with
            // the folder dialog, which starts at that folder. A cancel throws Exception_Cancelled.
            string orgfn = Path.GetFileNameWithoutExtension(srcFile);   // 展開対象ファイル名
            string srcDir = Path.GetDirectoryName(srcFile);             // 展開対象ファイルのあるフォルダのパス
            
            if (settings.ExpandSameDir) {
                // 展開先として同じディレクトリを選択
                return srcDir;
            }
            else {
                // 展開先の初期値として対象ファイルと同じ場所を指定しておく
                expandFolderSelectDlg.SelectedPath = srcDir;
                if (expandFolderSelectDlg.ShowDialog() == DialogResult.OK) {
                    return expandFolderSelectDlg.SelectedPath;
                }
            }
            // なにやらかの理由でOKではなかった場合
            throw new Exception_Cancelled();
        }

        /// <summary>
        /// 委譲宣言
        /// </summary>
        /// <param name="filepath"></param>
        private delegate void DelegateDoArchOrExp(string[] filepath, bool noparent);
    }

    /// <summary>
    /// Worker subclass that runs the expansion of one archive on behalf of a progress form.
    /// </summary>
    class Expander : Worker
    {
        public Expander(ProgressForm form, string srcFile, string destDir, Talterio.Properties.Settings settings)
            : base(form)
        {
            this.settings = settings;
            this.srcFile = srcFile;
            this.destDir = destDir;
        }

        /// <summary>
        /// Expands srcFile into destDir through PackageExpander, with a callback built from
        /// OverwriteOnExpand. If OpenDirAfterExpand is set, it then runs OpenFolderCmd on the top
        /// entry that exec returned, or on destDir when that value is null or empty. The path is
        /// quoted so that one with spaces reaches the command as a single argument.
        /// </summary>
        protected override void runWork(System.ComponentModel.DoWorkEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("展開を開始します。", GetType().Name);
            System.DateTime t1 = System.DateTime.Now;
            TalterioExpandCallBack callback = new TalterioExpandCallBack(this, settings.OverwriteOnExpand);
            PackageExpander expander = new PackageExpander(callback, settings.RestoreFileDate);
            string rootFileName = expander.exec(srcFile, destDir);
            if (settings.OpenDirAfterExpand) {
                if(string.IsNullOrEmpty(rootFileName)) {
                    System.Diagnostics.Process.Start(settings.OpenFolderCmd, "\"" + destDir + "\"");
                }
                else{
                    System.Diagnostics.Process.Start(settings.OpenFolderCmd, "\"" + Path.Combine(destDir, rootFileName) + "\"");
                }
            }
            // Elapsed wall-clock time from start to finish, traced for diagnostics.
            TimeSpan dt = DateTime.Now.Subtract(t1);
            Trace.WriteLine(string.Format("展開時間は{0}[ms]でした。", dt.ToString()), GetType().Name);
        }

        private Talterio.Properties.Settings settings;
        private string srcFile;         // 展開される暗号書庫
        private string destDir;         // 展開先
    }
}
