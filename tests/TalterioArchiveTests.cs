using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using ObnoDex;
using Talterio;
using Xunit;

public class TalterioArchiveTests : IDisposable
{
    readonly string root = Path.Combine(Path.GetTempPath(), "talterio-" + Guid.NewGuid().ToString("N"));
    readonly string tree, pack, dest;
    /// <summary>
    /// A fresh Settings instance rather than Default, so the archive runs use only the values set
    /// here.
    /// </summary>
    readonly Talterio.Properties.Settings settings = new Talterio.Properties.Settings();
    readonly List<string> messages = new List<string>();   // texts of the MsgBoxes the run showed
    /// <summary>
    /// A MsgBox that has no button with this text gets its OK pressed instead.
    /// </summary>
    string press = "OK(&O)";                                // the button pressed on them
    static readonly DateTime OldDate = new DateTime(2001, 2, 3, 4, 5, 6);

    public TalterioArchiveTests()
    {
        tree = Path.Combine(root, "tree");
        pack = tree + ".anc";
        dest = Path.Combine(root, "out");
        Directory.CreateDirectory(Path.Combine(tree, "sub", "empty"));
        // dest starts out empty, so the tests can check that nothing was written to it.
        Directory.CreateDirectory(dest);
        File.WriteAllText(Path.Combine(tree, "a.txt"), "alpha");
        File.WriteAllText(Path.Combine(tree, "sub", "b.txt"), "beta");
        File.SetLastWriteTime(Path.Combine(tree, "a.txt"), OldDate);
        settings.UsePasswordDerive = true;
        settings.AskWrapKeyAtCreate = false;
        settings.WrapKeyList = new WrapKeyList();
        settings.OverwriteOnExpand = false;
        settings.RestoreFileDate = true;
        settings.OpenDirAfterExpand = false;
    }

    public void Dispose()
    {
        try { Directory.Delete(root, true); } catch (IOException) { }
    }

