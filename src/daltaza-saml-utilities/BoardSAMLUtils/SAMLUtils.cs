/*
 * Builds a SAML 2.0 AuthnRequest from SAMLSettings, signs it when asked with the certificate
 * CertificateUtils finds, and hands it out as a base64, URL-escaped form body. The request's ID is
 * kept in a static field. ProcessSAMLResponse takes a response only if its assertions answer that
 * ID, so CreateAuthenticationRequest must run first in the same process. The response is decoded
 * and its status checked. Encrypted assertions are decrypted in place when the settings ask for
 * it. Each assertion's signature, audience, recipient and expiry are checked before its NameID is
 * collected. All callers share the one static ID, so a new request replaces the pending one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace BoardSAMLUtils
{
    /// <summary>
    /// Builds SAML 2.0 authentication requests and reads the identity provider's responses.
    /// </summary>
    public static class SAMLUtils
    {
        #region Private constants

        private const string NAMESPACE_PROTOCOL = "urn:oasis:names:tc:SAML:2.0:protocol";
        private const string NAMESPACE_ASSERTION = "urn:oasis:names:tc:SAML:2.0:assertion";
        private const string STATUS_SUCCESS = "urn:oasis:names:tc:SAML:2.0:status:Success";

        #endregion

        #region Private members

        /// <summary>
        /// The ID of the last request made, to which alone a response is taken, once.
        /// </summary>
        private static string _requestID;

        #endregion

        #region Public methods

        /// <summary>
        /// The base64 of the text's UTF-8 bytes.
        /// </summary>
        public static string GetEncodedToken(string text)
        {
            // UTF-8, not the platform encoding, is used so that DecodeToken reads back the same
            // text on any machine, also for non-ASCII characters.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// The text whose UTF-8 bytes the base64 token holds.
        /// </summary>
        public static string DecodeToken(string token)
        {
            // Input that is not valid base64 makes Convert.FromBase64String throw FormatException,
            // so a garbled SAMLResponse fails here before any XML is parsed.
            return Encoding.UTF8.GetString(Convert.FromBase64String(token));
        }

        /// <summary>
        /// A samlp:AuthnRequest made from the settings, signed when they ask for it, as an HTTP-POST form body.
        /// </summary>
        public static AuthenticationRequest CreateAuthenticationRequest(SAMLSettings settings)
        {
            // The underscore keeps the ID a valid XML NCName, which may not start with a digit;
            // the 32 hex digits of the Guid often start with one.
            var id = "_" + Guid.NewGuid().ToString("N");
            // Whitespace is kept so the serialized XML has the same bytes the signature digest was
            // computed over.
            var document = new XmlDocument { PreserveWhitespace = true };
            var request = document.CreateElement("samlp", "AuthnRequest", NAMESPACE_PROTOCOL);
            request.SetAttribute("ID", id);
            request.SetAttribute("Version", settings.Version);
            // The instant goes out in UTC, in whole seconds, with a literal Z. A local time is
            // converted first, so a local 14:30:05 at UTC+2 becomes T12:30:05Z.
            request.SetAttribute("IssueInstant", settings.IssueInstant.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
            request.SetAttribute("Destination", settings.IDPLoginURL);
            request.SetAttribute("ProtocolBinding", settings.ProtocolBinding);
            request.SetAttribute("ForceAuthn", settings.ForceAuthn ? "true" : "false");
            request.SetAttribute("AssertionConsumerServiceURL", settings.AssertionConsumerServiceUrl);
            var issuer = document.CreateElement("saml", "Issuer", NAMESPACE_ASSERTION);
            issuer.InnerText = settings.Issuer;
            request.AppendChild(issuer);
            document.AppendChild(request);

            if (settings.SignRequest)
            {
                // CreateCertificate tries the .pfx path first and only then the handle, so a
                // filled path wins over a certificate picked from the store.
                var certificate = CertificateUtils.CreateCertificate(settings.SignCertificatePath, settings.SignCertificatePassword, settings.SignCertificateHandle);
                // A certificate without its private key, or with a key that is not RSA, gives null
                // here and stops the request instead of sending it unsigned.
                var key = certificate == null ? null : certificate.GetRSAPrivateKey();
                if (key == null)
                    throw new InvalidOperationException("Request signing needs a certificate with its private key.");

                var signedXml = new SignedXml(document) { SigningKey = key };
                signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
                // UseSHA256 switches both the signature method and, below, the digest method;
                // without it both are SHA-1.
                signedXml.SignedInfo.SignatureMethod = settings.UseSHA256 ? SignedXml.XmlDsigRSASHA256Url : SignedXml.XmlDsigRSASHA1Url;
                var reference = new Reference("#" + id) { DigestMethod = settings.UseSHA256 ? SignedXml.XmlDsigSHA256Url : SignedXml.XmlDsigSHA1Url };
                // The enveloped transform leaves the Signature element out of the digest. This is
                // needed because the signature is inserted inside the very element it signs.
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigExcC14NTransform());
                signedXml.AddReference(reference);
                signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
                signedXml.ComputeSignature();
                // ImportNode copies the signature into this document. It goes right after Issuer,
                // the place the SAML schema gives ds:Signature in a request.
                request.InsertAfter(document.ImportNode(signedXml.GetXml(), true), issuer);
            }

            // The ID is stored only after the request is fully built and signed, so a failure
            // above leaves an earlier pending ID in place.
            _requestID = id;
            // Base64 holds '+', '/' and '=', which form decoding would alter, so the token is
            // escaped; for example, a '+' becomes %2B.
            return new AuthenticationRequest("SAMLRequest=" + Uri.EscapeDataString(GetEncodedToken(document.OuterXml)));
        }

        /// <summary>
        /// The user names of the assertions of the identity provider's encoded samlp:Response to the last request;
        /// throws when it is not a success, or an assertion is not signed by the identity provider, expired,
        /// or not meant for the last request, the issuer as audience and the assertion consumer URL.
        /// </summary>
        public static List<string> ProcessSAMLResponse(string samlResponse, SAMLSettings settings)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(DecodeToken(samlResponse));
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("samlp", NAMESPACE_PROTOCOL);
            namespaces.AddNamespace("saml", NAMESPACE_ASSERTION);
            namespaces.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            namespaces.AddNamespace("xenc", EncryptedXml.XmlEncNamespaceUrl);

            // The absolute path needs samlp:Response as the root element. Any other root, or a
            // missing StatusCode, gives null and the message "no status".
            var status = document.SelectSingleNode("/samlp:Response/samlp:Status/samlp:StatusCode/@Value", namespaces);
            if (status == null || status.Value != STATUS_SUCCESS)
                throw new InvalidOperationException("The identity provider did not answer Success: " + (status == null ? "no status" : status.Value));

            // The identity provider certificate is read only from its file path. With an empty
            // path, the empty handle makes CreateCertificate return null and the method throws.
            var certificate = CertificateUtils.CreateCertificate(settings.IDPCertificatePath, string.Empty, string.Empty);
            if (certificate == null)
                throw new InvalidOperationException("The identity provider certificate is missing.");

            var key = certificate.GetRSAPublicKey();
            var response = document.DocumentElement;
            // A valid signature over the whole response covers every assertion in it, so when this
            // is true the per-assertion check below is skipped. It is checked before decryption,
            // on the response as it arrived.
            var responseSigned = IsSignedBy(response, key);

            var encryptedAssertions = response.SelectNodes("saml:EncryptedAssertion", namespaces).Cast<XmlElement>().ToList();
            // With DecryptAssertions off, encrypted assertions stay as they are. The
            // saml:Assertion query below, which looks only at direct children, does not see them,
            // so they add no user names.
            if (settings.DecryptAssertions && encryptedAssertions.Count > 0)
            {
                var decryptCertificate = CertificateUtils.CreateCertificate(settings.EncryptCertificatePath, settings.EncryptCertificatePassword, settings.EncryptCertificateHandle);
                var decryptKey = decryptCertificate == null ? null : decryptCertificate.GetRSAPrivateKey();
                if (decryptKey == null)
                    throw new InvalidOperationException("Decrypting assertions needs the encryption certificate with its private key.");

                // Each EncryptedAssertion is swapped for the saml:Assertion found inside it after
                // decryption, so the loop below treats it like a plain one.
                foreach (var encryptedAssertion in encryptedAssertions)
                    response.ReplaceChild(Decrypt(encryptedAssertion, decryptKey, namespaces), encryptedAssertion);
            }

            var usernames = new List<string>();
            // A response with no assertions passes, yields an empty list and still clears the
            // pending request ID.
            foreach (XmlElement assertion in response.SelectNodes("saml:Assertion", namespaces))
            {
                if (!responseSigned && !IsSignedBy(assertion, key))
                    throw new InvalidOperationException("An assertion has no valid signature of the identity provider.");

                var confirmation = (XmlElement)assertion.SelectSingleNode("saml:Subject/saml:SubjectConfirmation/saml:SubjectConfirmationData", namespaces);
                var audiences = assertion.SelectNodes("saml:Conditions/saml:AudienceRestriction/saml:Audience", namespaces).Cast<XmlNode>();
                // The union collects both NotOnOrAfter attributes, of Conditions and of
                // SubjectConfirmationData, and each one present must lie in the future.
                var expiries = assertion.SelectNodes("saml:Conditions/@NotOnOrAfter | saml:Subject/saml:SubjectConfirmation/saml:SubjectConfirmationData/@NotOnOrAfter", namespaces).Cast<XmlNode>();
                // Every check must hold. InResponseTo must equal the stored ID; before any
                // request, or after a processed response, the ID is null and an attribute never
                // equals it. Recipient must be the consumer URL, and some Audience must be the
                // issuer. Times are compared with the current UTC time with no tolerance, so a
                // NotOnOrAfter equal to now already counts as expired.
                if (confirmation == null || !confirmation.HasAttribute("NotOnOrAfter") || confirmation.GetAttribute("InResponseTo") != _requestID
                    || confirmation.GetAttribute("Recipient") != settings.AssertionConsumerServiceUrl || !audiences.Any(audience => audience.InnerText == settings.Issuer)
                    || expiries.Any(expiry => XmlConvert.ToDateTime(expiry.Value, XmlDateTimeSerializationMode.Utc) <= DateTime.UtcNow))
                    throw new InvalidOperationException("An assertion is expired, or not meant for the last request, this issuer or this assertion consumer URL.");

                // The first saml:NameID under Subject gives the name; without one,
                // SelectSingleNode returns null and reading InnerText throws
                // NullReferenceException.
                usernames.Add(assertion.SelectSingleNode("saml:Subject/saml:NameID", namespaces).InnerText);
            }
            // The ID is cleared only once every assertion has passed. A response that throws
            // leaves the request open for another try, while a taken response cannot be used a
            // second time.
            _requestID = null;
            return usernames;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Whether the element holds a valid signature of the key whose one reference names the element's ID.
        /// It is checked in a document of its own: Mono misses the enveloped signature of a later element.
        /// </summary>
        private static bool IsSignedBy(XmlElement element, RSA key)
        {
            // The indexer finds only a direct child ds:Signature, so an element signed only inside
            // one of its children counts as unsigned.
            if (element["Signature", SignedXml.XmlDsigNamespaceUrl] == null)
                return false;

            var document = new XmlDocument { PreserveWhitespace = true };
            // In the copy the element is the root, so the '#ID' reference and the enveloped
            // transform resolve within it alone.
            document.LoadXml(element.OuterXml);
            var signedXml = new SignedXml(document);
            signedXml.LoadXml(document.DocumentElement["Signature", SignedXml.XmlDsigNamespaceUrl]);
            // Demanding exactly one reference, to this element's own ID, stops a valid signature
            // over another element from vouching for this one. CheckSignature with the given key
            // does not use any certificate carried in KeyInfo.
            return signedXml.SignedInfo.References.Count == 1
                && ((Reference)signedXml.SignedInfo.References[0]).Uri == "#" + element.GetAttribute("ID")
                && signedXml.CheckSignature(key);
        }

        /// <summary>
        /// The saml:Assertion of a saml:EncryptedAssertion, its AES key taken with the RSA private key.
        /// </summary>
        private static XmlElement Decrypt(XmlElement encryptedAssertion, RSA key, XmlNamespaceManager namespaces)
        {
            var dataElement = (XmlElement)encryptedAssertion.SelectSingleNode("xenc:EncryptedData", namespaces);
            // The encrypted key is looked for first inside the EncryptedData's KeyInfo, then as a
            // sibling under EncryptedAssertion.
            var keyElement = dataElement.SelectSingleNode("ds:KeyInfo/xenc:EncryptedKey", namespaces)
                ?? encryptedAssertion.SelectSingleNode("xenc:EncryptedKey", namespaces);
            var encryptedData = new EncryptedData();
            encryptedData.LoadXml(dataElement);
            var encryptedKey = new EncryptedKey();
            encryptedKey.LoadXml((XmlElement)keyElement);

            // The RSA padding follows the key's algorithm URI: OAEP when it names RSA-OAEP, PKCS
            // #1 v1.5 for any other value.
            var useOAEP = encryptedKey.EncryptionMethod.KeyAlgorithm == EncryptedXml.XmlEncRSAOAEPUrl;
            using (var aes = Aes.Create())
            {
                // The unwrapped bytes become the AES key, which also sets the key size, for
                // example 256 bits for a 32-byte key.
                aes.Key = EncryptedXml.DecryptKey(encryptedKey.CipherData.CipherValue, key, useOAEP);
                var encryptedXml = new EncryptedXml();
                // ReplaceData swaps the EncryptedData element for the decrypted XML, so the
                // saml:Assertion then sits directly under the EncryptedAssertion, where the next
                // line finds it.
                encryptedXml.ReplaceData(dataElement, encryptedXml.DecryptData(encryptedData, aes));
            }
            return (XmlElement)encryptedAssertion.SelectSingleNode("saml:Assertion", namespaces);
        }

        #endregion
    }
}
