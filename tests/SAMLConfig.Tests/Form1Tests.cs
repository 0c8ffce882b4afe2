/*
 * Drives Form1 as a user would, but through reflection on its private fields and handlers. The
 * cases type into a text box and click the signing check box, load a saved settings file, and
 * browse a file that is not a certificate. A last case checks that DecodeToken rejects text that
 * is not base64.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BoardSAMLUtils;
using SAML_Win_Form;
using Xunit;

namespace SAMLConfig.Tests
{
    public class Form1Tests
    {
        private static T Field<T>(Form1 form, string name)
        {
            // GetField returns null for a name the form lacks, so a renamed control makes this
            // throw NullReferenceException rather than fail an assertion.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void WindowOpensWithItsIcon()
        {
            using (var form = new Form1())
            {
                Assert.Equal("SAML Authentication", form.Text);
                Assert.Equal(16, form.Icon.Width);
            }
        }

        [Fact]
        public void EditingLandsInTheSettingsAndTheSigningTickEnablesItsBoxes()
        {
            using (var form = new Form1())
            {
                Field<TextBox>(form, "txt_Issuer").Text = "urn:sp";
                var sign = Field<CheckBox>(form, "chk_Sign");
                // OnClick is protected, so it is invoked by reflection. On a CheckBox with
                // AutoCheck it toggles Checked as a real click would, and it raises Click.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sign, new object[] { EventArgs.Empty });

                Assert.Equal("urn:sp", form.Issuer);
                Assert.True(form.SignRequest);
                Assert.True(Field<TextBox>(form, "txt_Signing_Certificate_Path").Enabled);
                Assert.True(Field<Button>(form, "button_Browse_Signing_Certificate").Enabled);
            }
        }

        [Fact]
        public void LoadSettingsReadsWhatSaveSettingsWrote()
        {
            // A fresh temporary folder becomes the current directory, so the relative file name
            // below is written there. The finally block restores the directory and deletes the
            // folder.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var previous = Environment.CurrentDirectory;
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            try
            {
                // The passwords are passed in base64, as GetEncodedToken gives them, and the form
                // is expected to show the signing password decoded as "secret".
                var settings = new SAMLSettings(TestFiles.IDP_URL, "idp.cer", "sp", "urn:sp", true, "sp.pfx", SAMLUtils.GetEncodedToken("secret"), string.Empty,
                    false, string.Empty, SAMLUtils.GetEncodedToken(string.Empty), string.Empty, true, DateTime.Now,
                    "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST", "2.0", false, "http://localhost/acs") { UseSHA256 = true };
                SAMLSettingsUtils.SerializeSAMLSettings(settings, "SAMLSettings.xml");

                using (var form = new Form1())
                {
                    // The handler is called directly with a null sender, and the asserts below
                    // check what it read from the file just written.
                    typeof(Form1).GetMethod("button_Load_Settings_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

                    Assert.Equal(TestFiles.IDP_URL, Field<TextBox>(form, "txt_IDP_Login_URL").Text);
                    Assert.Equal("http://localhost/acs", Field<TextBox>(form, "txtAssertionConsumerServiceUrl").Text);
                    Assert.Equal("secret", Field<TextBox>(form, "txt_Signing_Certificate_Password").Text);
                    Assert.True(Field<TextBox>(form, "txt_Signing_Certificate_Password").Enabled);
                    Assert.True(Field<CheckBox>(form, "chk_DecryptAssertions").Checked);
                    Assert.True(Field<CheckBox>(form, "chkEnableSHA256").Checked);
                }
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BrowsingAFileThatIsNoCertificateShowsTheErrorInsteadOfThrowing()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "not a certificate");
            try
            {
                using (var form = new Form1())
                using (var closer = new Timer { Interval = 200 })
                {
                    // The Windows Forms timer ticks while the handler's modal dialog runs its
                    // message loop. It closes every open form except the test's own, so the test
                    // does not hang.
                    closer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(open => open != form).ToList().ForEach(open => open.Close());
                    closer.Start();
                    form.IDPCertificatePath = file;
                    typeof(Form1).GetMethod("button_Browse_IDP_Certificate_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

                    // Reaching this line means the handler did not throw, since Invoke would wrap
                    // an exception in TargetInvocationException; the path stays as it was set.
                    Assert.Equal(file, form.IDPCertificatePath);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DecodingTextThatIsNotBase64Throws()
        {
            // The space and the '!' are not base64 characters, so Convert.FromBase64String throws
            // FormatException.
            Assert.Throws<FormatException>(() => SAMLUtils.DecodeToken("not base64!"));
        }
    }
}
