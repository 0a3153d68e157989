/*
 * Windows Forms dialog that takes a common name, a password and a target path, creates RSA keys in
 * CryptoAPI key containers, signs X.509 certificates with them and writes the result as a
 * password-protected PKCS#12 file. The execute button stays disabled until all three text boxes
 * are non-empty. Clicking it builds the subject name from the settings format, then takes one of
 * two paths chosen by the checkbox: a CA certificate plus a leaf signed by it, or a single
 * self-signed leaf. Both paths get containers with GUID names from genKeyCont, sign through
 * genCert, export through exportPkcs12 and remove every container they made in a finally block.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using Talterio.CapiLib;


namespace Talterio.CertGen
{
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared settings instance that supplies the DN formats, the provider name and the key
        /// size read by the methods below.
        /// </summary>
        private Properties.Settings settings = Properties.Settings.Default;
        private System.Windows.Forms.Label labelCN;
        private System.Windows.Forms.TextBox textBoxCn;
        private System.Windows.Forms.Button buttonExec;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelPass;
        private System.Windows.Forms.TextBox textBoxPass;
        private System.Windows.Forms.Label labelMemo;
        private System.Windows.Forms.Label labelMemo2;
        private System.Windows.Forms.GroupBox groupBoxCertInfo;
        private System.Windows.Forms.GroupBox groupBoxSave;
        private System.Windows.Forms.Label labelPath;
        private System.Windows.Forms.Label labelSaveFile;
        private System.Windows.Forms.TextBox textBoxSaveFile;
        private System.Windows.Forms.Button buttonSaveFile;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.CheckBox checkBoxNotSelfSignCert;
        /// <summary>
        /// 必要なデザイナ変数。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public MainForm()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.labelCN = new System.Windows.Forms.Label();
            this.textBoxCn = new System.Windows.Forms.TextBox();
            this.buttonExec = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelPass = new System.Windows.Forms.Label();
            this.textBoxPass = new System.Windows.Forms.TextBox();
            this.labelMemo = new System.Windows.Forms.Label();
            this.labelMemo2 = new System.Windows.Forms.Label();
            this.groupBoxCertInfo = new System.Windows.Forms.GroupBox();
            this.checkBoxNotSelfSignCert = new System.Windows.Forms.CheckBox();
            this.groupBoxSave = new System.Windows.Forms.GroupBox();
            this.buttonSaveFile = new System.Windows.Forms.Button();
            this.labelPath = new System.Windows.Forms.Label();
            this.labelSaveFile = new System.Windows.Forms.Label();
            this.textBoxSaveFile = new System.Windows.Forms.TextBox();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBoxCertInfo.SuspendLayout();
            this.groupBoxSave.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCN
            // 
            this.labelCN.AutoSize = true;
            this.labelCN.Location = new System.Drawing.Point(6, 33);
            this.labelCN.Name = "labelCN";
            this.labelCN.Size = new System.Drawing.Size(31, 12);
            this.labelCN.TabIndex = 2;
            this.labelCN.Text = "名前:";
            // 
            // textBoxCn
            // 
            this.textBoxCn.Location = new System.Drawing.Point(43, 30);
            this.textBoxCn.Name = "textBoxCn";
            this.textBoxCn.Size = new System.Drawing.Size(234, 19);
            this.textBoxCn.TabIndex = 1;
            this.textBoxCn.TextChanged += new System.EventHandler(this.textBoxCn_TextChanged);
            // 
            // buttonExec
            // 
            this.buttonExec.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonExec.Enabled = false;
            this.buttonExec.Location = new System.Drawing.Point(245, 209);
            this.buttonExec.Name = "buttonExec";
            this.buttonExec.Size = new System.Drawing.Size(75, 23);
            this.buttonExec.TabIndex = 7;
            this.buttonExec.Text = "実行";
            this.buttonExec.UseVisualStyleBackColor = true;
            this.buttonExec.Click += new System.EventHandler(this.buttonExec_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(326, 209);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "閉じる";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelPass
            // 
            this.labelPass.AutoSize = true;
            this.labelPass.Location = new System.Drawing.Point(6, 33);
            this.labelPass.Name = "labelPass";
            this.labelPass.Size = new System.Drawing.Size(54, 12);
            this.labelPass.TabIndex = 2;
            this.labelPass.Text = "パスワード:";
            // 
            // textBoxPass
            // 
            this.textBoxPass.Location = new System.Drawing.Point(66, 30);
            this.textBoxPass.Name = "textBoxPass";
            this.textBoxPass.PasswordChar = '*';
            this.textBoxPass.Size = new System.Drawing.Size(234, 19);
            this.textBoxPass.TabIndex = 3;
            this.textBoxPass.TextChanged += new System.EventHandler(this.textBoxPass_TextChanged);
            // 
            // labelMemo
            // 
            this.labelMemo.AutoSize = true;
            this.labelMemo.Location = new System.Drawing.Point(6, 15);
            this.labelMemo.Name = "labelMemo";
            this.labelMemo.Size = new System.Drawing.Size(253, 12);
            this.labelMemo.TabIndex = 1;
            this.labelMemo.Text = "名前を入力してください。 ※証明書のCNになります。";
            // 
            // labelMemo2
            // 
            this.labelMemo2.AutoSize = true;
            this.labelMemo2.Location = new System.Drawing.Point(6, 15);
            this.labelMemo2.Name = "labelMemo2";
            this.labelMemo2.Size = new System.Drawing.Size(351, 12);
            this.labelMemo2.TabIndex = 1;
            this.labelMemo2.Text = "証明書と鍵を保存するファイル(PKCS#12)のパスワードを入力してください。";
            // 
            // groupBoxCertInfo
            // 
            this.groupBoxCertInfo.Controls.Add(this.checkBoxNotSelfSignCert);
            this.groupBoxCertInfo.Controls.Add(this.textBoxCn);
            this.groupBoxCertInfo.Controls.Add(this.labelCN);
            this.groupBoxCertInfo.Controls.Add(this.labelMemo);
            this.groupBoxCertInfo.Location = new System.Drawing.Point(12, 12);
            this.groupBoxCertInfo.Name = "groupBoxCertInfo";
            this.groupBoxCertInfo.Size = new System.Drawing.Size(389, 83);
            this.groupBoxCertInfo.TabIndex = 1;
            this.groupBoxCertInfo.TabStop = false;
            this.groupBoxCertInfo.Text = "証明書情報";
            // 
            // checkBoxNotSelfSignCert
            // 
            this.checkBoxNotSelfSignCert.AutoSize = true;
            this.checkBoxNotSelfSignCert.Checked = true;
            this.checkBoxNotSelfSignCert.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxNotSelfSignCert.Location = new System.Drawing.Point(8, 55);
            this.checkBoxNotSelfSignCert.Name = "checkBoxNotSelfSignCert";
            this.checkBoxNotSelfSignCert.Size = new System.Drawing.Size(209, 16);
            this.checkBoxNotSelfSignCert.TabIndex = 3;
            this.checkBoxNotSelfSignCert.Text = "ルート証明書付きオレオレ証明書にする";
            this.checkBoxNotSelfSignCert.UseVisualStyleBackColor = true;
            // 
            // groupBoxSave
            // 
            this.groupBoxSave.Controls.Add(this.buttonSaveFile);
            this.groupBoxSave.Controls.Add(this.labelPath);
            this.groupBoxSave.Controls.Add(this.labelSaveFile);
            this.groupBoxSave.Controls.Add(this.textBoxSaveFile);
            this.groupBoxSave.Controls.Add(this.labelMemo2);
            this.groupBoxSave.Controls.Add(this.labelPass);
            this.groupBoxSave.Controls.Add(this.textBoxPass);
            this.groupBoxSave.Location = new System.Drawing.Point(12, 101);
            this.groupBoxSave.Name = "groupBoxSave";
            this.groupBoxSave.Size = new System.Drawing.Size(389, 102);
            this.groupBoxSave.TabIndex = 2;
            this.groupBoxSave.TabStop = false;
            this.groupBoxSave.Text = "保存先";
            // 
            // buttonSaveFile
            // 
            this.buttonSaveFile.Location = new System.Drawing.Point(306, 67);
            this.buttonSaveFile.Name = "buttonSaveFile";
            this.buttonSaveFile.Size = new System.Drawing.Size(75, 23);
            this.buttonSaveFile.TabIndex = 7;
            this.buttonSaveFile.Text = "参照...";
            this.buttonSaveFile.UseVisualStyleBackColor = true;
            this.buttonSaveFile.Click += new System.EventHandler(this.buttonSaveFile_Click);
            // 
            // labelPath
            // 
            this.labelPath.AutoSize = true;
            this.labelPath.Location = new System.Drawing.Point(6, 52);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(340, 12);
            this.labelPath.TabIndex = 4;
            this.labelPath.Text = "証明書と鍵を保存するファイル(PKCS#12)の保存先を入力してください。";
            // 
            // labelSaveFile
            // 
            this.labelSaveFile.AutoSize = true;
            this.labelSaveFile.Location = new System.Drawing.Point(6, 70);
            this.labelSaveFile.Name = "labelSaveFile";
            this.labelSaveFile.Size = new System.Drawing.Size(43, 12);
            this.labelSaveFile.TabIndex = 5;
            this.labelSaveFile.Text = "保存先:";
            // 
            // textBoxSaveFile
            // 
            this.textBoxSaveFile.Location = new System.Drawing.Point(66, 67);
            this.textBoxSaveFile.Name = "textBoxSaveFile";
            this.textBoxSaveFile.Size = new System.Drawing.Size(234, 19);
            this.textBoxSaveFile.TabIndex = 6;
            this.textBoxSaveFile.TextChanged += new System.EventHandler(this.textBoxSaveFile_TextChanged);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "pfx";
            this.saveFileDialog.Filter = "PKCS#12ファイル|*.pfx|すべてのファイル|*.*";
            this.saveFileDialog.RestoreDirectory = true;
            this.saveFileDialog.Title = "保存先選択";
            // 
            // MainForm
            // 
            this.AcceptButton = this.buttonExec;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(417, 241);
            this.Controls.Add(this.groupBoxSave);
            this.Controls.Add(this.groupBoxCertInfo);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonExec);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Annco証明書作成ツール";
            this.groupBoxCertInfo.ResumeLayout(false);
            this.groupBoxCertInfo.PerformLayout();
            this.groupBoxSave.ResumeLayout(false);
            this.groupBoxSave.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void textBoxCn_TextChanged(object sender, System.EventArgs e)
        {
         
            enableExecButton();
        }
        private void textBoxPass_TextChanged(object sender, System.EventArgs e)
        {
            enableExecButton();
        }
        private void textBoxSaveFile_TextChanged(object sender, System.EventArgs e)
        {
            enableExecButton();
        }
        
        private void buttonSaveFile_Click(object sender, System.EventArgs e)
        {
            // The path is replaced only when the dialog returns OK, so cancelling keeps whatever
            // was typed before.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxSaveFile.Text = saveFileDialog.FileName;
            }
            enableExecButton();
        
        }

        /// <summary>
        /// Enables execution only when name, password and path are all non-empty; for example, a
        /// name and path with an empty password leave the button disabled.
        /// </summary>
        private void enableExecButton()
        {
            bool status = false;
            if (!string.IsNullOrEmpty(textBoxCn.Text) &&
                    !string.IsNullOrEmpty(textBoxPass.Text) &&
                    !string.IsNullOrEmpty(textBoxSaveFile.Text))
            {
                status = true;
            }

            buttonExec.Enabled = status;
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void buttonExec_Click(object sender, System.EventArgs e)
        {
            // The previous cursor is saved so the finally block can restore it even when
            // generation throws.
            Cursor cursorBack = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // With a format such as "CN={0}, ..." and the name user1, the subject becomes
                // "CN=user1, ..."; a name the X500 parser rejects throws here and is reported by
                // the catch below.
                X500DistinguishedName subjectdn
                   = new X500DistinguishedName(string.Format(settings.SubjectDNFmt, textBoxCn.Text));

                // Checked by default, so the root-plus-leaf path is what runs unless the user
                // clears it.
                if (checkBoxNotSelfSignCert.Checked)
                {
                    X500DistinguishedName rootdn = null;
                    // With AddGuidRootDN set, each run gets a distinct root name such as
                    // "CN=TalterioRootCA_<guid>, ..." using the default format. Without it,
                    // RootDNFmt is used as the literal name, so it must not contain an unfilled
                    // {0}.
                    if (settings.AddGuidRootDN)
                    {
                        // GUIDの付いた名前のルート証明書
                        rootdn = new X500DistinguishedName(string.Format(settings.RootDNFmt, Guid.NewGuid().ToString()));
                    }
                    else
                    {
                        // The format string is used as is, with no formatting step.
                        rootdn = new X500DistinguishedName(settings.RootDNFmt);

                    }
                    
                    // The returned thumbprint is the root certificate's, shown to the user so the
                    // imported root can be compared against it.
                    string rootCertThumbPrint = genPkcs12WithRoot(subjectdn, rootdn, textBoxPass.Text, textBoxSaveFile.Text);
                    
                    MsgBox.info(this, "PKCS#12ファイルの作成に成功しました。\n" 
                                      + textBoxSaveFile.Text
                                      + "をダブルクリックして、証明書をインポートしてください。\n"
                                      + "なお、ルート証明書の拇印(フィンガープリント)は「" 
                                      + rootCertThumbPrint
                                      + "」です。");

                }
                else
                {
                    genSelfSignPkcs12(subjectdn, textBoxPass.Text, textBoxSaveFile.Text);
                    MsgBox.info(this, "PKCS#12ファイルの作成に成功しました。\n"
                                      + textBoxSaveFile.Text
                                      + "をダブルクリックして、証明書をインポートしてください。");
                }
                    

            }
            catch (Exception e2)
            {
                // Any failure, from name parsing, key generation, signing or file writing, ends
                // here instead of propagating out of the click handler.
                MsgBox.reportException(this, e2);
            }
            finally
            {
                Cursor.Current = cursorBack;
            }
        }


        /// <summary>
        /// Subject and issuer are the same name and the same container both provides the public key
        /// and signs, so the certificate is self-signed, but it is marked non-CA.
        /// </summary>
        private void genSelfSignPkcs12(X500DistinguishedName subjectDn, string pass, string filename)
        {
            KeyContainer pubKeyCont = null;
            try
            {
                // The key must be exportable, because the private key is copied into the PFX by
                // way of CopyWithPrivateKey.
                pubKeyCont = genKeyCont(true);

                X509Certificate2 cert = genCert(subjectDn, subjectDn, pubKeyCont, pubKeyCont, false);     // root user
                // CopyWithPrivateKey returns a new certificate with the key attached; without it
                // the PFX would hold only the public certificate.
                cert = cert.CopyWithPrivateKey(new System.Security.Cryptography.RSACryptoServiceProvider(pubKeyCont.param));

                // ファイル出力
                X509Certificate2[] certsArray = new X509Certificate2[] { cert };
                // Export must happen before the finally block deletes the container that backs the
                // attached key.
                byte[] exportedPkcs12 = exportPkcs12(certsArray, pass);
                // FileMode.Create overwrites an existing file at the path.
                using(FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(exportedPkcs12, 0, exportedPkcs12.Length);
                }

            }
            finally
            {
                if (pubKeyCont != null)
                {
                    var param = pubKeyCont.param;
                    // The container is removed even after a failure, so a failed run leaves no key
                    // behind in the provider.
                    KeyContainer.deleteContainer(param.ProviderName, param.KeyContainerName);
                }
            }
        }
        /// <summary>
        /// Makes a self-signed CA certificate, then a leaf whose issuer is the root name and which
        /// is signed with the root key; writes both to the PFX and returns the root thumbprint.
        /// </summary>
        private string genPkcs12WithRoot(X500DistinguishedName subjectDn, 
                                         X500DistinguishedName rootDn,
                                         string pass, string filename)
        {
            KeyContainer pubKeyCont = null;
            KeyContainer rootKeyCont = null;
            try
            {
                // The root key is created non-exportable because only the root certificate, not
                // its private key, goes into the file.
                rootKeyCont = genKeyCont(false);
                X509Certificate2 rootCert = genCert(rootDn, rootDn, rootKeyCont, rootKeyCont, true);

                pubKeyCont = genKeyCont(true);
                // The leaf carries its own public key but is signed with the root container, so
                // the root container must exist before this call.
                X509Certificate2 cert = genCert(subjectDn, rootDn, pubKeyCont, rootKeyCont, false);   // root is issuer
                // Only the leaf gets a private key attached; the root certificate stays
                // public-only.
                cert = cert.CopyWithPrivateKey(new System.Security.Cryptography.RSACryptoServiceProvider(pubKeyCont.param));

                // ファイル出力
                X509Certificate2[] certsArray = new X509Certificate2[] { rootCert, cert };
                // The array holds the root first, then the leaf, and both are written into the
                // single PKCS#12 blob.
                byte[] exportedPkcs12 = exportPkcs12(certsArray, pass);
                using(FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(exportedPkcs12, 0, exportedPkcs12.Length);
                }
                // Thumbprint is the hex hash of the root certificate as computed by
                // X509Certificate2.
                return rootCert.Thumbprint;
            }
            finally
            {
                // Both containers are removed in the finally block, so the root private key exists
                // nowhere after the call.
                if (rootKeyCont != null)
                {
                    var param = rootKeyCont.param;
                    KeyContainer.deleteContainer(param.ProviderName, param.KeyContainerName);
                }
                if (pubKeyCont != null)
                {
                    var param = pubKeyCont.param;
                    KeyContainer.deleteContainer(param.ProviderName, param.KeyContainerName);
                }
            }
            
        }

        private byte[] exportPkcs12(X509Certificate2[] certsArray, string pass)
        {
            X509Certificate2Collection collection = new X509Certificate2Collection(certsArray);
            // The collection is exported as one PKCS#12 blob protected by the given password;
            // certificates with an attached private key carry it into the blob.
            return collection.Export(X509ContentType.Pkcs12, pass);
        }


        /// <summary>
        /// Creates a container under a fresh GUID name and generates an RSA key in it with the size
        /// from settings.
        /// </summary>
        private KeyContainer genKeyCont(bool exportable)
        {
            KeyContainer keyCont = null;

            // 新しい鍵コンテナを作成できるまで、作成を試行する
            while (true)
            {
                try
                {
                    string name = Guid.NewGuid().ToString();
                    // A name that already exists throws Exception_KeyContainerAlreadyExists and
                    // the loop tries a new GUID; any other exception leaves the method.
                    keyCont = KeyContainer.createNewContainer(settings.ProviderName, name);
                    break;
                }
                catch (Exception_KeyContainerAlreadyExists)
                {
                    continue;
                }
            }
            // Exportable controls whether the private key can later be read out of the container
            // for CopyWithPrivateKey.
            keyCont.generateKey(settings.KeyBits, exportable);
            return keyCont;
        }

        // subjectDn は Common-Name を含むDNName
        // subjecDn → issuerDn の証明書を発行する。
        private X509Certificate2 genCert(X500DistinguishedName subjectDn, X500DistinguishedName issuerDn,
            KeyContainer pubKeyCont, KeyContainer signKeyCont, bool isCa)
        {
            // Values are filled into CertSigner, and the signature made with signKeyCont covers
            // them all.
            CertSigner certSigner = new CertSigner();
            certSigner.issuer = issuerDn;
            certSigner.subject = subjectDn;
            // Validity runs from the local current time to three years later, for example a
            // certificate made now expires on the same date three years on.
            certSigner.notBefore = System.DateTime.Now;
            certSigner.notAfter = System.DateTime.Now.AddYears(3);        // 有効期間３年間

            // シリアルのデフォルト値は１とする。
            certSigner.serialNumber = new byte[] { 0x01 };

            // 署名対象の publicKeyInfoBlob をセットする
            certSigner.publicKeyInfoBlob = pubKeyCont.exportPublicKeyInfoBlob();

            // extensions
            
            X509BasicConstraintsExtension bcExt = 
                new X509BasicConstraintsExtension(isCa, false, 0, true);  // CA=isCa, PathLen=なし
            // Basic constraints are critical with no path length limit; CA is set only for the
            // root.
            certSigner.add(bcExt);
            
            // The root gets only KeyCertSign, so it may sign certificates; a leaf gets only
            // DataEncipherment.
            X509KeyUsageFlags keyUsageFlag = isCa ? X509KeyUsageFlags.KeyCertSign : X509KeyUsageFlags.DataEncipherment;
            
            X509KeyUsageExtension keyUsageExt = new X509KeyUsageExtension(keyUsageFlag, true);
            certSigner.add(keyUsageExt);
            
            // Signing uses signKeyCont, which is the subject's own container when self-signed and
            // the root container otherwise.
            return certSigner.sign(signKeyCont);
        }
    }
}
