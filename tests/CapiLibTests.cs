using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Talterio.CapiLib;
using Xunit;

public class CapiLibTests
{
    const string Enhanced = "Microsoft Enhanced Cryptographic Provider v1.0";

    static string NewName() { return "CapiLibTest-" + Guid.NewGuid(); }

    static RSAParameters PublicKey(CspParameters p)
    {
        using (var rsa = new RSACryptoServiceProvider(p)) return rsa.ExportParameters(false);
    }

    // Reads the DER header at pos: returns where the content starts and moves pos past the element.
    static int Next(byte[] d, ref int pos)
    {
        // A length byte above 0x80 gives the count of length bytes that follow: 30 82 01 2C makes
        // hdr 4 and len 300, so content starts at pos+4 and pos moves to pos+304.
        int len = d[pos + 1], hdr = 2;
        if (len > 0x80) { hdr += len & 0x7f; len = 0; for (int i = 2; i < hdr; i++) len = len << 8 | d[pos + i]; }
        int content = pos + hdr;
        pos = content + len;
        return content;
    }

    // Checks the certificate's sha1RSA signature over its TBSCertificate with the given public key.
    static void AssertSignedBy(X509Certificate2 cert, RSAParameters key)
    {
        byte[] d = cert.RawData;
        int pos = 0;
        // Assigning the content start steps into the outer Certificate SEQUENCE, so pos lands on
        // the TBSCertificate.
        pos = Next(d, ref pos);
        int tbs = pos;
        Next(d, ref pos);
        // The signed bytes are the whole TBSCertificate element, its tag and length included.
        byte[] tbsBytes = d.Skip(tbs).Take(pos - tbs).ToArray();
        // Skips the signatureAlgorithm.
        Next(d, ref pos);
        // The +1 skips the BIT STRING's unused-bits byte, leaving only the signature.
        int sig = Next(d, ref pos) + 1;
        byte[] sigBytes = d.Skip(sig).Take(pos - sig).ToArray();
        using (var rsa = new RSACryptoServiceProvider())
        {
            rsa.ImportParameters(key);
            Assert.True(rsa.VerifyData(tbsBytes, new SHA1CryptoServiceProvider(), sigBytes));
        }
    }

    [Fact]
    public void ContainerIsCreatedOpenedAndDeleted()
    {
        string name = NewName();
        using (KeyContainer kc = KeyContainer.createNewContainer(Enhanced, name))
        {
            // Provider type 0 is resolved from the provider's name.
            Assert.Equal(1, kc.param.ProviderType);
            // A nonzero handle means the container was really opened.
            Assert.NotEqual(0ul, kc.hndl);
        }
        // The name is still taken after dispose, so a second create fails.
        Assert.Throws<Exception_KeyContainerAlreadyExists>(() => KeyContainer.createNewContainer(Enhanced, name));
        using (KeyContainer kc = KeyContainer.openContainer(Enhanced, name)) Assert.Equal(name, kc.param.KeyContainerName);
        KeyContainer.deleteContainer(Enhanced, name);
        Assert.Throws<Exception_NotFoundKeyContainer>(() => KeyContainer.openContainer(Enhanced, name));
        Assert.Throws<Exception_NotFoundKeyContainer>(() => KeyContainer.deleteContainer(Enhanced, name, 1));
        Assert.Throws<Exception_NotFoundProvider>(() => KeyContainer.openContainer("No Such Provider", name));
        Assert.Throws<Exception_NotFoundProvider>(() => KeyContainer.createNewContainer("No Such Provider", name, 1));
    }

    [Fact]
    public void GeneratedKeyIsFoundAndIsMonosKey()
    {
        string name = NewName();
        try
        {
            using (KeyContainer kc = KeyContainer.createNewContainer(Enhanced, name))
            {
                // A new container holds no key until generateKey runs.
                Assert.Throws<Exception_NoKey>(() => kc.getKey());
                Assert.Throws<Exception_NoKey>(() => kc.getKeyType());
                kc.generateKey(RsaKeyBits.kb1024, true);
                using (Key key = kc.getKey()) Assert.NotEqual(0ul, key.hndl);
                Assert.Equal(1u, kc.getKeyType());
                // The generated key is found under type 1 only.
                Assert.Throws<Exception_NoKey>(() => kc.getKey(2));

                // UseExistingKey opens the key made above instead of creating one.
                CspParameters p = new CspParameters(1, Enhanced, name) { Flags = CspProviderFlags.UseExistingKey };
                byte[] modulus = PublicKey(p).Modulus;
                // 1024 bits give a 128-byte modulus.
                Assert.Equal(128, modulus.Length);
                // BitConverter.ToString joins bytes with dashes, so Contains demands the modulus
                // as one run in the same byte order.
                string blob = BitConverter.ToString(kc.exportPublicKeyInfoBlob());
                Assert.Contains(BitConverter.ToString(modulus), blob);
            }
        }
        finally { KeyContainer.deleteContainer(Enhanced, name); }
    }

