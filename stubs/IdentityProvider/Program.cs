// A stand-in for a SAML 2.0 identity provider (a sign-in service, which is not rebuilt here).
// It listens on a loopback URL and answers every posted AuthnRequest with a page holding a successful
// samlp:Response for the user names it was started with, each assertion signed with its .pfx key and,
// with --encrypt, encrypted to the given certificate. It checks nothing else and keeps no state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Web;
using System.Xml;

namespace IdentityProvider
{
    public static class Program
    {
        #region Private constants

        private const string NAMESPACE_PROTOCOL = "urn:oasis:names:tc:SAML:2.0:protocol";
        private const string NAMESPACE_ASSERTION = "urn:oasis:names:tc:SAML:2.0:assertion";

        #endregion

        #region Public methods

        /// <summary>
        /// IdentityProvider.exe URL IDP.pfx PASSWORD USER... [--encrypt CERTIFICATE.cer]
        /// </summary>
        public static int Main(string[] args)
        {
            var encryptIndex = Array.IndexOf(args, "--encrypt");
            var usersEnd = encryptIndex < 0 ? args.Length : encryptIndex;
            if (usersEnd < 4 || encryptIndex == args.Length - 1)
            {
                Console.Error.WriteLine("usage: IdentityProvider.exe URL IDP.pfx PASSWORD USER... [--encrypt CERTIFICATE.cer]");
                return 2;
            }

            var url = args[0];
            var signer = new X509Certificate2(args[1], args[2]);
            var encryptTo = encryptIndex < 0 ? null : new X509Certificate2(args[encryptIndex + 1]);
            var users = args.Skip(3).Take(usersEnd - 3).ToList();

            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("Identity provider stand-in listening on " + url);
            while (true)
            {
                var context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }

                var request = ReadRequest(body);
                var page = "No SAMLRequest was posted.";
                context.Response.StatusCode = 400;
                if (request != null)
                {
                    var root = request.DocumentElement;
                    var issuer = root["Issuer", NAMESPACE_ASSERTION];
                    Console.WriteLine("AuthnRequest {0} from {1}, signed: {2}", root.GetAttribute("ID"),
                        issuer == null ? "no issuer" : issuer.InnerText, root["Signature", SignedXml.XmlDsigNamespaceUrl] != null);
                    page = "<html><body><form method=\"post\" action=\"" + WebUtility.HtmlEncode(root.GetAttribute("AssertionConsumerServiceURL"))
                        + "\"><input type=\"hidden\" name=\"SAMLResponse\" value=\"" + CreateResponse(request, url, signer, encryptTo, users)
                        + "\" /><input type=\"submit\" value=\"Continue\" /></form></body></html>";
                    context.Response.StatusCode = 200;
                    context.Response.ContentType = "text/html";
                }

                var bytes = Encoding.UTF8.GetBytes(page);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The AuthnRequest of a posted form body, or null when it holds no SAMLRequest.
        /// </summary>
        public static XmlDocument ReadRequest(string formBody)
        {
            var samlRequest = HttpUtility.ParseQueryString(formBody)["SAMLRequest"];
            if (samlRequest == null)
                return null;

            var request = new XmlDocument { PreserveWhitespace = true };
            request.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(samlRequest)));
            return request;
        }

