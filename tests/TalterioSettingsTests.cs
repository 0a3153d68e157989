using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ObnoDex;
using Talterio;
using Xunit;
using Settings = Talterio.Properties.Settings;

// Settings sets and the dialogs over them, on Settings.Default as the forms bind it.
public class TalterioSettingsTests : IDisposable
{
    // A self-signed certificate (CN=TalterioTest) without its key: its chain does not build.
    const string CertB64 = "MIICDDCCAXWgAwIBAgIUMSBynLrmNLTZIKfkDRcyr6QT+8IwDQYJKoZIhvcNAQELBQAwFzEVMBMGA1UEAwwMVGFsdGVyaW9UZXN0MCAXDTI2MTIxNDA5MzMwMFoYDzIxMjYxMTIwMDkzMzAwWjAXMRUwEwYDVQQDDAxUYWx0ZXJpb1Rlc3QwgZ8wDQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBAMjazM5Pd9MLtZlkiD7uDgO7jTUbqbvwZ3h0sNNaKtZzl10fbK4qYN5lJgVLSYbVBAbS2nfLyL38t0Ok4O5wb8zw9VHdtrqk6DPQwxOFOaXKh+8YXTXlebqApO0BM/+JdpfVGKL0irDwH6gNGEjo/iaMeR8hP4pGOf7oECiN5WSrAgMBAAGjUzBRMB0GA1UdDgQWBBQFd2+g8qAg6D1WwFIkmr+uodV/QTAfBgNVHSMEGDAWgBQFd2+g8qAg6D1WwFIkmr+uodV/QTAPBgNVHRMBAf8EBTADAQH/MA0GCSqGSIb3DQEBCwUAA4GBAF3QGKpE3BlDOPgdrsy3dXvMFSiYDHKjyHrsCi2wEfkZ4bWDER44r7tXyClQH5Y6tr/mTpCFUclUrpwHdjXzOrizsYYbf7K+L6ogfvtQR12Utk93Hnng/JHRD4gZP+4r0Cq37ngrE2/TQQput8yLnenveE8NxGr0TA6zY8grgTu/";

    readonly Settings s = Settings.Default;

    public TalterioSettingsTests()
    {
        // Mono 6.8 keeps one store whatever SettingsKey says, so only the key is checked below.
        // Each test starts as a new user, with nothing saved (tests/run.sh points
        // XDG_DATA_HOME, where Mono keeps it, at a fresh folder).
        string data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        // Only the test assembly's saved config is removed.
        foreach (string f in System.IO.Directory.GetFiles(data, "user.config", System.IO.SearchOption.AllDirectories))
            if (f.Contains("Security.Tests")) System.IO.File.Delete(f);
        // The empty key is the default set.
        s.SettingsKey = "";
        s.Reload();
        // Saving setA's name lists it, so MainForm("setA") is allowed to load it.
        s.ConfigSetNames = new System.Collections.Specialized.StringCollection { "setA" };
        s.Save();
    }

    public void Dispose()
    {
        // Forms shown by a test are disposed, so the next test starts with none open.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
        s.SettingsKey = "";
        // Reset and Save leave defaults behind for the next test.
        s.Reset();
        s.Save();
    }

    static T find<T>(Form f, string name) where T : Control
    {
        // Searches all child controls; Single fails when a name is missing or appears twice.
        return (T)f.Controls.Find(name, true).Single();
    }

    static T shown<T>(T f) where T : Form
    {
        f.Show();
        // DoEvents lets the form's Load run before the test reads its controls.
        Application.DoEvents();
        return f;
    }

    [Fact]
    public void MainFormLoadsAListedSetAndIgnoresAnUnlistedOne()
    {
        new MainForm("setA");
        Assert.Equal("setA", s.SettingsKey);

        s.SettingsKey = "";
        new MainForm("setB");
        // A name not in ConfigSetNames leaves the key as it was.
        Assert.Equal("", s.SettingsKey);
    }

