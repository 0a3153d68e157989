using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Talterio.CapiLib;
using Talterio.CertGen;
using Xunit;

public class CertGenTests
{
    const string Enhanced = "Microsoft Enhanced Cryptographic Provider v1.0";

    static object Call(MainForm form, string name, params object[] args)
    {
        try
        {
            return typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    static string[] Containers()
    {
        return KeyContainer.enumContainers(Enhanced, 1, false).Select(c => c.KeyContainerName).ToArray();
    }

    [Fact]
    public void RootIssuesAUserCertificateAsTheFormDoes()
    {
        using (var form = new MainForm())
        {
            var rootDn = new X500DistinguishedName("CN=TestRoot, DC=Talterio, C=JP");
            var userDn = new X500DistinguishedName("CN=TestUser, DC=Talterio, C=JP");
            var rootKey = (KeyContainer)Call(form, "genKeyCont", false);
            var userKey = (KeyContainer)Call(form, "genKeyCont", true);
            try
            {
                var root = (X509Certificate2)Call(form, "genCert", rootDn, rootDn, rootKey, rootKey, true);
                var user = (X509Certificate2)Call(form, "genCert", userDn, rootDn, userKey, rootKey, false);

                Assert.Equal(rootDn.Name, user.Issuer);
                Assert.Equal(userDn.Name, user.Subject);
                Assert.True(root.Extensions.OfType<X509BasicConstraintsExtension>().Single().CertificateAuthority);
                Assert.False(user.Extensions.OfType<X509BasicConstraintsExtension>().Single().CertificateAuthority);
                Assert.Equal(X509KeyUsageFlags.DataEncipherment, user.Extensions.OfType<X509KeyUsageExtension>().Single().KeyUsages);
                Assert.Equal(2048, user.PublicKey.Key.KeySize);
                var chain = new X509Chain();
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                chain.ChainPolicy.ExtraStore.Add(root);
                Assert.True(chain.Build(user));
            }
            finally
            {
                KeyContainer.deleteContainer(Enhanced, rootKey.param.KeyContainerName);
                KeyContainer.deleteContainer(Enhanced, userKey.param.KeyContainerName);
            }
        }
    }

    [Fact]
    public void Pkcs12RunsLeaveNoKeyContainerBehind()
    {
        string[] before = Containers();
        string file = System.IO.Path.GetTempFileName();
        using (var form = new MainForm())
        {
            try { Call(form, "genSelfSignPkcs12", new X500DistinguishedName("CN=Self"), "pass", file); }
            catch (PlatformNotSupportedException) { }
            try { Call(form, "genPkcs12WithRoot", new X500DistinguishedName("CN=User"), new X500DistinguishedName("CN=Root"), "pass", file); }
            catch (PlatformNotSupportedException) { }
        }
        Assert.Equal(before.OrderBy(n => n), Containers().OrderBy(n => n));
    }
}