        /// <summary>
        /// The base64 samlp:Response to the request: one signed, and optionally encrypted, assertion per user,
        /// for the request's issuer and assertion consumer URL, valid for five minutes.
        /// </summary>
        public static string CreateResponse(XmlDocument request, string issuer, X509Certificate2 signer, X509Certificate2 encryptTo, IEnumerable<string> users)
        {
            var now = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            var expiry = DateTime.UtcNow.AddMinutes(5).ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            var requestIssuer = request.DocumentElement["Issuer", NAMESPACE_ASSERTION];
            var document = new XmlDocument { PreserveWhitespace = true };
            var response = document.CreateElement("samlp", "Response", NAMESPACE_PROTOCOL);
            document.AppendChild(response);
            response.SetAttribute("ID", "_" + Guid.NewGuid().ToString("N"));
            response.SetAttribute("Version", "2.0");
            response.SetAttribute("IssueInstant", now);
            response.SetAttribute("InResponseTo", request.DocumentElement.GetAttribute("ID"));
            response.SetAttribute("Destination", request.DocumentElement.GetAttribute("AssertionConsumerServiceURL"));
            Append(response, "Issuer", NAMESPACE_ASSERTION).InnerText = issuer;
            Append(Append(response, "Status", NAMESPACE_PROTOCOL), "StatusCode", NAMESPACE_PROTOCOL)
                .SetAttribute("Value", "urn:oasis:names:tc:SAML:2.0:status:Success");

            foreach (var user in users)
            {
                var id = "_" + Guid.NewGuid().ToString("N");
                var assertion = Append(response, "Assertion", NAMESPACE_ASSERTION);
                assertion.SetAttribute("ID", id);
                assertion.SetAttribute("Version", "2.0");
                assertion.SetAttribute("IssueInstant", now);
                var assertionIssuer = Append(assertion, "Issuer", NAMESPACE_ASSERTION);
                assertionIssuer.InnerText = issuer;
                var subject = Append(assertion, "Subject", NAMESPACE_ASSERTION);
                Append(subject, "NameID", NAMESPACE_ASSERTION).InnerText = user;
                var confirmation = Append(subject, "SubjectConfirmation", NAMESPACE_ASSERTION);
                confirmation.SetAttribute("Method", "urn:oasis:names:tc:SAML:2.0:cm:bearer");
                var confirmationData = Append(confirmation, "SubjectConfirmationData", NAMESPACE_ASSERTION);
                confirmationData.SetAttribute("InResponseTo", request.DocumentElement.GetAttribute("ID"));
                confirmationData.SetAttribute("Recipient", request.DocumentElement.GetAttribute("AssertionConsumerServiceURL"));
                confirmationData.SetAttribute("NotOnOrAfter", expiry);
                Append(Append(Append(assertion, "Conditions", NAMESPACE_ASSERTION), "AudienceRestriction", NAMESPACE_ASSERTION), "Audience", NAMESPACE_ASSERTION)
                    .InnerText = requestIssuer == null ? string.Empty : requestIssuer.InnerText;
                var statement = Append(assertion, "AuthnStatement", NAMESPACE_ASSERTION);
                statement.SetAttribute("AuthnInstant", now);
                Append(Append(statement, "AuthnContext", NAMESPACE_ASSERTION), "AuthnContextClassRef", NAMESPACE_ASSERTION)
                    .InnerText = "urn:oasis:names:tc:SAML:2.0:ac:classes:unspecified";

                // Only the assertions are signed, never the samlp:Response itself, and always with
                // RSA-SHA256, whatever the request used.
                var signedXml = new SignedXml(document) { SigningKey = signer.GetRSAPrivateKey() };
                signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
                signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
                var reference = new Reference("#" + id) { DigestMethod = SignedXml.XmlDsigSHA256Url };
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                reference.AddTransform(new XmlDsigExcC14NTransform());
                signedXml.AddReference(reference);
                signedXml.KeyInfo.AddClause(new KeyInfoX509Data(signer));
                signedXml.ComputeSignature();
                assertion.InsertAfter(document.ImportNode(signedXml.GetXml(), true), assertionIssuer);

                if (encryptTo == null)
                    continue;
                using (var aes = Aes.Create())
                {
                    aes.KeySize = 256;
                    var encryptedData = new EncryptedData { Type = EncryptedXml.XmlEncElementUrl, EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url) };
                    encryptedData.CipherData.CipherValue = new EncryptedXml().EncryptData(assertion, aes, false);
                    var encryptedKey = new EncryptedKey { EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSAOAEPUrl) };
                    encryptedKey.CipherData.CipherValue = EncryptedXml.EncryptKey(aes.Key, encryptTo.GetRSAPublicKey(), true);
                    encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));
                    var encryptedAssertion = document.CreateElement("saml", "EncryptedAssertion", NAMESPACE_ASSERTION);
                    encryptedAssertion.AppendChild(document.ImportNode(encryptedData.GetXml(), true));
                    response.ReplaceChild(encryptedAssertion, assertion);
                }
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(document.OuterXml));
        }

        #endregion

        #region Private methods

        private static XmlElement Append(XmlElement parent, string name, string namespaceUri)
        {
            var prefix = namespaceUri == NAMESPACE_PROTOCOL ? "samlp" : "saml";
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(prefix, name, namespaceUri));
        }

        #endregion
    }
}