    [Fact]
    public void SetMenuChecksTheLoadedSetAndSwitchesBetweenSets()
    {
        MainForm f = shown(new MainForm("setA"));
        var menu = f.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
            .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
            .Single(m => m.Text.StartsWith("設定セットの切り替え"));
        var items = menu.DropDownItems.OfType<ToolStripMenuItem>().ToArray();
        // The default set comes first, then the listed sets in order.
        Assert.Equal(new[] { "デフォルト", "setA" }, items.Select(i => i.Text));
        Assert.Equal(new[] { false, true }, items.Select(i => i.Checked));
        Assert.Equal("setA", s.SettingsKey);

        items[0].PerformClick();
        Assert.Equal(new[] { true, false }, items.Select(i => i.Checked));
        Assert.Equal("", s.SettingsKey);
    }

    // Answers the next modal dialog of type T from the message loop that ShowDialog runs.
    static void whenShown<T>(Action<T> answer) where T : Form
    {
        // Disposing the timer before answering means the dialog is answered only once.
        var timer = new Timer { Interval = 50 };
        timer.Tick += delegate
        {
            T f = Application.OpenForms.OfType<T>().FirstOrDefault();
            if (f == null) return;
            timer.Dispose();
            answer(f);
        };
        timer.Start();
    }

    [Fact]
    public void DeletingTheSelectedSetSelectsTheDefaultSet()
    {
        MainForm f = shown(new MainForm("setA"));
        var items = f.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
            .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).ToArray();
        whenShown<AddDelConfigSetForm>(d =>
        {
            find<ListBox>(d, "listBoxNames").SelectedItem = "setA";
            find<Button>(d, "btnDel").PerformClick();
            find<Button>(d, "btnOk").PerformClick();
        });
        items.Single(m => m.Text.StartsWith("設定セットの追加・削除")).PerformClick();
        // Deleting the loaded set falls back to the default set, which is then the only checked
        // entry.
        Assert.Equal("", s.SettingsKey);
        var sets = items.Single(m => m.Text.StartsWith("設定セットの切り替え")).DropDownItems;
        Assert.True(((ToolStripMenuItem)sets.Cast<ToolStripItem>().Single()).Checked);
    }

    [Fact]
    public void EditingTheSetListSavesItWithTheDefaultSetsValues()
    {
        MainForm f = shown(new MainForm("setA"));
        var items = f.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
            .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).ToArray();
        // setA's values stand in memory (with Mono's one store, as a value not saved yet).
        s.CompressionOn = false;
        whenShown<AddDelConfigSetForm>(d =>
        {
            find<TextBox>(d, "textBoxName").Text = "setB";
            find<Button>(d, "btnAdd").PerformClick();
            find<Button>(d, "btnOk").PerformClick();
        });
        items.Single(m => m.Text.StartsWith("設定セットの追加・削除")).PerformClick();
        Assert.Equal("setA", s.SettingsKey);
        s.SettingsKey = "";
        s.Reload();
        Assert.Equal(new[] { "setA", "setB" }, s.ConfigSetNames.Cast<string>());
        // The false value was never saved, so the saved default set still has compression on.
        Assert.True(s.CompressionOn);
    }

    [Fact]
    public void ConfigFormSavesOnOkAndRevertsOnCancel()
    {
        ConfigForm f = shown(new ConfigForm(s));
        Assert.True(find<RadioButton>(f, "radioButtonKeyDerivePass").Checked);
        find<CheckBox>(f, "checkCompressionOn").Checked = false;
        // The checkbox writes through to the settings right away; closing without OK puts the old
        // value back.
        Assert.False(s.CompressionOn);
        f.Close();
        Assert.True(s.CompressionOn);

        f = shown(new ConfigForm(s));
        find<CheckBox>(f, "checkCompressionOn").Checked = false;
        ComboBox alg = find<ComboBox>(f, "comboKeyAlg");
        alg.SelectedIndex = 2;
        find<Button>(f, "btnOK").PerformClick();
        Assert.Equal(DialogResult.OK, f.DialogResult);
        s.Reload();
        Assert.False(s.CompressionOn);
        // Nothing changed the extension, so the saved value stays ".anc".
        Assert.Equal(".anc", s.TalterioExtention);
        Assert.Equal(alg.Items[2], s.ProtectionKeyAlgStr);
    }

    [Fact]
    public void WrapKeyConfigFormListsStoreCertificatesAndEditsTheList()
    {
        var cert = new X509Certificate2(Convert.FromBase64String(CertB64));
        var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        // Added to the user's own store so that the form lists it.
        store.Add(cert);
        store.Close();

        // A chosen certificate is listed while only valid ones are shown, so it can be deleted.
        var chosen = new WrapKeyList();
        chosen.add(new WrapKeyListItem(cert));
        using (var g = shown(new WrapKeyConfigForm(chosen, s)))
            Assert.Equal(cert.Subject, find<ListView>(g, "listViewWrapKeys").Items.Cast<ListViewItem>().Single().Text);

        var list = new WrapKeyList();
        var f = shown(new WrapKeyConfigForm(list, s));
        ListView certs = find<ListView>(f, "listViewCerts"), keys = find<ListView>(f, "listViewWrapKeys");
        // Only valid certificates are listed at first; unchecking the box lists the others too.
        Assert.DoesNotContain(certs.Items.Cast<ListViewItem>(), i => i.Text == cert.Subject);
        find<CheckBox>(f, "checkBoxShowOnlyValidCertificate").Checked = false;
        ListViewItem item = certs.Items.Cast<ListViewItem>().Single(i => i.Text == cert.Subject);
        Assert.Equal(4, item.ImageIndex);    // gray, no key

        item.Selected = true;
        find<Button>(f, "btnAddCert").PerformClick();
        Assert.Equal(WrapKeyListItem.Type.Cert, list.items.Single().type);
        Assert.Equal(cert.Subject, keys.Items.Cast<ListViewItem>().Single().Text);

        keys.Items[0].Selected = true;
        find<Button>(f, "btnDel").PerformClick();
        Assert.Empty(list.items);
        Assert.Equal(0, keys.Items.Count);
    }

    [Fact]
    public void WrapKeyConfigFormOkSavesTheEditedList()
    {
        var cert = new X509Certificate2(Convert.FromBase64String(CertB64));
        var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadWrite);
        store.Add(cert);
        store.Close();
        s.WrapKeyList = new WrapKeyList();
        whenShown<WrapKeyConfigForm>(f =>
        {
            find<CheckBox>(f, "checkBoxShowOnlyValidCertificate").Checked = false;
            find<ListView>(f, "listViewCerts").Items.Cast<ListViewItem>().Single(i => i.Text == cert.Subject).Selected = true;
            find<Button>(f, "btnAddCert").PerformClick();
            find<Button>(f, "btnOk").PerformClick();
        });
        // ShowDialog blocks here while whenShown answers the dialog from inside its loop.
        Assert.Equal(DialogResult.OK, new WrapKeyConfigForm(s.WrapKeyList, s).ShowDialog());
        s.Reload();
        Assert.Equal(cert.RawData, s.WrapKeyList.items.Single().certRawData);
    }

    [Fact]
    public void AddDelConfigSetFormAddsNewNamesAndDeletesSelectedOnes()
    {
        var names = new System.Collections.Specialized.StringCollection { "setA", "setB" };
        var f = shown(new AddDelConfigSetForm(names));
        TextBox name = find<TextBox>(f, "textBoxName");
        Button add = find<Button>(f, "btnAdd");
        // The blank name and the second "setA" are not added.
        foreach (string n in new[] { "setC", " ", "setA" }) {
            name.Text = n;
            add.PerformClick();
        }
        find<ListBox>(f, "listBoxNames").SelectedItem = "setA";
        find<Button>(f, "btnDel").PerformClick();
        Assert.Equal(new[] { "setB", "setC" }, f.getNewNames().Cast<string>());
        // The collection passed in keeps its two names; the edited names come only from
        // getNewNames.
        Assert.Equal(2, names.Count);
    }
}
