namespace BoardSAMLUtils
{
    /// <summary>
    /// A SAML AuthnRequest ready for the HTTP-POST binding.
    /// </summary>
    public class AuthenticationRequest
    {
        /// <summary>
        /// The form body to post to the identity provider: "SAMLRequest=" and the URL-escaped base64 request.
        /// </summary>
        public string SAMLRequest { get; private set; }

        public AuthenticationRequest(string samlRequest)
        {
            SAMLRequest = samlRequest;
        }
    }
}
