using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Serialization;
using ObnoDex;
using ObnoDex.Pack;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test, so each test gets its own root folder, and Dispose
/// removes that folder again.
/// </summary>
public class ObnoDexTests : IDisposable
{
    // The callback the test supplies: fixed answers, and a record of the overwrite questions.
    class TestCallBack : CallBackInterface
    {
        public string password;
        public AskOverwriteResult overwrite = AskOverwriteResult.Overwrite;
        public AskRetryResult retry = AskRetryResult.Cancell;
        public List<string> askedOverwrite = new List<string>();
        public bool isCancelled() { return false; }
        public void reportProgress(ProgressStatus status) { }
        public void reportProgress(string filename, int current, int total) { }
        public AskRetryResult askRetry(string fileOrDir, string msg) { return retry; }
        public AskOverwriteResult askOverWrite(string fileOrDir) { askedOverwrite.Add(fileOrDir); return overwrite; }
        public string getPassword() { return password; }
    }

    /// <summary>
    /// A GUID-named folder under the temp path keeps parallel runs, and folders left by failed
    /// runs, from sharing files.
    /// </summary>
    readonly string root = Path.Combine(Path.GetTempPath(), "obnodex-" + Guid.NewGuid().ToString("N"));
    readonly string src, pack;
    static readonly DateTime OldDate = new DateTime(2001, 2, 3, 4, 5, 6);

    public ObnoDexTests()
    {
        src = Path.Combine(root, "src");
        pack = Path.Combine(root, "test.anc");
        // This one call also creates tree and tree/sub; "empty" holds nothing, so it shows whether
        // file-less folders survive the round trip.
        Directory.CreateDirectory(Path.Combine(src, "tree", "sub", "empty"));
        File.WriteAllText(Path.Combine(src, "tree", "a.txt"), "alpha");
        // Seed 1 makes the 300000 bytes the same on every run, and that size spans many copy
        // buffers.
        byte[] big = new byte[300000];
        new Random(1).NextBytes(big);
        File.WriteAllBytes(Path.Combine(src, "tree", "sub", "b.bin"), big);
        // The date is set after the write, since writing a file resets it; OldDate lets a check
        // tell a restored date from a fresh one.
        File.SetLastWriteTime(Path.Combine(src, "tree", "a.txt"), OldDate);
    }

    public void Dispose()
    {
        // An IOException here, such as a file still held open, must not fail a test that has
        // already passed.
        try { Directory.Delete(root, true); } catch (IOException) { }
    }

    // Scans a folder as the program does: every folder and file with its path inside the archive.
    static void scan(DirectoryInfo dir, string path, List<PackageCreater.ImportFile> files, List<PackageCreater.ImportDir> dirs)
    {
        // Each folder is added before its contents, so every parent comes before its children in
        // dirs.
        dirs.Add(new PackageCreater.ImportDir(dir, path));
        foreach (FileInfo f in dir.GetFiles())
            files.Add(new PackageCreater.ImportFile(f, Path.Combine(path, f.Name)));
        foreach (DirectoryInfo d in dir.GetDirectories())
            scan(d, Path.Combine(path, d.Name), files, dirs);
    }

