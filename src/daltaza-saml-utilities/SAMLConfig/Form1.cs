/*
 * A Windows Forms tool for editing SAML settings and trying a login against an identity provider.
 * One SAMLSettings object holds all values: each public property writes one field of it and then
 * calls UpdateGUI, which copies every field back into the controls, while the control change
 * handlers write user edits back through those same properties. Test Connect posts an
 * authentication request into the embedded browser, and the browser's DocumentCompleted handler
 * passes any returned SAMLResponse to BENG_SAMLConnect for processing. Settings are saved to and
 * loaded from a fixed XML file, with the two certificate passwords passed through an encoding step
 * on the way out and decoded on the way back in.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BoardSAMLUtils;
using System.Security.Cryptography.X509Certificates;

namespace SAML_Win_Form
{
    public partial class Form1 : Form
    {
        #region Private constants

        /// <summary>
        /// A relative name, so both save and load resolve it against the process's current working
        /// directory.
        /// </summary>
        private const string CONST_CONFIGURATION_FILENAME = "SAMLSettings.xml";
        /// <summary>
        /// FileDialog filters are "description|pattern" pairs joined by "|", so this offers two
        /// choices: .cer files and all files.
        /// </summary>
        private const string FILTER_CERTIFICATE = "Certificates (*.cer)|*.cer|All Files (*.*)|*.*";
        private const string FILTER_CERTIFICATE_AND_PFX = "Certificates (*.pfx)|*.pfx|Certificates (*.cer)|*.cer|All Files (*.*)|*.*";
        private const string FILTER_SETTINGS = "XML File (*.xml)|*.xml|All Files (*.*)|*.*";
        #endregion

        #region Private members

        /// <summary>
        /// The single store for every setting; the properties, UpdateGUI, save and load all read or
        /// replace this instance, and it must be non-null before any property setter or change
        /// handler runs.
        /// </summary>
        private SAMLSettings _samlSettings;

        #endregion

        #region Public Variables

        /// <summary>
        /// Every property below follows one pattern: the getter reads the matching field of
        /// _samlSettings, and the setter writes it and then calls UpdateGUI, so one change rewrites
        /// all bound controls from the settings.
        /// </summary>
        public string AssertionConsumerServiceUrl
        {
            get { return _samlSettings.AssertionConsumerServiceUrl; }
            set
            {
                _samlSettings.AssertionConsumerServiceUrl = value;
                UpdateGUI(_samlSettings);
            }
        }

        public bool UseSHA256
        {
            get { return _samlSettings.UseSHA256; }
            set
            {
                _samlSettings.UseSHA256 = value;
                UpdateGUI(_samlSettings);
            }
        }
        public string IDPLoginURL
        {
            get { return _samlSettings.IDPLoginURL; }
            set
            {
                _samlSettings.IDPLoginURL = value;
                UpdateGUI(_samlSettings);
            }

        }
        public string IDPCertificatePath
        {
            get { return _samlSettings.IDPCertificatePath; }
            set
            {
                _samlSettings.IDPCertificatePath = value;
                UpdateGUI(_samlSettings);
            }

        }
        public string EntityID
        {
            get { return _samlSettings.EntityID; }
            set
            {
                _samlSettings.EntityID = value;
                UpdateGUI(_samlSettings);
            }

        }
        public string Issuer
        {
            get { return _samlSettings.Issuer; }
            set
            {
                _samlSettings.Issuer = value;
                UpdateGUI(_samlSettings);
            }

        }
        public bool SignRequest
        {
            get { return _samlSettings.SignRequest; }
            set
            {
                _samlSettings.SignRequest = value;
                UpdateGUI(_samlSettings);
            }
        }
        public string SignCertificatePath
        {
            get { return _samlSettings.SignCertificatePath; }
            set
            {
                _samlSettings.SignCertificatePath = value;
                UpdateGUI(_samlSettings);
            }
        }
        public string SignCertificatePassword
        {
            get { return _samlSettings.SignCertificatePassword; }
            set
            {
                _samlSettings.SignCertificatePassword = value;
                UpdateGUI(_samlSettings);
            }
        }
        /// <summary>
        /// Holds the HandleToString form of the signing certificate; it is set after a store
        /// selection and, in the constructor, from the empty initial certificate.
        /// </summary>
        public string SignCertificateHandle
        {
            get { return _samlSettings.SignCertificateHandle; }
            set
            {
                _samlSettings.SignCertificateHandle = value;
                UpdateGUI(_samlSettings);
            }
        }
        public bool EncryptAssertions
        {
            get { return _samlSettings.EncryptAssertions; }
            set { _samlSettings.EncryptAssertions = value;
             UpdateGUI(_samlSettings);
            }
        }
        public string EncryptCertificatePath
        {
            get { return _samlSettings.EncryptCertificatePath; }
            set
            {
                _samlSettings.EncryptCertificatePath = value;
                UpdateGUI(_samlSettings);
            }
        }
        public string EncryptCertificatePassword
        {
            get { return _samlSettings.EncryptCertificatePassword; }
            set
            {
                _samlSettings.EncryptCertificatePassword = value;
                UpdateGUI(_samlSettings);
            }
        }

        public string EncryptCertificateHandle
        {
            get {  return _samlSettings.EncryptCertificateHandle; }
            set
            {
                _samlSettings.EncryptCertificateHandle = value;
                UpdateGUI(_samlSettings);
            }
        }

        public bool DecryptAssertions
        {
            get { return _samlSettings.DecryptAssertions; }
            set
            {
                _samlSettings.DecryptAssertions = value;
                UpdateGUI(_samlSettings);
            }
        }


        /// <summary>
        /// These start as empty certificate objects rather than null, because field initializers
        /// run before the constructor body, which reads the signing and encryption certificates to
        /// build the initial handle strings.
        /// </summary>
        X509Certificate2 _IDPCertificate = new X509Certificate2();
        X509Certificate2 _signingCertificate = new X509Certificate2();
        X509Certificate2 _encryptionCertificate = new X509Certificate2();
        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because the settings below are built from the
        /// controls it creates.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            // At startup the boxes are empty and the checkboxes are unchecked, so this builds a
            // blank configuration; the fixed values are the HTTP-POST binding URN, the string
            // "2.0", false, and the current time.
            _samlSettings = new SAMLSettings(
                txt_IDP_Login_URL.Text,
                txt_IDP_Certificate.Text,
                txt_Entity_ID.Text,
                txt_Issuer.Text,
                chk_Sign.Checked,
                txt_Signing_Certificate_Path.Text,
                txt_Signing_Certificate_Password.Text,
                BoardSAMLUtils.CertificateUtils.HandleToString(_signingCertificate),
                chk_Encryption.Checked,
                txt_Encryption_Certificate_Path.Text,
                txt_Encryption_Certificate_Password.Text,
                BoardSAMLUtils.CertificateUtils.HandleToString(_encryptionCertificate),
                chk_DecryptAssertions.Checked,
                DateTime.Now,
                "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST",
                "2.0",
                false,
                txtAssertionConsumerServiceUrl.Text
                );
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Fires after each page load in the embedded browser; only a page that contains an input
        /// named SAMLResponse triggers processing, so other pages on the way through the identity
        /// provider pass silently.
        /// </summary>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (webBrowser1.Document == null)
                return;

            var nodeCollection = webBrowser1.Document.GetElementsByTagName("input");
            var responseToken = string.Empty;
            foreach (HtmlElement element in nodeCollection)
            {
                if (element.Name == "SAMLResponse")
                {
                    // The attribute value is passed on unchanged, and BENG_SAMLConnect is
                    // responsible for decoding it.
                    responseToken = element.GetAttribute("value");
                    if (this.BENG_SAMLConnect(responseToken))
                        MessageBox.Show("RESPONSE OK");
                    else
                        MessageBox.Show("Non OK");

                    // Stops at the first matching input, so a page holding several SAMLResponse
                    // fields is processed once.
                    return;
                }
            }

        }

        /// <summary>
        /// Connect using SAML.
        /// </summary>
        /// <param name="samlResponse">SAMLResponse string encoded</param>
        private bool BENG_SAMLConnect(string samlResponse)
        {
            // Any exception from certificate loading or response processing is reported in a
            // message box and turned into a false result, which the caller shows as "Non OK".
            try
            {
                // Reloads the identity provider certificate from the configured path with empty
                // password arguments, and only when the field has been left null.
                if (_IDPCertificate == null)
                {
                    _IDPCertificate = BoardSAMLUtils.CertificateUtils.CreateCertificate(IDPCertificatePath, string.Empty, string.Empty);
                }

                // The whole settings object is passed, so processing uses whatever values the form
                // holds at the moment the response arrives; each returned username is shown in its
                // own message box.
                var SAMLUsernames = BoardSAMLUtils.SAMLUtils.ProcessSAMLResponse(samlResponse, _samlSettings);
                foreach (var username in SAMLUsernames)
                {
                    MessageBox.Show(username);
                }
                
            }
            catch (Exception ex)
            {
               MessageBox.Show(ex.Message);
                return false;
            }
            return true;

        }

        /// <summary>
        /// Reuses the single shared open dialog and resets its name, filter and single-select state
        /// each time.
        /// </summary>
        private string GetFilenameFromBrowseDialog(string filename, string filter)
        {
            openFileDialog.FileName = filename;
            openFileDialog.Filter = filter;
            openFileDialog.Multiselect = false;
            // The dialog result is ignored; on Cancel, FileName keeps the value set above, so the
            // previous path is returned and assigned back unchanged.
            openFileDialog.ShowDialog();
            return openFileDialog.FileName;
        }

        private void button_Browse_IDP_Certificate_Click(object sender, EventArgs e)
        {
            // Assigning the property updates the settings and, through UpdateGUI, the path box
            // before the certificate is read.
            IDPCertificatePath = GetFilenameFromBrowseDialog(IDPCertificatePath, FILTER_CERTIFICATE);
            try
            {
                // A file that can't be read as a certificate only produces a message; the path
                // stays stored in the settings.
                _IDPCertificate = BoardSAMLUtils.CertificateUtils.CreateCertificate(IDPCertificatePath, string.Empty, string.Empty);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        
        /// <summary>
        /// Starts a test login; the reply arrives later through webBrowser1_DocumentCompleted, not
        /// in this method.
        /// </summary>
        private void button_Connect_Click(object sender, EventArgs e)
        {
            try
            {
                // The request is built from the current settings, so fields such as the login URL,
                // issuer and signing options must already be filled in.
                var samlRequest = BoardSAMLUtils.SAMLUtils.CreateAuthenticationRequest(_samlSettings).SAMLRequest;

                // The SAMLRequest string becomes the raw POST body as UTF-8 bytes with no further
                // encoding here, so its text must already suit the form-urlencoded header below.
                var SAMLRequestToken = System.Text.Encoding.UTF8.GetBytes(samlRequest);
                var header = @"Content-Type: application/x-www-form-urlencoded" + System.Environment.NewLine;
                // Supplying post data makes the browser send a POST to the identity provider login
                // URL, loading the reply into this same control.
                webBrowser1.Navigate(IDPLoginURL, "_self", SAMLRequestToken, header);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }

        }

        /// <summary>
        /// Picks the signing certificate from the local machine's personal store; a null result
        /// returns before anything changes.
        /// </summary>
        private void button_Load_Signing_Certificate_Store_Click(object sender, EventArgs e)
        {
            _signingCertificate = BoardSAMLUtils.CertificateUtils.SelectCertificateFromStore(StoreName.My, StoreLocation.LocalMachine, string.Empty, string.Empty);
            if (_signingCertificate == null)
                return;
            // Path and password are cleared because a store certificate is identified by its
            // handle string instead; each assignment also refreshes the GUI.
            SignCertificatePath = string.Empty;
            SignCertificatePassword = string.Empty;
          
            // These boxes stay disabled only until the Sign checkbox is clicked or a browse
            // re-enables them.
            txt_Signing_Certificate_Path.Enabled = false;
            txt_Signing_Certificate_Password.Enabled = false;
            this.SignCertificateHandle = BoardSAMLUtils.CertificateUtils.HandleToString(_signingCertificate);
        }

        /// <summary>
        /// Browsing switches back to file mode, so the path and password boxes are re-enabled
        /// first.
        /// </summary>
        private void button_Browse_Signing_Certificate_Click(object sender, EventArgs e)
        {
            txt_Signing_Certificate_Path.Enabled = true;
            txt_Signing_Certificate_Password.Enabled = true;
            SignCertificatePath = GetFilenameFromBrowseDialog(SignCertificatePath, FILTER_CERTIFICATE_AND_PFX);
            try
            {
                // Uses the password already in the box, so a .pfx password has to be typed before
                // browsing; typing it later does not reload this certificate.
                _signingCertificate = BoardSAMLUtils.CertificateUtils.CreateCertificate(SignCertificatePath, SignCertificatePassword, string.Empty);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Same flow as the signing store selection, applied to the encryption certificate fields
        /// and handle.
        /// </summary>
        private void button_Load_Encryption_Certificate_Store_Click(object sender, EventArgs e)
        {
            _encryptionCertificate = BoardSAMLUtils.CertificateUtils.SelectCertificateFromStore(StoreName.My, StoreLocation.LocalMachine, string.Empty, string.Empty);
            if (_encryptionCertificate == null)
                return;

            EncryptCertificatePath = string.Empty;
            EncryptCertificatePassword = string.Empty;
           
            txt_Encryption_Certificate_Path.Enabled = false;
            txt_Encryption_Certificate_Password.Enabled = false;
            this.EncryptCertificateHandle = BoardSAMLUtils.CertificateUtils.HandleToString(_encryptionCertificate);
            
        }

        /// <summary>
        /// Same flow as browsing for the signing certificate; the encryption password must likewise
        /// be entered first.
        /// </summary>
        private void button_Browse_Encryption_Certificate_Click(object sender, EventArgs e)
        {
            txt_Encryption_Certificate_Path.Enabled = true;
            txt_Encryption_Certificate_Password.Enabled = true;
            EncryptCertificatePath = GetFilenameFromBrowseDialog(EncryptCertificatePath, FILTER_CERTIFICATE_AND_PFX);
            try
            {
                _encryptionCertificate = BoardSAMLUtils.CertificateUtils.CreateCertificate(EncryptCertificatePath, EncryptCertificatePassword, string.Empty);
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
            
        }

        /// <summary>
        /// Wired to Click rather than CheckedChanged, so it runs only for user clicks; Checked
        /// changes made by UpdateGUI or loading settings never reach it.
        /// </summary>
        private void chk_Sign_Click(object sender, EventArgs e)
        {
            var c = sender as CheckBox;
            // The chained assignment stores the checkbox state in SignRequest, then gives that
            // same value to all four signing controls, enabling or disabling them together.
            if (c != null)
                txt_Signing_Certificate_Path.Enabled = txt_Signing_Certificate_Password.Enabled = button_Load_Signing_Certificate_Store.Enabled =
                    button_Browse_Signing_Certificate.Enabled = this.SignRequest = c.Checked;
        }

        /// <summary>
        /// The same pattern for the encryption checkbox, setting EncryptAssertions and the four
        /// encryption controls.
        /// </summary>
        private void chk_Encryption_Click(object sender, EventArgs e)
        {
            var c = sender as CheckBox;
            if (c != null)
                txt_Encryption_Certificate_Path.Enabled = txt_Encryption_Certificate_Password.Enabled = button_Load_Encryption_Certificate_Store.Enabled =
                    button_Browse_Encryption_Certificate.Enabled = this.EncryptAssertions = c.Checked;
        }

        /// <summary>
        /// Only stores the flag; no other controls depend on it.
        /// </summary>
        private void chk_DecryptAssertions_Click(object sender, EventArgs e)
        {
            var c = sender as CheckBox;
            if (c != null)
                this.DecryptAssertions = c.Checked;
        }

        /// <summary>
        /// Writes to the fixed file name with no prompt.
        /// </summary>
        private void button_Save_Settings_Click(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog.Filter = FILTER_SETTINGS;
                var fileName = CONST_CONFIGURATION_FILENAME;
                // Passwords are encoded in the settings before serialization so the file holds the
                // encoded form, and decoded again afterwards so the form keeps working with plain
                // values.
                this.SignCertificatePassword = BoardSAMLUtils.SAMLUtils.GetEncodedToken(this.SignCertificatePassword);
                this.EncryptCertificatePassword = BoardSAMLUtils.SAMLUtils.GetEncodedToken(this.EncryptCertificatePassword);
                BoardSAMLUtils.SAMLSettingsUtils.SerializeSAMLSettings(this._samlSettings, fileName);
                // If serialization throws, these two decode steps are skipped and the encoded
                // values remain in the settings and the password boxes.
                this.SignCertificatePassword = BoardSAMLUtils.SAMLUtils.DecodeToken(this.SignCertificatePassword);
                this.EncryptCertificatePassword = BoardSAMLUtils.SAMLUtils.DecodeToken(this.EncryptCertificatePassword);
                MessageBox.Show(@"Done");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
           


        }

        /// <summary>
        /// A missing settings file makes this return without any message.
        /// </summary>
        private void button_Load_Settings_Click(object sender, EventArgs e)
        {
            try
            {
                var fileName = CONST_CONFIGURATION_FILENAME;
                if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName)) return;
                // Replaces the whole settings object; assigning the field directly does not call
                // UpdateGUI.
                this._samlSettings = BoardSAMLUtils.SAMLSettingsUtils.DeserializeSAMLSettings(this._samlSettings, fileName);
                // These property assignments decode the stored passwords and, because each setter
                // calls UpdateGUI, are also what pushes every loaded value into the controls.
                this.SignCertificatePassword = BoardSAMLUtils.SAMLUtils.DecodeToken(this.SignCertificatePassword);
                this.EncryptCertificatePassword = BoardSAMLUtils.SAMLUtils.DecodeToken(this.EncryptCertificatePassword);
            
                // Enabled states are changed only when the flag is true, because setting Checked
                // here does not run the Click handler; a false flag leaves the controls as they
                // were.
                if (this._samlSettings.SignRequest)
                {
                    chk_Sign.Checked = this._samlSettings.SignRequest;
                    txt_Signing_Certificate_Path.Enabled = this._samlSettings.SignRequest;
                    txt_Signing_Certificate_Password.Enabled = this._samlSettings.SignRequest;
                    button_Load_Signing_Certificate_Store.Enabled = this._samlSettings.SignRequest;
                    button_Browse_Signing_Certificate.Enabled = this._samlSettings.SignRequest;
                }
                if (this._samlSettings.EncryptAssertions)
                {
                    chk_Encryption.Checked = this._samlSettings.EncryptAssertions;
                    txt_Encryption_Certificate_Path.Enabled = this._samlSettings.EncryptAssertions;
                    txt_Encryption_Certificate_Password.Enabled = this._samlSettings.EncryptAssertions;
                    button_Load_Encryption_Certificate_Store.Enabled = this._samlSettings.EncryptAssertions;
                    button_Browse_Encryption_Certificate.Enabled = this._samlSettings.EncryptAssertions;
                }
                // UpdateGUI has already set this box from the loaded settings, so this line
                // assigns the same value again.
                chk_DecryptAssertions.Checked = this._samlSettings.DecryptAssertions;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Copies every setting into its control; it never touches Enabled states or the
        /// certificate handles, which have no controls.
        /// </summary>
        private void UpdateGUI(SAMLSettings settings)
        {
            txt_IDP_Login_URL.Text = settings.IDPLoginURL;
            txt_IDP_Certificate.Text = settings.IDPCertificatePath;
            txt_Entity_ID.Text = settings.EntityID;
            txt_Issuer.Text = settings.Issuer;
            chk_Sign.Checked = settings.SignRequest;
            txt_Signing_Certificate_Path.Text = settings.SignCertificatePath;
            txt_Signing_Certificate_Password.Text = settings.SignCertificatePassword;
            chk_Encryption.Checked = settings.EncryptAssertions;
            txt_Encryption_Certificate_Path.Text = settings.EncryptCertificatePath;
            txt_Encryption_Certificate_Password.Text = settings.EncryptCertificatePassword;
            chk_DecryptAssertions.Checked = settings.DecryptAssertions;
            txtAssertionConsumerServiceUrl.Text = settings.AssertionConsumerServiceUrl;
            chkEnableSHA256.Checked = settings.UseSHA256;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Each handler casts sender to the control type it is wired to and writes the new value
        /// back through the matching property, closing the loop with UpdateGUI.
        /// </summary>
        private void txt_IDP_Login_URL_TextChanged(object sender, EventArgs e)
        {
            IDPLoginURL = ((TextBox)sender).Text;
        }

        private void txt_IDP_Certificate_TextChanged(object sender, EventArgs e)
        {
            IDPCertificatePath = ((TextBox)sender).Text;
        }

        private void txt_Entity_ID_TextChanged(object sender, EventArgs e)
        {
            EntityID = ((TextBox)sender).Text;
        }

        private void txt_Issuer_TextChanged(object sender, EventArgs e)
        {
            Issuer = ((TextBox)sender).Text;
        }

        private void txt_Signing_Certificate_Path_TextChanged(object sender, EventArgs e)
        {
            SignCertificatePath = ((TextBox)sender).Text;
        }

        private void txt_Signing_Certificate_Password_TextChanged(object sender, EventArgs e)
        {
            SignCertificatePassword = ((TextBox)sender).Text;
        }

        private void txt_Encryption_Certificate_Path_TextChanged(object sender, EventArgs e)
        {
            EncryptCertificatePath = ((TextBox)sender).Text;

        }

        private void txt_Encryption_Certificate_Password_TextChanged(object sender, EventArgs e)
        {
            this.EncryptCertificatePassword = ((TextBox)sender).Text;
        }

        private void txtAssertionConsumerServiceUrl_TextChanged(object sender, EventArgs e)
        {
            this.AssertionConsumerServiceUrl = ((TextBox)sender).Text;
        }

        /// <summary>
        /// Unlike the other checkboxes, this one listens to CheckedChanged, so it also runs when
        /// UpdateGUI changes its state; it then writes back the value the settings already hold.
        /// </summary>
        private void chkEnableSHA256_CheckedChanged(object sender, EventArgs e)
        {
            var checkbox = ((CheckBox)sender);
            this.UseSHA256 = checkbox.Checked;
        }

        #endregion
    }
}
