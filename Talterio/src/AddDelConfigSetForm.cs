using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Talterio
{
    /// <summary>
    /// 設定セット名を追加・削除するダイアログ。OKで閉じたときの一覧はgetNewNamesで取得する。
    /// </summary>
    public class AddDelConfigSetForm : Form
    {
        private TextBox textBoxName;
        private Button btnAdd;
        private ListBox listBoxNames;
        private Button btnDel;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// names is only read. Edits reach the caller through getNewNames.
        /// </summary>
        public AddDelConfigSetForm(StringCollection names)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.appicon;
            // 元の一覧はOKで確定するまで変更しない
            foreach (string name in names) {
                listBoxNames.Items.Add(name);
            }
        }

        /// <summary>
        /// 編集後の設定セット名一覧
        /// </summary>
        public StringCollection getNewNames()
        {
            StringCollection names = new StringCollection();
            foreach (string name in listBoxNames.Items) {
                names.Add(name);
            }
            return names;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // 空の名前と既にある名前は追加しない
            string name = textBoxName.Text.Trim();
            // The string comparison is exact, so names that differ only by case are both kept.
            if (name == "" || listBoxNames.Items.Contains(name)) {
                return;
            }
            listBoxNames.Items.Add(name);
            textBoxName.Text = "";
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            // Always removes the first selected item, because each removal shrinks SelectedItems.
            // A foreach over SelectedItems would fail on the change.
            while (listBoxNames.SelectedItems.Count > 0) {
                listBoxNames.Items.Remove(listBoxNames.SelectedItems[0]);
            }
        }

        private void InitializeComponent()
        {
            Label labelName = new Label();
            this.textBoxName = new TextBox();
            this.btnAdd = new Button();
            this.listBoxNames = new ListBox();
            this.btnDel = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            labelName.AutoSize = true;
            labelName.Location = new Point(12, 15);
            labelName.Text = "設定セット名(&N)";
            this.textBoxName.Location = new Point(12, 32);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(200, 19);
            this.btnAdd.Location = new Point(220, 30);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.Text = "追加(&A)";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.listBoxNames.Location = new Point(12, 60);
            this.listBoxNames.Name = "listBoxNames";
            this.listBoxNames.SelectionMode = SelectionMode.MultiExtended;
            this.listBoxNames.Size = new Size(200, 124);
            this.btnDel.Location = new Point(220, 60);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new Size(75, 23);
            this.btnDel.Text = "削除(&D)";
            this.btnDel.Click += new EventHandler(this.btnDel_Click);
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(139, 195);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK(&O)";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(220, 195);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(84, 23);
            this.btnCancel.Text = "キャンセル(&C)";
            this.AcceptButton = this.btnAdd;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(310, 230);
            this.Controls.AddRange(new Control[] { labelName, this.textBoxName, this.btnAdd, this.listBoxNames, this.btnDel, this.btnOk, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDelConfigSetForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "設定セットの追加・削除";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
