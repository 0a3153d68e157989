using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using ObnoDex;
using Xunit;

// Settings.Default is shared by every test class, and the RNDCryptProvider test changes it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CspCallBack : CallBackInterface
{
    public string Pass;
    public bool isCancelled() { return false; }
    public void reportProgress(ProgressStatus status) { }
    public void reportProgress(string filename, int current, int total) { }
    /// <summary>
    /// Any retry prompt cancels and existing files are always overwritten, so no test waits on
    /// input.
    /// </summary>
    public AskRetryResult askRetry(string fileOrDir, string msg) { return AskRetryResult.Cancell; }
    public AskOverwriteResult askOverWrite(string fileOrDir) { return AskOverwriteResult.Overwrite; }
    /// <summary>
    /// Pass is null unless a test sets it.
    /// </summary>
    public string getPassword() { return Pass; }
}

public class CspTests
{
    const string Strong = "Microsoft Strong Cryptographic Provider";

    [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool CryptAcquireContextW(out IntPtr prov, string container, string provider, uint type, uint flags);
    [DllImport("Advapi32.dll", SetLastError = true)]
    static extern bool CryptReleaseContext(IntPtr prov, uint flags);

    // Creates (CRYPT_NEWKEYSET) or deletes (CRYPT_DELETEKEYSET) a key container, as the suite's CapiLib does.
    static CspParameters CspContainer(string name, uint flags = 8)
    {
        IntPtr h;
        Assert.True(CryptAcquireContextW(out h, name, Strong, 1, flags), "error " + Marshal.GetLastWin32Error());
        // Releasing the handle leaves a created container in place.
        if (h != IntPtr.Zero) CryptReleaseContext(h, 0);
        return new CspParameters(1, Strong, name);
    }

    static string NewName() { return "CspTest-" + Guid.NewGuid(); }

    [Fact]
    public void ProvidersAreTheRsaOnesAndFoundByName()
    {
        CspParameters[] provs = CspUtil.enumProviders();
        Assert.Contains(provs, p => p.ProviderName == Strong && p.ProviderType == 1);
        Assert.Contains(provs, p => p.ProviderName == "Microsoft Enhanced RSA and AES Cryptographic Provider" && p.ProviderType == 24);
        Assert.All(provs, p => Assert.True(p.ProviderType == 1 || p.ProviderType == 24));
        Assert.Equal(24, CspUtil.getCspParamFromName("Microsoft Enhanced RSA and AES Cryptographic Provider").ProviderType);
        Assert.Throws<Exception_NotFoundCsp>(() => CspUtil.getCspParamFromName("No Such Provider"));
    }

    [Fact]
    public void ContainersAreListedCheckedAndFoundByKey()
    {
        string name = NewName();
        CspParameters csp = CspContainer(name);
        // A container without a key still passes the check.
        CspUtil.checkKeyContainer(csp);
        CspParameters prov = CspUtil.getCspParamFromName(Strong);
        Assert.Contains(CspUtil.enumContainers(prov, false), c => c.KeyContainerName == name);
        // Listing keyed containers makes no key in one that has none.
        Assert.DoesNotContain(CspUtil.enumContainers(prov, true), c => c.KeyContainerName == name);

        string pub;
        // Exporting from a keyless container opened by name makes a key there and persists it,
        // which is why the keyed listing now shows it.
        using (var rsa = new RSACryptoServiceProvider(csp)) pub = rsa.ToXmlString(false);
        Assert.Contains(CspUtil.enumContainers(prov, true), c => c.KeyContainerName == name);
        // findKey finds the container from its public key XML.
        Assert.Equal(name, CspUtil.findKey(pub).KeyContainerName);
        // A key made in memory is in no container, so the result is null.
        Assert.Null(CspUtil.findKey(new RSACryptoServiceProvider(512).ToXmlString(false)));

        CspContainer(name, 0x10);
        Assert.DoesNotContain(CspUtil.enumContainers(prov, false), c => c.KeyContainerName == name);
        Assert.Throws<Exception_NotFoundKeyContainer>(() => CspUtil.checkKeyContainer(csp));
    }

    static string Pack(string dir, CspParameters csp, string pass = null)
    {
        string src = Path.Combine(dir, "a.txt"), pack = Path.Combine(dir, Guid.NewGuid() + ".pak");
        File.WriteAllText(src, "hello csp");
        var keys = new WrapKeyList();
        keys.add(new WrapKeyListItem(csp));
        new PackageCreater(new CspCallBack { Pass = pass }, ProtectionKeyAlgorithm.AesManaged, keys, true)
            .create(pack, new[] { new PackageCreater.ImportFile(new FileInfo(src), "a.txt") }, new PackageCreater.ImportDir[0]);
        return pack;
    }

    static string Expand(string pack)
    {
        string dest = pack + ".out";
        Directory.CreateDirectory(dest);
        // No password is set for expansion.
        new PackageExpander(new CspCallBack(), false).exec(pack, dest);
        return File.ReadAllText(Path.Combine(dest, "a.txt"));
    }

    [Fact]
    public void ContainerWrappedArchiveExpandsThroughItsKey()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), NewName())).FullName;
        string a = NewName(), b = NewName();
        CspParameters csp = CspContainer(a);
        string pack = Pack(dir, csp);
        Assert.Equal("hello csp", Expand(pack));

        // The named container is gone, but another one holds the same key.
        CspParameters other = CspContainer(b);
        var rsa = new RSACryptoServiceProvider(other);
        // Copies the private key from a into b.
        rsa.ImportParameters(new RSACryptoServiceProvider(csp).ExportParameters(true));
        // Keeps the imported key in b after rsa is gone.
        rsa.PersistKeyInCsp = true;
        // With a deleted, expansion can succeed only by finding the key in b.
        CspContainer(a, 0x10);
        Assert.Equal("hello csp", Expand(pack));

        CspContainer(b, 0x10);
        // No container holds the key now, so restoring it fails.
        Assert.Throws<Exception_FailKeyRestore>(() => Expand(pack));
    }

    [Fact]
    public void RndCryptProviderSettingNamesTheRandomProvider()
    {
        var s = ObnoDex.Properties.Settings.Default;
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), NewName())).FullName;
        CspParameters csp = CspContainer(NewName());
        try
        {
            s.RNDCryptProvider = "Microsoft Enhanced RSA and AES Cryptographic Provider";
            // An archive made while the setting names an existing provider still expands.
            Assert.Equal("hello csp", Expand(Pack(dir, csp)));
            s.RNDCryptProvider = "No Such Provider";
            Assert.Throws<Exception_NotFoundCsp>(() => Pack(dir, csp));
            // With a password the failure must come from DeriveKeyParam, shown by its frame in the
            // stack trace.
            Assert.Contains("DeriveKeyParam", Assert.Throws<Exception_NotFoundCsp>(() => Pack(dir, csp, "pass")).StackTrace);
        }
        finally
        {
            // Reset even on failure, since other tests read the same settings.
            s.RNDCryptProvider = "";
        }
    }
}