    [Fact]
    public void ProvidersContainersAndKeyBitsAreListed()
    {
        CspParameters[] provs = KeyContainer.enumProviders();
        Assert.Contains(provs, p => p.ProviderName == "Microsoft Base Cryptographic Provider v1.0" && p.ProviderType == 1);
        Assert.Contains(provs, p => p.ProviderName == Enhanced && p.ProviderType == 1);
        Assert.Contains(provs, p => p.ProviderName == "Microsoft Strong Cryptographic Provider" && p.ProviderType == 1);
        Assert.Contains(provs, p => p.ProviderName == "Microsoft Enhanced RSA and AES Cryptographic Provider" && p.ProviderType == 24);

        string empty = NewName(), keyed = NewName();
        try
        {
            // Disposed at once, leaving a container that has no key.
            KeyContainer.createNewContainer(Enhanced, empty).Dispose();
            using (KeyContainer kc = KeyContainer.createNewContainer(Enhanced, keyed)) kc.generateKey(RsaKeyBits.kb512, false);

            string[] all = KeyContainer.enumContainers(Enhanced, false).Select(p => p.KeyContainerName).ToArray();
            Assert.Contains(empty, all);
            Assert.Contains(keyed, all);
            // True lists only containers that hold a key.
            CspParameters[] withKey = KeyContainer.enumContainers(Enhanced, true);
            Assert.Contains(withKey, p => p.KeyContainerName == keyed && p.ProviderType == 1 && p.ProviderName == Enhanced);
            Assert.DoesNotContain(withKey, p => p.KeyContainerName == empty);
        }
        finally
        {
            KeyContainer.deleteContainer(Enhanced, empty);
            KeyContainer.deleteContainer(Enhanced, keyed);
        }

        // The stand-in's RSA providers take 512 to 16384 bits.
        Assert.Equal(new[] { RsaKeyBits.kb512, RsaKeyBits.kb1024, RsaKeyBits.kb2048, RsaKeyBits.kb4096, RsaKeyBits.kb8192, RsaKeyBits.kb16384 },
            KeyContainer.getSupportKeyBits(Enhanced));
    }

    // genCert's sequence in TalterioCertGen: a self-signed CA root, then a user certificate it issues.
    static X509Certificate2 Sign(X500DistinguishedName subject, X500DistinguishedName issuer, KeyContainer pub, KeyContainer signer,
                                 bool isCa, byte[] serial, DateTime notBefore)
    {
        CertSigner s = new CertSigner();
        s.issuer = issuer;
        s.subject = subject;
        s.notBefore = notBefore;
        s.notAfter = notBefore.AddYears(3);
        s.serialNumber = serial;
        s.publicKeyInfoBlob = pub.exportPublicKeyInfoBlob();
        // No path length constraint, so the 0 is unused; the last true marks the extension
        // critical.
        s.add(new X509BasicConstraintsExtension(isCa, false, 0, true));
        s.add(new X509KeyUsageExtension(isCa ? X509KeyUsageFlags.KeyCertSign : X509KeyUsageFlags.DataEncipherment, true));
        return s.sign(signer);
    }

    [Fact]
    public void CertificatesAreSignedAsSet()
    {
        string rootName = NewName(), userName = NewName();
        try
        {
            using (KeyContainer root = KeyContainer.createNewContainer(Enhanced, rootName))
            using (KeyContainer user = KeyContainer.createNewContainer(Enhanced, userName))
            {
                root.generateKey(RsaKeyBits.kb1024, false);
                user.generateKey(RsaKeyBits.kb1024, true);
                var rootDn = new X500DistinguishedName("CN=Test Root, O=Talterio");
                var userDn = new X500DistinguishedName("CN=Test User, O=Talterio");
                // Certificate times keep whole seconds, so NotBefore and NotAfter may sit up to a
                // second before these.
                DateTime now = DateTime.Now;

                // Self-signed: the same name as subject and issuer, and the root key both
                // certified and signing.
                X509Certificate2 rootCert = Sign(rootDn, rootDn, root, root, true, new byte[] { 0x01 }, now);
                X509Certificate2 cert = Sign(userDn, rootDn, user, root, false, new byte[] { 0x21, 0x43, 0x05 }, now);

                Assert.Equal(3, cert.Version);
                Assert.Equal(userDn.RawData, cert.SubjectName.RawData);
                Assert.Equal(rootDn.RawData, cert.IssuerName.RawData);
                Assert.Equal(rootDn.RawData, rootCert.SubjectName.RawData);
                // Serial bytes are given least significant first, so 21 43 05 reads as 054321.
                Assert.Equal("054321", cert.SerialNumber);
                Assert.Equal("01", rootCert.SerialNumber);
                Assert.InRange((now - cert.NotBefore).TotalSeconds, 0, 1);
                Assert.InRange((now.AddYears(3) - cert.NotAfter).TotalSeconds, 0, 1);

                var bc = (X509BasicConstraintsExtension)cert.Extensions["2.5.29.19"];
                Assert.True(bc.Critical);
                Assert.False(bc.CertificateAuthority);
                Assert.True(((X509BasicConstraintsExtension)rootCert.Extensions["2.5.29.19"]).CertificateAuthority);
                var ku = (X509KeyUsageExtension)cert.Extensions["2.5.29.15"];
                Assert.True(ku.Critical);
                Assert.Equal(X509KeyUsageFlags.DataEncipherment, ku.KeyUsages);
                Assert.Equal(X509KeyUsageFlags.KeyCertSign, ((X509KeyUsageExtension)rootCert.Extensions["2.5.29.15"]).KeyUsages);

                // Opening through param reads the same containers' keys through .NET.
                RSAParameters rootKey = PublicKey(root.param), userKey = PublicKey(user.param);
                Assert.Equal(userKey.Modulus, ((RSA)cert.PublicKey.Key).ExportParameters(false).Modulus);
                Assert.Equal(rootKey.Modulus, ((RSA)rootCert.PublicKey.Key).ExportParameters(false).Modulus);
                AssertSignedBy(rootCert, rootKey);
                // The user certificate must verify with the root's key, not its own.
                AssertSignedBy(cert, rootKey);
            }
        }
        finally
        {
            KeyContainer.deleteContainer(Enhanced, rootName);
            KeyContainer.deleteContainer(Enhanced, userName);
        }
    }
}
