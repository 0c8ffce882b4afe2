using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace BoardSAMLUtils
{
    /// <summary>
    /// Loads certificates from files and stores, and keeps them under a handle string for the settings.
    /// </summary>
    public static class CertificateUtils
    {
        #region Private members

        /// <summary>
        /// The certificates that HandleToString gave out, under their strings.
        /// </summary>
        private static readonly Dictionary<string, X509Certificate2> _certificates = new Dictionary<string, X509Certificate2>();

        #endregion

        #region Public methods

        /// <summary>
        /// The certificate in the file at path (a .pfx opened with the password), else the one kept
        /// under handle, else the one of that thumbprint in the LocalMachine My store, else null.
        /// </summary>
        public static X509Certificate2 CreateCertificate(string path, string password, string handle)
        {
            // A path always wins over the handle. A wrong password or an unreadable file throws
            // from the constructor; it does not give null.
            if (!string.IsNullOrEmpty(path))
                return new X509Certificate2(path, password);

            X509Certificate2 certificate;
            // An empty handle never reaches the store search, so with neither path nor handle the
            // result is null.
            if (string.IsNullOrEmpty(handle))
                return null;
            // The cache lives for the process and is never emptied. A certificate kept here comes
            // back as the very same object, with whatever private key it was loaded with.
            if (_certificates.TryGetValue(handle, out certificate))
                return certificate;

            // Only LocalMachine My is searched, whatever store a certificate was picked from. One
            // from another store is found only while it is still in the cache.
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var found = store.Certificates.Find(X509FindType.FindByThumbprint, handle, false);
                return found.Count == 0 ? null : found[0];
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// The certificate's thumbprint, under which CreateCertificate gives it back, also in a later session
        /// from the store; empty for a certificate with no handle.
        /// </summary>
        public static string HandleToString(X509Certificate2 certificate)
        {
            // A certificate made with no data has a zero handle and no thumbprint, so it gets no
            // entry. The empty string it gets is what CreateCertificate maps to null.
            if (certificate == null || certificate.Handle == IntPtr.Zero)
                return string.Empty;

            var handle = certificate.Thumbprint;
            // The same certificate handed in again replaces its earlier entry.
            _certificates[handle] = certificate;
            return handle;
        }

        /// <summary>
        /// Lets the user pick a certificate of the store in a modal dialog; null on Cancel or when none is picked.
        /// </summary>
        public static X509Certificate2 SelectCertificateFromStore(StoreName storeName, StoreLocation storeLocation, string title, string message)
        {
            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var certificates = store.Certificates;
                using (var dialog = new Form())
                {
                    var label = new Label { Text = message, Location = new Point(12, 9), Size = new Size(456, 20) };
                    var list = new ListBox { Location = new Point(12, 32), Size = new Size(456, 180) };
                    var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(312, 222) };
                    var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(393, 222) };
                    // The items are added in the collection's order, so the selected index picks
                    // the matching certificate below.
                    foreach (var certificate in certificates)
                        list.Items.Add(certificate.Subject);

                    dialog.Text = title;
                    dialog.ClientSize = new Size(480, 257);
                    dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    dialog.AcceptButton = ok;
                    dialog.CancelButton = cancel;
                    dialog.Controls.AddRange(new Control[] { label, list, ok, cancel });

                    // Closing the dialog with nothing selected counts as Cancel.
                    if (dialog.ShowDialog() != DialogResult.OK || list.SelectedIndex < 0)
                        return null;
                    return certificates[list.SelectedIndex];
                }
            }
            finally
            {
                store.Close();
            }
        }

        #endregion
    }
}
