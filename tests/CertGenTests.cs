using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Talterio.CapiLib;
using Talterio.CertGen;
using Xunit;

public class CertGenTests
{
    const string Enhanced = "Microsoft Enhanced Cryptographic Provider v1.0";

    /// <summary>
    /// Reaches MainForm's private instance methods, and rethrows the inner exception so callers see
    /// the method's own exception type.
    /// </summary>
    internal static object Call(MainForm form, string name, params object[] args)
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
                // The test certificates name no revocation source, and the root is trusted nowhere
                // but ExtraStore.
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
                chain.ChainPolicy.ExtraStore.Add(root);
                // Build needs the user signature to verify against the root in ExtraStore.
                Assert.True(chain.Build(user));
            }
            finally
            {
                KeyContainer.deleteContainer(Enhanced, rootKey.param.KeyContainerName);
                KeyContainer.deleteContainer(Enhanced, userKey.param.KeyContainerName);
            }
        }
    }

    // Opens the PKCS#12 file with its password and checks that the subject's certificate carries
    // its own private key; returns every certificate in it.
    static X509Certificate2[] OpenPkcs12(string file, string subject)
    {
        var certs = new X509Certificate2Collection();
        // The password matches the one given to the generator calls.
        certs.Import(file, "pass", X509KeyStorageFlags.Exportable);
        var user = certs.Cast<X509Certificate2>().Single(c => c.Subject == subject);
        Assert.True(user.HasPrivateKey);
        // Equal moduli show the private key belongs to this certificate.
        Assert.Equal(((RSA)user.PublicKey.Key).ExportParameters(false).Modulus,
                     ((RSA)user.PrivateKey).ExportParameters(false).Modulus);
        return certs.Cast<X509Certificate2>().ToArray();
    }

    [Fact]
    public void Pkcs12FilesHoldTheUsersKeyAndLeaveNoKeyContainerBehind()
    {
        // Compared at the end: the generators must delete every key container they create.
        string[] before = Containers();
        // GetTempFileName creates the file empty, so it already exists when the generators write
        // to it.
        string file = System.IO.Path.GetTempFileName();
        using (var form = new MainForm())
        {
            Call(form, "genSelfSignPkcs12", new X500DistinguishedName("CN=Self"), "pass", file);
            // A self-signed file holds exactly one certificate.
            Assert.Single(OpenPkcs12(file, "CN=Self"));

            // Mono 6.8 exports only the last certificate of a collection, so the root (first)
            // is not in the file here; its thumbprint is the one returned for the message box.
            var thumbprint = (string)Call(form, "genPkcs12WithRoot", new X500DistinguishedName("CN=User"), new X500DistinguishedName("CN=Root"), "pass", file);
            var user = OpenPkcs12(file, "CN=User").First(c => c.Subject == "CN=User");
            Assert.Equal("CN=Root", user.Issuer);
            // Forty uppercase hex digits, the form of X509Certificate2.Thumbprint.
            Assert.Matches("^[0-9A-F]{40}$", thumbprint);
            // The thumbprint returned is the root's, not the user's.
            Assert.NotEqual(user.Thumbprint, thumbprint);
        }
        System.IO.File.Delete(file);
        Assert.Equal(before.OrderBy(n => n), Containers().OrderBy(n => n));
    }
}
