/*
 * Carries the service provider's SAML sign-on configuration as plain read-write properties, with
 * no logic of its own. SAMLSettingsUtils writes and reads it through XmlSerializer, which creates
 * an instance with the parameterless constructor and then sets each property. Other code can
 * instead fill every field at once through the full constructor.
 */
using System;

namespace BoardSAMLUtils
{
    /// <summary>
    /// The SAML single sign-on settings of the service provider, saved and loaded as XML.
    /// </summary>
    public class SAMLSettings
    {
        #region Public properties

        /// <summary>
        /// XmlSerializer maps each of these public properties to an XML element of the same name.
        /// Renaming one therefore leaves it at its default when loading a file written under the
        /// old name.
        /// </summary>
        public string IDPLoginURL { get; set; }
        public string IDPCertificatePath { get; set; }
        public string EntityID { get; set; }
        public string Issuer { get; set; }
        public bool SignRequest { get; set; }
        public string SignCertificatePath { get; set; }
        /// <summary>
        /// This and EncryptCertificatePassword are plain strings, so the serializer writes them
        /// into the XML file like every other property here.
        /// </summary>
        public string SignCertificatePassword { get; set; }
        public string SignCertificateHandle { get; set; }
        public bool EncryptAssertions { get; set; }
        public string EncryptCertificatePath { get; set; }
        public string EncryptCertificatePassword { get; set; }
        public string EncryptCertificateHandle { get; set; }
        public bool DecryptAssertions { get; set; }
        public DateTime IssueInstant { get; set; }
        public string ProtocolBinding { get; set; }
        public string Version { get; set; }
        public bool ForceAuthn { get; set; }
        public string AssertionConsumerServiceUrl { get; set; }
        public bool UseSHA256 { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Empty settings, for the XmlSerializer.
        /// </summary>
        public SAMLSettings()
        {
        }

        /// <summary>
        /// Copies each argument into the property of the same meaning. UseSHA256 has no parameter,
        /// so it stays false unless set after construction.
        /// </summary>
        public SAMLSettings(string idpLoginUrl, string idpCertificatePath, string entityId, string issuer,
            bool signRequest, string signCertificatePath, string signCertificatePassword, string signCertificateHandle,
            bool encryptAssertions, string encryptCertificatePath, string encryptCertificatePassword, string encryptCertificateHandle,
            bool decryptAssertions, DateTime issueInstant, string protocolBinding, string version, bool forceAuthn,
            string assertionConsumerServiceUrl)
        {
            IDPLoginURL = idpLoginUrl;
            IDPCertificatePath = idpCertificatePath;
            EntityID = entityId;
            Issuer = issuer;
            SignRequest = signRequest;
            SignCertificatePath = signCertificatePath;
            SignCertificatePassword = signCertificatePassword;
            SignCertificateHandle = signCertificateHandle;
            EncryptAssertions = encryptAssertions;
            EncryptCertificatePath = encryptCertificatePath;
            EncryptCertificatePassword = encryptCertificatePassword;
            EncryptCertificateHandle = encryptCertificateHandle;
            DecryptAssertions = decryptAssertions;
            IssueInstant = issueInstant;
            ProtocolBinding = protocolBinding;
            Version = version;
            ForceAuthn = forceAuthn;
            AssertionConsumerServiceUrl = assertionConsumerServiceUrl;
        }

        #endregion
    }
}