    /// <summary>
    /// The archive path is "tree", and when no wrap keys are given the list is empty, so the
    /// password is the only key.
    /// </summary>
    void create(TestCallBack cb, bool compression, WrapKeyList wrapKeys = null)
    {
        var files = new List<PackageCreater.ImportFile>();
        var dirs = new List<PackageCreater.ImportDir>();
        scan(new DirectoryInfo(Path.Combine(src, "tree")), "tree", files, dirs);
        new PackageCreater(cb, ProtectionKeyAlgorithm.AesManaged, wrapKeys ?? new WrapKeyList(), compression)
            .create(pack, files.ToArray(), dirs.ToArray());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PasswordArchiveExpandsToTheSameTree(bool compression)
    {
        create(new TestCallBack { password = "secret" }, compression);
        string dest = Path.Combine(root, "out");

        // The second argument true restores file dates; DatesAreLeftAloneUnlessAsked passes false
        // and checks the opposite.
        string top = new PackageExpander(new TestCallBack { password = "secret" }, true).exec(pack, dest);

        Assert.Equal("tree", top);
        Assert.Equal("alpha", File.ReadAllText(Path.Combine(dest, "tree", "a.txt")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(src, "tree", "sub", "b.bin")),
            File.ReadAllBytes(Path.Combine(dest, "tree", "sub", "b.bin")));
        Assert.True(Directory.Exists(Path.Combine(dest, "tree", "sub", "empty")));
        Assert.Equal(OldDate, File.GetLastWriteTime(Path.Combine(dest, "tree", "a.txt")));
    }

    [Fact]
    public void CompressedArchiveExpandsThroughSmallBuffers()
    {
        // The last compressed bytes are more than the rest of a 1 KB buffer holds.
        var s = ObnoDex.Properties.Settings.Default;
        // BuffSize is a shared setting, so the finally restores it for the tests that run after
        // this one.
        uint size = s.BuffSize;
        s.BuffSize = 1024;
        try { PasswordArchiveExpandsToTheSameTree(true); }
        finally { s.BuffSize = size; }
    }

    // An output whose first stream can't be opened, or takes no byte (a full disk).
    class Outputs : ObnoDex.AsyncStreamCopy.OStrFactoryIf
    {
        public bool failOpen, failWrite;
        public List<MemoryStream> made = new List<MemoryStream>();
        public Stream createNewOutputStream()
        {
            // failOpen clears itself after the first throw, so the stream opened on a retry
            // succeeds.
            if (failOpen) { failOpen = false; throw new IOException("locked"); }
            // Only the first stream made refuses writes; a stream reopened on a retry is a plain
            // MemoryStream.
            MemoryStream s = made.Count == 0 && failWrite ? new FullStream() : new MemoryStream();
            made.Add(s);
            return s;
        }
        public string getFileName() { return "out"; }
        public void close() { }
    }

    class FullStream : MemoryStream
    {
        public override void Write(byte[] buffer, int offset, int count) { throw new IOException("disk full"); }
    }

    // Copies each source as the jobs do, through two 16-byte buffers, on a thread that the test
    // gives ten seconds; returns what the copy threw.
    static Exception copy(TestCallBack cb, byte[] data, params Outputs[] outputs)
    {
        var s = ObnoDex.Properties.Settings.Default;
        // The settings go back as soon as the pipe is built, so no other test sees 2 × 16.
        uint num = s.BuffNum, size = s.BuffSize;
        s.BuffNum = 2;
        s.BuffSize = 16;
        var pipe = new ObnoDex.AsyncStreamCopy.CopyPipe(cb);
        s.BuffNum = num;
        s.BuffSize = size;
        Exception thrown = null;
        var t = new System.Threading.Thread(() =>
        {
            try
            {
                // When a copy throws, interrupt stops the pipe, and join in the finally waits for
                // its threads before the outcome is read.
                try { foreach (Outputs o in outputs) pipe.copyAsync(new MemoryStream(data), o); }
                catch (Exception) { pipe.interrupt(); throw; }
                finally { pipe.join(); }
            }
            catch (Exception e) { thrown = e; }
        }) { IsBackground = true };
        t.Start();
        // A deadlock fails the test after ten seconds instead of hanging the run; IsBackground
        // lets the process exit past a hung thread.
        Assert.True(t.Join(10000), "the copy hangs");
        return thrown;
    }

    [Fact]
    public void WriteErrorsFollowTheRetryAnswer()
    {
        // 160 bytes fill ten 16-byte buffers, so with only two buffers the reader has to wait on
        // the writer many times.
        byte[] data = new byte[160];
        new Random(3).NextBytes(data);

        // The default retry answer is Cancell, so a write error ends the whole copy.
        Assert.IsType<Exception_Cancelled>(copy(new TestCallBack(), data, new Outputs { failWrite = true }));

        // Skip passes over the rest of that file; the next file is copied whole.
        var next = new Outputs();
        // With Skip, the failed file throws nothing, and copying goes on with the next output.
        Assert.Null(copy(new TestCallBack { retry = AskRetryResult.Skip }, data, new Outputs { failWrite = true }, next));
        Assert.Equal(data, next.made.Single().ToArray());

        // A retry gets all the data only while none was taken for the failed stream.
        var reopened = new Outputs { failOpen = true };
        // Opening fails before any byte is read from the source, so the retry still gets all 160
        // bytes.
        Assert.Null(copy(new TestCallBack { retry = AskRetryResult.Retry }, data, reopened));
        Assert.Equal(data, reopened.made.Single().ToArray());
        // Here the failed write had already taken data from the source, so a retry can't deliver
        // it whole.
        Assert.IsType<Exception_Unknown>(copy(new TestCallBack { retry = AskRetryResult.Retry }, data, new Outputs { failWrite = true }));
    }

    [Fact]
    public void DatesAreLeftAloneUnlessAsked()
    {
        create(new TestCallBack { password = "secret" }, true);
        string dest = Path.Combine(root, "out");
        new PackageExpander(new TestCallBack { password = "secret" }, false).exec(pack, dest);
        // With false, the file keeps the time it was written during expansion.
        Assert.NotEqual(OldDate, File.GetLastWriteTime(Path.Combine(dest, "tree", "a.txt")));
    }

    [Fact]
    public void KeyErrorsEndInTheirExceptions()
    {
        create(new TestCallBack { password = "secret" }, true);
        string dest = Path.Combine(root, "out");
        Assert.Throws<Exception_FailKeyRestore>(
            () => new PackageExpander(new TestCallBack { password = "wrong" }, false).exec(pack, dest));
        // The wrong password is refused before any file is written.
        Assert.False(File.Exists(Path.Combine(dest, "tree", "a.txt")));

        // An empty password with an empty wrap key list leaves nothing to protect the key with.
        Assert.Throws<Exception_NoWrapKey>(() => create(new TestCallBack { password = "" }, true));
    }

    [Fact]
    public void CertificateOnlyArchiveExpandsThroughTheCertificateInTheStore()
    {
        // A PKCS#12 file as TalterioCertGen writes it, put into CurrentUser/My with its key by certmgr.
        string pfx = Path.Combine(root, "user.pfx");
        using (var form = new Talterio.CertGen.MainForm())
            CertGenTests.Call(form, "genSelfSignPkcs12", new X500DistinguishedName("CN=ObnoDexTest"), "pass", pfx);
        // Checking the exit code makes a failed import show up here rather than later as a decrypt
        // failure.
        var certmgr = Process.Start(new ProcessStartInfo("certmgr", "-add -c -p pass My " + pfx) { UseShellExecute = false });
        certmgr.WaitForExit();
        Assert.Equal(0, certmgr.ExitCode);
        var cert = new X509Certificate2(pfx, "pass");
        var wrapKeys = new WrapKeyList();
        // Only the raw certificate, without its private key, goes into the list, so expansion has
        // to find the key in the store.
        wrapKeys.add(new WrapKeyListItem(new X509Certificate2(cert.RawData)));
        create(new TestCallBack(), true, wrapKeys);
        string dest = Path.Combine(root, "out");

        // The callback gives no password, so the certificate is the only way to the key.
        new PackageExpander(new TestCallBack(), false).exec(pack, dest);

        Assert.Equal("alpha", File.ReadAllText(Path.Combine(dest, "tree", "a.txt")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(src, "tree", "sub", "b.bin")),
            File.ReadAllBytes(Path.Combine(dest, "tree", "sub", "b.bin")));
    }

    [Fact]
    public void EntryLeavingTheDestinationIsRefused()
    {
        FileInfo f = new FileInfo(Path.Combine(src, "tree", "a.txt"));
        new PackageCreater(new TestCallBack { password = "p" }, ProtectionKeyAlgorithm.AesManaged, new WrapKeyList(), true)
            .create(pack, new[] { new PackageCreater.ImportFile(f, Path.Combine("..", "escaped.txt")) },
                new PackageCreater.ImportDir[0]);
        string dest = Path.Combine(root, "out");

        Assert.Throws<IOException>(() => new PackageExpander(new TestCallBack { password = "p" }, false).exec(pack, dest));
        // The entry is refused before anything is written outside dest.
        Assert.False(File.Exists(Path.Combine(root, "escaped.txt")));
    }

    [Fact]
    public void ExistingFilesFollowTheOverwriteAnswer()
    {
        create(new TestCallBack { password = "secret" }, true);
        string dest = Path.Combine(root, "out");
        string a = Path.Combine(dest, "tree", "a.txt");
        new PackageExpander(new TestCallBack { password = "secret" }, false).exec(pack, dest);

        File.WriteAllText(a, "changed");
        var skip = new TestCallBack { password = "secret", overwrite = AskOverwriteResult.Skip };
        new PackageExpander(skip, false).exec(pack, dest);
        Assert.Equal("changed", File.ReadAllText(a));
        // Skip still asks the question first; the callback records the full destination path.
        Assert.Contains(a, skip.askedOverwrite);

        // The default answer, Overwrite, puts the archived content back.
        new PackageExpander(new TestCallBack { password = "secret" }, false).exec(pack, dest);
        Assert.Equal("alpha", File.ReadAllText(a));

        // Cancell, given at the first existing file, ends the expansion with an exception.
        Assert.Throws<Exception_Cancelled>(() => new PackageExpander(
            new TestCallBack { password = "secret", overwrite = AskOverwriteResult.Cancell }, false).exec(pack, dest));
    }

    [Fact]
    public void Version1PackageOpensThroughTheFallback()
    {
        // A version-1 package laid out as the V1 reader reads it: plain parameters and key list,
        // the content list and the content encrypted with the password-derived key.
        byte[] salt = new byte[16];
        new Random(2).NextBytes(salt);
        var key = new AesManaged();
        // The derived key's IV becomes the content-list IV, which is kept in v1Param before a new
        // IV is generated.
        new DeriveKeyParam(salt).deriveKey(key, "v1pass");
        var v1Param = new ObnoDex.V1.PackageParam(false) { contentIv = key.IV };
        var contents = new ContentInfoList("/content");
        ContentInfo info = contents.addContentInfo("old.txt", new FileInfo(Path.Combine(src, "tree", "a.txt")));
        // The file content gets its own IV, saved in info, and key.IV is set back before the
        // content list is written.
        key.GenerateIV();
        info.iv = key.IV;
        var keys = new ObnoDex.V1.EnvelopedKeyList();
        var envKey = new ObnoDex.V1.EnvelopedKey { type = ObnoDex.V1.EnvelopedKey.Type.PasswordDerived };
        envKey.properties.Add(new ObnoDex.V1.EnvelopedKeyProperty
        {
            propKey = EnvelopedKeyProperty.Key.PasswordSalt, propValue = Convert.ToBase64String(salt)
        });
        keys.envelopedKeys.Add(envKey);

        using (Package p = Package.Open(pack, FileMode.Create))
        {
            writePart(p, info.getUri(), key, Encoding.UTF8.GetBytes("from v1"));
            key.IV = v1Param.contentIv;
            writePart(p, new Uri("/cipher_info/content_info.bin", UriKind.Relative), key, xml(contents));
            // The key list and the parameters are written without encryption (null key).
            writePart(p, new Uri("/cipher_info/enveloped_keys.bin", UriKind.Relative), null, xml(keys));
            writePart(p, new Uri("/package_param.xml", UriKind.Relative), null, xml(v1Param));
        }
        string dest = Path.Combine(root, "out");

        new PackageExpander(new TestCallBack { password = "v1pass" }, false).exec(pack, dest);

        Assert.Equal("from v1", File.ReadAllText(Path.Combine(dest, "old.txt")));
    }

    static byte[] xml<T>(T o)
    {
        var ms = new MemoryStream();
        new XmlSerializer(typeof(T)).Serialize(ms, o);
        return ms.ToArray();
    }

    static void writePart(Package p, Uri uri, SymmetricAlgorithm key, byte[] data)
    {
        using (Stream s = p.CreatePart(uri, "application/octet-stream").GetStream())
        {
            // Closing the CryptoStream writes the final padded block; without it the part would
            // lose its last bytes.
            Stream o = key == null ? s : new CryptoStream(s, key.CreateEncryptor(), CryptoStreamMode.Write);
            o.Write(data, 0, data.Length);
            o.Close();
        }
    }
}
