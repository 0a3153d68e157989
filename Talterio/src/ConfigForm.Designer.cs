namespace Talterio {
    partial class ConfigForm {
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        void InitializeComponent() {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.expandDirSelectDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControlConfig = new System.Windows.Forms.TabControl();
            this.tabPageArchiveConfig = new System.Windows.Forms.TabPage();
            this.groupBoxWrapKeyList = new System.Windows.Forms.GroupBox();
            this.radioButtonUseSavedWrapKeyOnly = new System.Windows.Forms.RadioButton();
            this.radioButtonAskWrapKeyConfig = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButtonAskCreateFile = new System.Windows.Forms.RadioButton();
            this.radioButtonCreateSameDir = new System.Windows.Forms.RadioButton();
            this.groupBoxKeyGenMode = new System.Windows.Forms.GroupBox();
            this.radioButtonKeyDerivePass = new System.Windows.Forms.RadioButton();
            this.radioButtonKeyGenRandom = new System.Windows.Forms.RadioButton();
            this.groupBoxOther = new System.Windows.Forms.GroupBox();
            this.checkZeroClearBeforeDelete = new System.Windows.Forms.CheckBox();
            this.checkCompressionOn = new System.Windows.Forms.CheckBox();
            this.checkDeleteAfterArchived = new System.Windows.Forms.CheckBox();
            this.labelCreateModeMemo = new System.Windows.Forms.Label();
            this.groupBoxAlg = new System.Windows.Forms.GroupBox();
            this.labelAlg = new System.Windows.Forms.Label();
            this.comboKeyAlg = new System.Windows.Forms.ComboBox();
            this.tabPageExpandConfig = new System.Windows.Forms.TabPage();
            this.groupOther = new System.Windows.Forms.GroupBox();
            this.checkBoxOpenDirAfterExpand = new System.Windows.Forms.CheckBox();
            this.checkRestoreFileDate = new System.Windows.Forms.CheckBox();
            this.checkOverwriteOnExpand = new System.Windows.Forms.CheckBox();
            this.labelExpandMemo = new System.Windows.Forms.Label();
            this.groupBoxExpandDir = new System.Windows.Forms.GroupBox();
            this.radioButtonAskExpandDir = new System.Windows.Forms.RadioButton();
            this.radioButtonExpandSameDir = new System.Windows.Forms.RadioButton();
            this.tabControlConfig.SuspendLayout();
            this.tabPageArchiveConfig.SuspendLayout();
            this.groupBoxWrapKeyList.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBoxKeyGenMode.SuspendLayout();
            this.groupBoxOther.SuspendLayout();
            this.groupBoxAlg.SuspendLayout();
            this.tabPageExpandConfig.SuspendLayout();
            this.groupOther.SuspendLayout();
            this.groupBoxExpandDir.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(237, 371);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(318, 371);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // expandDirSelectDlg
            // 
            this.expandDirSelectDlg.Description = "ファイルを展開するディレクトリを選択します。";
            // 
            // tabControlConfig
            // 
            this.tabControlConfig.Controls.Add(this.tabPageArchiveConfig);
            this.tabControlConfig.Controls.Add(this.tabPageExpandConfig);
            this.tabControlConfig.DataBindings.Add(new System.Windows.Forms.Binding("SelectedIndex", global::Talterio.Properties.Settings.Default, "ConfigFormSelectedTab", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tabControlConfig.Location = new System.Drawing.Point(8, 12);
            this.tabControlConfig.Name = "tabControlConfig";
            this.tabControlConfig.SelectedIndex = global::Talterio.Properties.Settings.Default.ConfigFormSelectedTab;
            this.tabControlConfig.Size = new System.Drawing.Size(385, 353);
            this.tabControlConfig.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControlConfig.TabIndex = 0;
            // 
            // tabPageArchiveConfig
            // 
            this.tabPageArchiveConfig.Controls.Add(this.groupBoxWrapKeyList);
            this.tabPageArchiveConfig.Controls.Add(this.groupBox3);
            this.tabPageArchiveConfig.Controls.Add(this.groupBoxKeyGenMode);
            this.tabPageArchiveConfig.Controls.Add(this.groupBoxOther);
            this.tabPageArchiveConfig.Controls.Add(this.labelCreateModeMemo);
            this.tabPageArchiveConfig.Controls.Add(this.groupBoxAlg);
            this.tabPageArchiveConfig.Location = new System.Drawing.Point(4, 21);
            this.tabPageArchiveConfig.Name = "tabPageArchiveConfig";
            this.tabPageArchiveConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageArchiveConfig.Size = new System.Drawing.Size(377, 328);
            this.tabPageArchiveConfig.TabIndex = 0;
            this.tabPageArchiveConfig.Text = "作成時の動作";
            this.tabPageArchiveConfig.UseVisualStyleBackColor = true;
            // 
            // groupBoxWrapKeyList
            // 
            this.groupBoxWrapKeyList.Controls.Add(this.radioButtonUseSavedWrapKeyOnly);
            this.groupBoxWrapKeyList.Controls.Add(this.radioButtonAskWrapKeyConfig);
            this.groupBoxWrapKeyList.Location = new System.Drawing.Point(6, 73);
            this.groupBoxWrapKeyList.Name = "groupBoxWrapKeyList";
            this.groupBoxWrapKeyList.Size = new System.Drawing.Size(363, 43);
            this.groupBoxWrapKeyList.TabIndex = 2;
            this.groupBoxWrapKeyList.TabStop = false;
            this.groupBoxWrapKeyList.Text = "鍵保管用証明書の選択";
            // 
            // radioButtonUseSavedWrapKeyOnly
            // 
            this.radioButtonUseSavedWrapKeyOnly.AutoSize = true;
            this.radioButtonUseSavedWrapKeyOnly.Location = new System.Drawing.Point(124, 18);
            this.radioButtonUseSavedWrapKeyOnly.Name = "radioButtonUseSavedWrapKeyOnly";
            this.radioButtonUseSavedWrapKeyOnly.Size = new System.Drawing.Size(141, 16);
            this.radioButtonUseSavedWrapKeyOnly.TabIndex = 1;
            this.radioButtonUseSavedWrapKeyOnly.Text = "設定してあるものだけ使う";
            this.radioButtonUseSavedWrapKeyOnly.UseVisualStyleBackColor = true;
            // 
            // radioButtonAskWrapKeyConfig
            // 
            this.radioButtonAskWrapKeyConfig.AutoSize = true;
            this.radioButtonAskWrapKeyConfig.Checked = global::Talterio.Properties.Settings.Default.AskWrapKeyAtCreate;
            this.radioButtonAskWrapKeyConfig.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "AskWrapKeyAtCreate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.radioButtonAskWrapKeyConfig.Location = new System.Drawing.Point(8, 18);
            this.radioButtonAskWrapKeyConfig.Name = "radioButtonAskWrapKeyConfig";
            this.radioButtonAskWrapKeyConfig.Size = new System.Drawing.Size(110, 16);
            this.radioButtonAskWrapKeyConfig.TabIndex = 0;
            this.radioButtonAskWrapKeyConfig.TabStop = true;
            this.radioButtonAskWrapKeyConfig.Text = "毎回問い合わせる";
            this.radioButtonAskWrapKeyConfig.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButtonAskCreateFile);
            this.groupBox3.Controls.Add(this.radioButtonCreateSameDir);
            this.groupBox3.Location = new System.Drawing.Point(6, 171);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(361, 43);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "暗号書庫作成場所";
            // 
            // radioButtonAskCreateFile
            // 
            this.radioButtonAskCreateFile.AutoSize = true;
            this.radioButtonAskCreateFile.Location = new System.Drawing.Point(232, 18);
            this.radioButtonAskCreateFile.Name = "radioButtonAskCreateFile";
            this.radioButtonAskCreateFile.Size = new System.Drawing.Size(110, 16);
            this.radioButtonAskCreateFile.TabIndex = 1;
            this.radioButtonAskCreateFile.Text = "毎回問い合わせる";
            this.radioButtonAskCreateFile.UseVisualStyleBackColor = true;
            // 
            // radioButtonCreateSameDir
            // 
            this.radioButtonCreateSameDir.AutoSize = true;
            this.radioButtonCreateSameDir.Checked = global::Talterio.Properties.Settings.Default.CreateSameDir;
            this.radioButtonCreateSameDir.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "CreateSameDir", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.radioButtonCreateSameDir.Location = new System.Drawing.Point(10, 18);
            this.radioButtonCreateSameDir.Name = "radioButtonCreateSameDir";
            this.radioButtonCreateSameDir.Size = new System.Drawing.Size(216, 16);
            this.radioButtonCreateSameDir.TabIndex = 0;
            this.radioButtonCreateSameDir.TabStop = true;
            this.radioButtonCreateSameDir.Text = "同一ディレクトリに適当な名称で作成する";
            this.radioButtonCreateSameDir.UseVisualStyleBackColor = true;
            // 
            // groupBoxKeyGenMode
            // 
            this.groupBoxKeyGenMode.Controls.Add(this.radioButtonKeyDerivePass);
            this.groupBoxKeyGenMode.Controls.Add(this.radioButtonKeyGenRandom);
            this.groupBoxKeyGenMode.Location = new System.Drawing.Point(6, 24);
            this.groupBoxKeyGenMode.Name = "groupBoxKeyGenMode";
            this.groupBoxKeyGenMode.Size = new System.Drawing.Size(363, 43);
            this.groupBoxKeyGenMode.TabIndex = 1;
            this.groupBoxKeyGenMode.TabStop = false;
            this.groupBoxKeyGenMode.Text = "鍵生成方式";
            // 
            // radioButtonKeyDerivePass
            // 
            this.radioButtonKeyDerivePass.AutoSize = true;
            this.radioButtonKeyDerivePass.Checked = global::Talterio.Properties.Settings.Default.UsePasswordDerive;
            this.radioButtonKeyDerivePass.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "UsePasswordDerive", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.radioButtonKeyDerivePass.Location = new System.Drawing.Point(106, 18);
            this.radioButtonKeyDerivePass.Name = "radioButtonKeyDerivePass";
            this.radioButtonKeyDerivePass.Size = new System.Drawing.Size(112, 16);
            this.radioButtonKeyDerivePass.TabIndex = 1;
            this.radioButtonKeyDerivePass.Text = "パスワードから生成";
            this.radioButtonKeyDerivePass.UseVisualStyleBackColor = true;
            // 
            // radioButtonKeyGenRandom
            // 
            this.radioButtonKeyGenRandom.AutoSize = true;
            this.radioButtonKeyGenRandom.Checked = true;
            this.radioButtonKeyGenRandom.Location = new System.Drawing.Point(8, 18);
            this.radioButtonKeyGenRandom.Name = "radioButtonKeyGenRandom";
            this.radioButtonKeyGenRandom.Size = new System.Drawing.Size(92, 16);
            this.radioButtonKeyGenRandom.TabIndex = 0;
            this.radioButtonKeyGenRandom.TabStop = true;
            this.radioButtonKeyGenRandom.Text = "ランダムに生成";
            this.radioButtonKeyGenRandom.UseVisualStyleBackColor = true;
            // 
            // groupBoxOther
            // 
            this.groupBoxOther.Controls.Add(this.checkZeroClearBeforeDelete);
            this.groupBoxOther.Controls.Add(this.checkCompressionOn);
            this.groupBoxOther.Controls.Add(this.checkDeleteAfterArchived);
            this.groupBoxOther.Location = new System.Drawing.Point(6, 220);
            this.groupBoxOther.Name = "groupBoxOther";
            this.groupBoxOther.Size = new System.Drawing.Size(363, 101);
            this.groupBoxOther.TabIndex = 5;
            this.groupBoxOther.TabStop = false;
            this.groupBoxOther.Text = "その他";
            // 
            // checkZeroClearBeforeDelete
            // 
            this.checkZeroClearBeforeDelete.AutoSize = true;
            this.checkZeroClearBeforeDelete.Checked = global::Talterio.Properties.Settings.Default.ZeroClearBeforeDeleteFile;
            this.checkZeroClearBeforeDelete.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "ZeroClearBeforeDeleteFile", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkZeroClearBeforeDelete.Location = new System.Drawing.Point(28, 62);
            this.checkZeroClearBeforeDelete.Name = "checkZeroClearBeforeDelete";
            this.checkZeroClearBeforeDelete.Size = new System.Drawing.Size(295, 16);
            this.checkZeroClearBeforeDelete.TabIndex = 2;
            this.checkZeroClearBeforeDelete.Text = "ファイルをゼロで埋めてから削除する ※完全ではありません";
            this.checkZeroClearBeforeDelete.UseVisualStyleBackColor = true;
            // 
            // checkCompressionOn
            // 
            this.checkCompressionOn.AutoSize = true;
            this.checkCompressionOn.Checked = global::Talterio.Properties.Settings.Default.CompressionOn;
            this.checkCompressionOn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkCompressionOn.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "CompressionOn", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkCompressionOn.Location = new System.Drawing.Point(8, 18);
            this.checkCompressionOn.Name = "checkCompressionOn";
            this.checkCompressionOn.Size = new System.Drawing.Size(67, 16);
            this.checkCompressionOn.TabIndex = 0;
            this.checkCompressionOn.Text = "圧縮する";
            this.checkCompressionOn.UseVisualStyleBackColor = true;
            // 
            // checkDeleteAfterArchived
            // 
            this.checkDeleteAfterArchived.AutoSize = true;
            this.checkDeleteAfterArchived.Checked = global::Talterio.Properties.Settings.Default.DeleteAfterArchived;
            this.checkDeleteAfterArchived.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "DeleteAfterArchived", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkDeleteAfterArchived.Location = new System.Drawing.Point(8, 40);
            this.checkDeleteAfterArchived.Name = "checkDeleteAfterArchived";
            this.checkDeleteAfterArchived.Size = new System.Drawing.Size(214, 16);
            this.checkDeleteAfterArchived.TabIndex = 1;
            this.checkDeleteAfterArchived.Text = "暗号書庫作成後、元ファイルを削除する";
            this.checkDeleteAfterArchived.UseVisualStyleBackColor = true;
            this.checkDeleteAfterArchived.CheckedChanged += new System.EventHandler(this.checkDeleteAfterArchived_CheckedChanged);
            // 
            // labelCreateModeMemo
            // 
            this.labelCreateModeMemo.AutoSize = true;
            this.labelCreateModeMemo.Location = new System.Drawing.Point(6, 9);
            this.labelCreateModeMemo.Name = "labelCreateModeMemo";
            this.labelCreateModeMemo.Size = new System.Drawing.Size(265, 12);
            this.labelCreateModeMemo.TabIndex = 0;
            this.labelCreateModeMemo.Text = "暗号書庫を新規作成する場合の動作を設定をします。";
            // 
            // groupBoxAlg
            // 
            this.groupBoxAlg.Controls.Add(this.labelAlg);
            this.groupBoxAlg.Controls.Add(this.comboKeyAlg);
            this.groupBoxAlg.Location = new System.Drawing.Point(6, 122);
            this.groupBoxAlg.Name = "groupBoxAlg";
            this.groupBoxAlg.Size = new System.Drawing.Size(363, 43);
            this.groupBoxAlg.TabIndex = 3;
            this.groupBoxAlg.TabStop = false;
            this.groupBoxAlg.Text = "暗号アルゴリズム";
            // 
            // labelAlg
            // 
            this.labelAlg.AutoSize = true;
            this.labelAlg.Location = new System.Drawing.Point(6, 21);
            this.labelAlg.Name = "labelAlg";
            this.labelAlg.Size = new System.Drawing.Size(29, 12);
            this.labelAlg.TabIndex = 0;
            this.labelAlg.Text = "種別";
            // 
            // comboKeyAlg
            // 
            this.comboKeyAlg.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Talterio.Properties.Settings.Default, "ProtectionKeyAlgStr", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.comboKeyAlg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboKeyAlg.FormattingEnabled = true;
            this.comboKeyAlg.Items.AddRange(new object[] {
            "AES(マネージド実装) ※推奨",
            "AES(Cryptographic Service Provider実装)",
            "3DES(Cryptographic Service Provider実装)"});
            this.comboKeyAlg.Location = new System.Drawing.Point(41, 18);
            this.comboKeyAlg.Name = "comboKeyAlg";
            this.comboKeyAlg.Size = new System.Drawing.Size(316, 20);
            this.comboKeyAlg.TabIndex = 1;
            this.comboKeyAlg.Text = global::Talterio.Properties.Settings.Default.ProtectionKeyAlgStr;
            // 
            // tabPageExpandConfig
            // 
            this.tabPageExpandConfig.Controls.Add(this.groupOther);
            this.tabPageExpandConfig.Controls.Add(this.labelExpandMemo);
            this.tabPageExpandConfig.Controls.Add(this.groupBoxExpandDir);
            this.tabPageExpandConfig.Location = new System.Drawing.Point(4, 21);
            this.tabPageExpandConfig.Name = "tabPageExpandConfig";
            this.tabPageExpandConfig.Size = new System.Drawing.Size(377, 328);
            this.tabPageExpandConfig.TabIndex = 2;
            this.tabPageExpandConfig.Text = "展開時の動作";
            this.tabPageExpandConfig.UseVisualStyleBackColor = true;
            // 
            // groupOther
            // 
            this.groupOther.Controls.Add(this.checkBoxOpenDirAfterExpand);
            this.groupOther.Controls.Add(this.checkRestoreFileDate);
            this.groupOther.Controls.Add(this.checkOverwriteOnExpand);
            this.groupOther.Location = new System.Drawing.Point(8, 73);
            this.groupOther.Name = "groupOther";
            this.groupOther.Size = new System.Drawing.Size(363, 89);
            this.groupOther.TabIndex = 2;
            this.groupOther.TabStop = false;
            this.groupOther.Text = "その他";
            // 
            // checkBoxOpenDirAfterExpand
            // 
            this.checkBoxOpenDirAfterExpand.AutoSize = true;
            this.checkBoxOpenDirAfterExpand.Checked = global::Talterio.Properties.Settings.Default.OpenDirAfterExpand;
            this.checkBoxOpenDirAfterExpand.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxOpenDirAfterExpand.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "OpenDirAfterExpand", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkBoxOpenDirAfterExpand.Location = new System.Drawing.Point(8, 62);
            this.checkBoxOpenDirAfterExpand.Name = "checkBoxOpenDirAfterExpand";
            this.checkBoxOpenDirAfterExpand.Size = new System.Drawing.Size(214, 16);
            this.checkBoxOpenDirAfterExpand.TabIndex = 2;
            this.checkBoxOpenDirAfterExpand.Text = "展開したディレクトリをエクスプローラで開く";
            this.checkBoxOpenDirAfterExpand.UseVisualStyleBackColor = true;
            // 
            // checkRestoreFileDate
            // 
            this.checkRestoreFileDate.AutoSize = true;
            this.checkRestoreFileDate.Checked = global::Talterio.Properties.Settings.Default.RestoreFileDate;
            this.checkRestoreFileDate.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "RestoreFileDate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkRestoreFileDate.Location = new System.Drawing.Point(8, 40);
            this.checkRestoreFileDate.Name = "checkRestoreFileDate";
            this.checkRestoreFileDate.Size = new System.Drawing.Size(222, 16);
            this.checkRestoreFileDate.TabIndex = 1;
            this.checkRestoreFileDate.Text = "ファイルの作成日時・更新日時も復元する";
            this.checkRestoreFileDate.UseVisualStyleBackColor = true;
            // 
            // checkOverwriteOnExpand
            // 
            this.checkOverwriteOnExpand.AutoSize = true;
            this.checkOverwriteOnExpand.Checked = global::Talterio.Properties.Settings.Default.OverwriteOnExpand;
            this.checkOverwriteOnExpand.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "OverwriteOnExpand", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkOverwriteOnExpand.Location = new System.Drawing.Point(8, 18);
            this.checkOverwriteOnExpand.Name = "checkOverwriteOnExpand";
            this.checkOverwriteOnExpand.Size = new System.Drawing.Size(153, 16);
            this.checkOverwriteOnExpand.TabIndex = 0;
            this.checkOverwriteOnExpand.Text = "同名のファイルを上書きする";
            this.checkOverwriteOnExpand.UseVisualStyleBackColor = true;
            // 
            // labelExpandMemo
            // 
            this.labelExpandMemo.AutoSize = true;
            this.labelExpandMemo.Location = new System.Drawing.Point(6, 9);
            this.labelExpandMemo.Name = "labelExpandMemo";
            this.labelExpandMemo.Size = new System.Drawing.Size(241, 12);
            this.labelExpandMemo.TabIndex = 0;
            this.labelExpandMemo.Text = "暗号書庫を展開する場合の動作を設定をします。";
            // 
            // groupBoxExpandDir
            // 
            this.groupBoxExpandDir.Controls.Add(this.radioButtonAskExpandDir);
            this.groupBoxExpandDir.Controls.Add(this.radioButtonExpandSameDir);
            this.groupBoxExpandDir.Location = new System.Drawing.Point(6, 24);
            this.groupBoxExpandDir.Name = "groupBoxExpandDir";
            this.groupBoxExpandDir.Size = new System.Drawing.Size(363, 43);
            this.groupBoxExpandDir.TabIndex = 1;
            this.groupBoxExpandDir.TabStop = false;
            this.groupBoxExpandDir.Text = "展開先ディレクトリ";
            // 
            // radioButtonAskExpandDir
            // 
            this.radioButtonAskExpandDir.AutoSize = true;
            this.radioButtonAskExpandDir.Location = new System.Drawing.Point(201, 18);
            this.radioButtonAskExpandDir.Name = "radioButtonAskExpandDir";
            this.radioButtonAskExpandDir.Size = new System.Drawing.Size(110, 16);
            this.radioButtonAskExpandDir.TabIndex = 2;
            this.radioButtonAskExpandDir.Text = "毎回問い合わせる";
            this.radioButtonAskExpandDir.UseVisualStyleBackColor = true;
            // 
            // radioButtonExpandSameDir
            // 
            this.radioButtonExpandSameDir.AutoSize = true;
            this.radioButtonExpandSameDir.Checked = global::Talterio.Properties.Settings.Default.ExpandSameDir;
            this.radioButtonExpandSameDir.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Talterio.Properties.Settings.Default, "ExpandSameDir", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.radioButtonExpandSameDir.Location = new System.Drawing.Point(8, 18);
            this.radioButtonExpandSameDir.Name = "radioButtonExpandSameDir";
            this.radioButtonExpandSameDir.Size = new System.Drawing.Size(187, 16);
            this.radioButtonExpandSameDir.TabIndex = 0;
            this.radioButtonExpandSameDir.TabStop = true;
            this.radioButtonExpandSameDir.Text = "ファイルのあるディレクトリに展開する";
            this.radioButtonExpandSameDir.UseVisualStyleBackColor = true;
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(404, 406);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControlConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "設定";
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigForm_FormClosing);
            this.tabControlConfig.ResumeLayout(false);
            this.tabPageArchiveConfig.ResumeLayout(false);
            this.tabPageArchiveConfig.PerformLayout();
            this.groupBoxWrapKeyList.ResumeLayout(false);
            this.groupBoxWrapKeyList.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBoxKeyGenMode.ResumeLayout(false);
            this.groupBoxKeyGenMode.PerformLayout();
            this.groupBoxOther.ResumeLayout(false);
            this.groupBoxOther.PerformLayout();
            this.groupBoxAlg.ResumeLayout(false);
            this.groupBoxAlg.PerformLayout();
            this.tabPageExpandConfig.ResumeLayout(false);
            this.tabPageExpandConfig.PerformLayout();
            this.groupOther.ResumeLayout(false);
            this.groupOther.PerformLayout();
            this.groupBoxExpandDir.ResumeLayout(false);
            this.groupBoxExpandDir.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControlConfig;
        private System.Windows.Forms.TabPage tabPageArchiveConfig;
        private System.Windows.Forms.Label labelCreateModeMemo;
        private System.Windows.Forms.GroupBox groupBoxAlg;
        private System.Windows.Forms.Label labelAlg;
        internal System.Windows.Forms.ComboBox comboKeyAlg;
        private System.Windows.Forms.GroupBox groupBoxOther;
        private System.Windows.Forms.CheckBox checkDeleteAfterArchived;
        private System.Windows.Forms.TabPage tabPageExpandConfig;
        private System.Windows.Forms.GroupBox groupBoxExpandDir;
        private System.Windows.Forms.CheckBox checkOverwriteOnExpand;
        private System.Windows.Forms.Label labelExpandMemo;
        private System.Windows.Forms.RadioButton radioButtonExpandSameDir;
        private System.Windows.Forms.GroupBox groupOther;
        private System.Windows.Forms.FolderBrowserDialog expandDirSelectDlg;
        private System.Windows.Forms.CheckBox checkRestoreFileDate;
        private System.Windows.Forms.CheckBox checkCompressionOn;
        private System.Windows.Forms.GroupBox groupBoxKeyGenMode;
        private System.Windows.Forms.RadioButton radioButtonKeyDerivePass;
        private System.Windows.Forms.RadioButton radioButtonKeyGenRandom;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButtonAskExpandDir;
        private System.Windows.Forms.RadioButton radioButtonAskCreateFile;
        private System.Windows.Forms.RadioButton radioButtonCreateSameDir;
        private System.Windows.Forms.CheckBox checkBoxOpenDirAfterExpand;
        private System.Windows.Forms.GroupBox groupBoxWrapKeyList;
        private System.Windows.Forms.RadioButton radioButtonUseSavedWrapKeyOnly;
        private System.Windows.Forms.RadioButton radioButtonAskWrapKeyConfig;
        private System.Windows.Forms.CheckBox checkZeroClearBeforeDelete;
    }
}