    // Runs show() in a message loop and answers each dialog the run opens (MsgBoxes are recorded
    // and closed), as a person at the window would.
    void run(Action show, Action<Form> answer)
    {
        // The Forms timer ticks only on this thread, while the message loop that ShowDialog runs
        // is pumping.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        var seen = new HashSet<Form>();
        Exception failed = null;
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += delegate
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                // The progress and main forms are left to the run, and seen makes sure each dialog
                // is answered only once.
                if (f is ProgressForm || f is MainForm || !seen.Add(f)) continue;
                // The answer is posted to run after the tick returns, not inside it.
                f.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        if (f is MsgBox)
                        {
                            messages.Add(string.Join("\n", all<Label>(f).Select(l => l.Text)));
                            all<Button>(f).First(b => b.Text == press || b.Text == "OK(&O)").PerformClick();
                        }
                        else answer(f);
                    }
                    catch (Exception ex)
                    {
                        // The first failure is kept, and closing the dialog lets the modal run end
                        // instead of waiting forever.
                        failed = failed ?? ex;
                        f.Close();
                    }
                });
            }
        };
        timer.Start();
        try { show(); } finally { timer.Dispose(); }
        // A failure is rethrown only after show returns, so it reaches the test thread.
        if (failed != null) throw new Exception("answering " + failed.Message, failed);
    }

    /// <summary>
    /// libc's link makes a hard link, so this is available on Unix only.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("libc")]
    static extern int link(string oldPath, string newPath);

    static IEnumerable<T> all<T>(Control c) where T : Control
    {
        // Controls inside nested containers are found too, not only the form's direct children.
        return c.Controls.OfType<T>().Concat(c.Controls.Cast<Control>().SelectMany(all<T>));
    }

    // Types the passwords into the dialog's boxes in order and presses its button.
    static Action<Form> type(params string[] passes)
    {
        return f =>
        {
            var boxes = all<TextBox>(f).OrderBy(b => b.TabIndex).ToArray();
            // Boxes are filled in tab order, and passes needs at least one entry per box.
            for (int i = 0; i < boxes.Length; i++) boxes[i].Text = passes[i];
            all<Button>(f).First(b => b.Text.StartsWith("OK")).PerformClick();
        };
    }

    void archive(Action<Form> answer)
    {
        run(() => new ArchiveProgressForm(null, true, new[] { tree }, pack, settings).ShowDialog(), answer);
    }

    void expand(Action<Form> answer)
    {
        run(() => new ExpandProgressForm(null, true, pack, dest, settings).ShowDialog(), answer);
    }

    [Fact]
    public void PasswordArchiveExpandsToTheSameTreeAndOriginalsAreDeleted()
    {
        settings.DeleteAfterArchived = true;
        settings.ZeroClearBeforeDeleteFile = true;
        // A second name for a.txt keeps what was written to it before it was deleted.
        link(Path.Combine(tree, "a.txt"), Path.Combine(root, "a.link"));
        int asked = 0;
        archive(f =>
        {
            Assert.IsType<PasswordForCreateForm>(f);
            asked++;
            type("pw", "typo")(f);     // the confirmation differs: warned, asked again
            // The mismatch warning leaves the same dialog open, so it is answered twice but
            // counted once.
            type("pw", "pw")(f);
        });
        Assert.Equal(1, asked);
        Assert.Contains(messages, m => m.Contains("パスワードが一致しません"));
        Assert.True(File.Exists(pack));
        Assert.False(Directory.Exists(tree));
        // Before deleting, the zero fill wrote five zero bytes over "alpha", and the hard link
        // still sees them.
        Assert.Equal(new byte[5], File.ReadAllBytes(Path.Combine(root, "a.link")));

        expand(type("pw"));

        Assert.Equal("alpha", File.ReadAllText(Path.Combine(dest, "tree", "a.txt")));
        Assert.Equal("beta", File.ReadAllText(Path.Combine(dest, "tree", "sub", "b.txt")));
        Assert.True(Directory.Exists(Path.Combine(dest, "tree", "sub", "empty")));
        Assert.Equal(OldDate, File.GetLastWriteTime(Path.Combine(dest, "tree", "a.txt")));
        // That one message is the mismatch warning; expansion shows none.
        Assert.Single(messages);
    }

    [Fact]
    public void RandomKeyWrappedByAKeyContainerExpandsWithoutAPassword()
    {
        settings.UsePasswordDerive = false;
        // Using the named container's key creates it before it is added as a wrap key.
        new RSACryptoServiceProvider(new CspParameters(1, null, "TalterioTest")).ExportParameters(false);
        settings.WrapKeyList.add(new WrapKeyListItem(new CspParameters(1, null, "TalterioTest")));
        settings.ProtectionKeyAlgStr = "3DES(Cryptographic Service Provider実装)";
        archive(f => Assert.True(false, "no dialog expected: " + f));
        expand(f => Assert.True(false, "no dialog expected: " + f));
        Assert.Empty(messages);
        Assert.Equal("beta", File.ReadAllText(Path.Combine(dest, "tree", "sub", "b.txt")));
        // DeleteAfterArchived is not set, so the source tree stays.
        Assert.True(Directory.Exists(tree));
    }

    [Fact]
    public void ChooserAtCreateGoesOnWithOkAndStopsWithCancel()
    {
        settings.AskWrapKeyAtCreate = true;
        Action<Form> chooser(string button) => f =>
        {
            if (f is WrapKeyConfigForm) all<Button>(f).First(b => b.Text.StartsWith(button)).PerformClick();
            else type("pw", "pw")(f);
        };
        // Cancelling the chooser stops before the password is asked for and before any archive
        // exists.
        archive(chooser("キャンセル"));
        Assert.Contains("処理を中止しました", messages.Single());
        Assert.False(File.Exists(pack));

        archive(chooser("OK"));
        expand(type("pw"));
        Assert.Equal("alpha", File.ReadAllText(Path.Combine(dest, "tree", "a.txt")));
    }

    [Fact]
    public void WrongPasswordOrCancelWritesNothing()
    {
        archive(type("pw", "pw"));

        // Reported (as a key failure, or now and then as unreadable data when the wrong key
        // happens to decrypt to valid padding) and nothing is written.
        expand(type("wrong"));
        Assert.Single(messages);
        // Cancelling the password dialog ends the run with the same stop message.
        expand(f => all<Button>(f).First(b => b.Text.StartsWith("キャンセル")).PerformClick());
        Assert.Contains("処理を中止しました", messages.Last());
        // Neither the wrong password nor the cancel left anything in dest.
        Assert.Empty(Directory.GetFileSystemEntries(dest));
    }

    [Fact]
    public void OverwriteAllIsAskedOnce()
    {
        archive(type("pw", "pw"));
        expand(type("pw"));
        File.WriteAllText(Path.Combine(dest, "tree", "a.txt"), "changed");
        File.WriteAllText(Path.Combine(dest, "tree", "sub", "b.txt"), "changed");
        press = "全置換(&A)";
        expand(type("pw"));
        // The all-replace answer covers both existing files, so the question is shown only once.
        Assert.Single(messages, m => m.Contains("既に存在します"));
        Assert.Equal("alpha", File.ReadAllText(Path.Combine(dest, "tree", "a.txt")));
        Assert.Equal("beta", File.ReadAllText(Path.Combine(dest, "tree", "sub", "b.txt")));
    }

    [Fact]
    public void MixedDropIsRefused()
    {
        var form = new MainForm("");
        string archive = tree + Talterio.Properties.Settings.Default.TalterioExtention;
        // The two kinds are refused by name alone; this archive path doesn't even exist.
        run(() => form.doArchiveOrExpand(new[] { archive, Path.Combine(tree, "a.txt") }, true), f => { });
        Assert.Contains("混在しています", messages.Single());
        Assert.Empty(Directory.GetFileSystemEntries(dest));
    }

    [Fact]
    public void ScannerScansFillsAndDeletes()
    {
        var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        var scanner = new FileScanner(worker);
        string loose = Path.Combine(root, "loose.bin");
        File.WriteAllBytes(loose, new byte[] { 9, 9, 9, 9, 9 });
        scanner.scan(new[] { tree, loose });
        // Paths are relative to the parent of each given item.
        Assert.Equal(new[] { "loose.bin", Path.Combine("tree", "a.txt"), Path.Combine("tree", "sub", "b.txt") },
            scanner.files.Select(f => f.path).OrderBy(p => p));
        Assert.Equal(new[] { "tree", Path.Combine("tree", "sub"), Path.Combine("tree", "sub", "empty") },
            scanner.dirs.Select(d => d.dirInfo.path).OrderBy(p => p));

        Assert.True(scanner.fillFiles(new byte[] { 1, 2 }));
        // The pattern repeats to the file's length: five bytes of {1,2} give 1,2,1,2,1.
        Assert.Equal(new byte[] { 1, 2, 1, 2, 1 }, File.ReadAllBytes(loose));

        // A file that came after the scan is kept, and so are the folders holding it.
        File.WriteAllText(Path.Combine(tree, "sub", "new.txt"), "new");
        Assert.True(scanner.deleteDirAndFiles());
        Assert.False(File.Exists(loose) || File.Exists(Path.Combine(tree, "a.txt")));
        Assert.False(Directory.Exists(Path.Combine(tree, "sub", "empty")));
        Assert.True(File.Exists(Path.Combine(tree, "sub", "new.txt")));

        Directory.CreateDirectory(Path.Combine(root, "none"));
        // A folder with no files at all is refused.
        Assert.Throws<InvalidDataException>(() => scanner.scan(new[] { Path.Combine(root, "none") }));

        // Every folder given is deleted, not only the last one.
        scanner = new FileScanner(worker);
        // Allowed together because sub holds b.txt; the empty folder "none" comes along too.
        scanner.scan(new[] { Path.Combine(tree, "sub"), Path.Combine(root, "none") });
        File.Delete(Path.Combine(tree, "sub", "new.txt"));
        Assert.True(scanner.deleteDirAndFiles());
        Assert.False(Directory.Exists(Path.Combine(tree, "sub")) || Directory.Exists(Path.Combine(root, "none")));
    }
}
