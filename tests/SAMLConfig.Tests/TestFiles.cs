using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace SAMLConfig.Tests
{
    /// <summary>
    /// The test certificates, made once with openssl: idp for the identity provider, sp for the service provider.
    /// </summary>
    internal static class TestFiles
    {
        public const string PASSWORD = "secret";
        public const string IDP_URL = "http://127.0.0.1:8089/";

        public static string PathOf(string name)
        {
            // Resolves against the test run's base folder, so the Certificates files must be
            // copied there with the build.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Certificates", name);
        }

        public static X509Certificate2 Load(string name)
        {
            // Every file is opened with the one shared PASSWORD.
            return new X509Certificate2(PathOf(name), PASSWORD);
        }
    }
}
