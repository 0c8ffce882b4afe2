/*
 * Checks that a .pfx opens only with its password and carries its private key. It also checks that
 * a thumbprint from HandleToString gives back the same object in this process, or a matching
 * certificate from the LocalMachine My store.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BoardSAMLUtils;
using Xunit;

namespace SAMLConfig.Tests
{
    public class CertificateUtilsTests
    {
        [Fact]
        public void PfxOpensWithItsPasswordAndPrivateKeyOnly()
        {
            var certificate = CertificateUtils.CreateCertificate(TestFiles.PathOf("sp.pfx"), TestFiles.PASSWORD, string.Empty);

            Assert.NotNull(certificate.GetRSAPrivateKey());
            // A wrong password makes the X509Certificate2 constructor throw a subclass of
            // CryptographicException, hence ThrowsAny.
            Assert.ThrowsAny<CryptographicException>(() => CertificateUtils.CreateCertificate(TestFiles.PathOf("sp.pfx"), "wrong", string.Empty));
        }

        [Fact]
        public void HandleStringBringsTheSameCertificateBackAlsoFromTheStoreInALaterSession()
        {
            var certificate = TestFiles.Load("sp.pfx");

            Assert.Same(certificate, CertificateUtils.CreateCertificate(string.Empty, string.Empty, CertificateUtils.HandleToString(certificate)));
            // An empty certificate has a zero handle, so it gets no entry and an empty string.
            Assert.Equal(string.Empty, CertificateUtils.HandleToString(new X509Certificate2()));
            Assert.Null(CertificateUtils.CreateCertificate(string.Empty, string.Empty, string.Empty));

            var picked = TestFiles.Load("idp.pfx");
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Add(picked);
            try
            {
                // This certificate never went through HandleToString, so it comes from the store
                // as a new object and is compared by thumbprint.
                Assert.Equal(picked.Thumbprint, CertificateUtils.CreateCertificate(string.Empty, string.Empty, picked.Thumbprint).Thumbprint);
            }
            finally
            {
                store.Remove(picked);
                store.Close();
            }
        }
    }
}
