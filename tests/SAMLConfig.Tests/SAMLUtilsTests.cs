/*
 * Tests the SAML round trip in SAMLUtils against the identity provider in
 * IdentityProvider.Program. Each test builds an authentication request from fresh settings and
 * decodes it as the provider would. The provider then answers it with a response signed by the idp
 * certificate. The tests check that ProcessSAMLResponse returns the asserted user names, and that
 * it throws on replayed, altered, wrongly signed, failed or misdirected responses. The two
 * certificates are loaded once and shared by all tests.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using BoardSAMLUtils;
using Xunit;

namespace SAMLConfig.Tests
{
    public class SAMLUtilsTests
    {
        /// <summary>
        /// Signs the identity provider's responses, so valid responses verify against idp.cer in
        /// the settings.
        /// </summary>
        private static readonly X509Certificate2 _idp = TestFiles.Load("idp.pfx");
        /// <summary>
        /// Signs requests. It also stands in as a wrong response signer, and as the certificate
        /// responses are encrypted to.
        /// </summary>
        private static readonly X509Certificate2 _sp = TestFiles.Load("sp.pfx");

        /// <summary>
        /// Returns a new instance on every call, because the tests change its properties and those
        /// changes must not carry into other tests.
        /// </summary>
        private static SAMLSettings Settings()
        {
            return new SAMLSettings(TestFiles.IDP_URL, TestFiles.PathOf("idp.cer"), "sp", "urn:sp", false, TestFiles.PathOf("sp.pfx"), TestFiles.PASSWORD, string.Empty,
                false, TestFiles.PathOf("sp.pfx"), TestFiles.PASSWORD, string.Empty, false, DateTime.Now,
                "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST", "2.0", false, "http://localhost/acs");
        }

        private static XmlDocument PostRequest(SAMLSettings settings)
        {
            // Takes the encoded SAMLRequest and reads it back into XML, as the provider receives
            // it.
            return IdentityProvider.Program.ReadRequest(SAMLUtils.CreateAuthenticationRequest(settings).SAMLRequest);
        }

        [Fact]
        public void ConnectGivesTheUserNamesOfTheIdentityProvidersResponse()
        {
            var settings = Settings();
            settings.SignRequest = true;
            var request = PostRequest(settings);
            var response = IdentityProvider.Program.CreateResponse(request, TestFiles.IDP_URL, _idp, null, new[] { "alice", "bob" });

            Assert.Equal(TestFiles.IDP_URL, request.DocumentElement.GetAttribute("Destination"));
            Assert.Equal("http://localhost/acs", request.DocumentElement.GetAttribute("AssertionConsumerServiceURL"));
            Assert.Equal(new[] { "alice", "bob" }, SAMLUtils.ProcessSAMLResponse(response, settings));
            // Feeding the same response in again must throw, so an accepted response cannot be
            // used a second time.
            Assert.Throws<InvalidOperationException>(() => SAMLUtils.ProcessSAMLResponse(response, settings));
        }

        [Fact]
        public void SignedRequestVerifiesWithTheSigningCertificateInTheAskedAlgorithm()
        {
            var settings = Settings();
            settings.SignRequest = true;
            // Runs once with SHA-1 and once with SHA-256, on the same settings object.
            foreach (var useSHA256 in new[] { false, true })
            {
                settings.UseSHA256 = useSHA256;
                var request = PostRequest(settings).DocumentElement;
                var signedXml = new SignedXml(request);
                // Verifies the first XML-DSig Signature element over the whole request element.
                signedXml.LoadXml((XmlElement)request.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);

                Assert.True(signedXml.CheckSignature(_sp.GetRSAPublicKey()));
                Assert.Equal(useSHA256 ? SignedXml.XmlDsigRSASHA256Url : SignedXml.XmlDsigRSASHA1Url, signedXml.SignatureMethod);
            }

            // With signing still on but no signing certificate path, building the request must
            // fail rather than send it unsigned.
            settings.SignCertificatePath = string.Empty;
            Assert.Throws<InvalidOperationException>(() => SAMLUtils.CreateAuthenticationRequest(settings));
        }

        [Fact]
        public void AlteredOtherwiseSignedFailedOrMisdirectedResponsesThrow()
        {
            var settings = Settings();
            var request = PostRequest(settings);
            // Decodes the response to plain XML so the text can be changed and then encoded again.
            var response = SAMLUtils.DecodeToken(IdentityProvider.Program.CreateResponse(request, TestFiles.IDP_URL, _idp, null, new[] { "alice" }));
            var otherSigner = IdentityProvider.Program.CreateResponse(request, TestFiles.IDP_URL, _sp, null, new[] { "alice" });

            // Changing the signed name breaks the signature.
            Assert.Throws<InvalidOperationException>(() => SAMLUtils.ProcessSAMLResponse(SAMLUtils.GetEncodedToken(response.Replace(">alice<", ">mallory<")), settings));
            // A response signed with the service provider's key must not verify against the
            // identity provider's certificate.
            Assert.Throws<InvalidOperationException>(() => SAMLUtils.ProcessSAMLResponse(otherSigner, settings));
            Assert.Throws<InvalidOperationException>(() => SAMLUtils.ProcessSAMLResponse(SAMLUtils.GetEncodedToken(response.Replace("status:Success", "status:Requester")), settings));

            var otherServiceProvider = Settings();
            otherServiceProvider.Issuer = "urn:other";
            otherServiceProvider.AssertionConsumerServiceUrl = "http://localhost/other";
            // A response to another issuer's request, bound for another consumer URL, must be
            // refused by these settings.
            var misdirected = IdentityProvider.Program.CreateResponse(PostRequest(otherServiceProvider), TestFiles.IDP_URL, _idp, null, new[] { "alice" });
            Assert.Throws<InvalidOperationException>(() => SAMLUtils.ProcessSAMLResponse(misdirected, settings));
        }

        [Fact]
        public void EncryptedAssertionsGiveTheirNamesOnlyWhenDecrypted()
        {
            var settings = Settings();
            // Passing the sp certificate makes the provider encrypt the assertions to it.
            var response = IdentityProvider.Program.CreateResponse(PostRequest(settings), TestFiles.IDP_URL, _idp, _sp, new[] { "alice", "bob" });

            settings.DecryptAssertions = true;
            Assert.Equal(new[] { "alice", "bob" }, SAMLUtils.ProcessSAMLResponse(response, settings));
            settings.DecryptAssertions = false;
            // Without decryption, encrypted assertions give no names rather than an error.
            Assert.Empty(SAMLUtils.ProcessSAMLResponse(response, settings));
        }
    }
}
