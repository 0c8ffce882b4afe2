using System.ComponentModel;
using System.Windows.Forms;

namespace SAML_Win_Form
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            this.webBrowser1 = new WebBrowser();
            this.openFileDialog = new OpenFileDialog();
            this.txt_IDP_Certificate = new TextBox();
            this.txt_IDP_Login_URL = new TextBox();
            this.button_Browse_IDP_Certificate = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.button_Connect = new Button();
            this.label3 = new Label();
            this.txt_Entity_ID = new TextBox();
            this.label4 = new Label();
            this.txt_Issuer = new TextBox();
            this.chk_Sign = new CheckBox();
            this.chk_Encryption = new CheckBox();
            this.txt_Signing_Certificate_Path = new TextBox();
            this.label6 = new Label();
            this.label7 = new Label();
            this.txt_Signing_Certificate_Password = new TextBox();
            this.button_Browse_Signing_Certificate = new Button();
            this.button_Load_Signing_Certificate_Store = new Button();
            this.label9 = new Label();
            this.txt_Encryption_Certificate_Path = new TextBox();
            this.label10 = new Label();
            this.txt_Encryption_Certificate_Password = new TextBox();
            this.button_Browse_Encryption_Certificate = new Button();
            this.button_Load_Encryption_Certificate_Store = new Button();
            this.chk_DecryptAssertions = new CheckBox();
            this.button_Save_Settings = new Button();
            this.button_Load_Settings = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.txtAssertionConsumerServiceUrl = new TextBox();
            this.label5 = new Label();
            this.chkEnableSHA256 = new CheckBox();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            this.webBrowser1.Location = new System.Drawing.Point(-5, 328);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(884, 463);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // txt_IDP_Certificate
            // 
            this.txt_IDP_Certificate.Location = new System.Drawing.Point(198, 41);
            this.txt_IDP_Certificate.Name = "txt_IDP_Certificate";
            this.txt_IDP_Certificate.Size = new System.Drawing.Size(591, 20);
            this.txt_IDP_Certificate.TabIndex = 1;
            this.txt_IDP_Certificate.TextChanged += new System.EventHandler(this.txt_IDP_Certificate_TextChanged);
            // 
            // txt_IDP_Login_URL
            // 
            this.txt_IDP_Login_URL.Location = new System.Drawing.Point(198, 15);
            this.txt_IDP_Login_URL.Name = "txt_IDP_Login_URL";
            this.txt_IDP_Login_URL.Size = new System.Drawing.Size(591, 20);
            this.txt_IDP_Login_URL.TabIndex = 2;
            this.txt_IDP_Login_URL.TextChanged += new System.EventHandler(this.txt_IDP_Login_URL_TextChanged);
            // 
            // button_Browse_IDP_Certificate
            // 
            this.button_Browse_IDP_Certificate.Location = new System.Drawing.Point(795, 41);
            this.button_Browse_IDP_Certificate.Name = "button_Browse_IDP_Certificate";
            this.button_Browse_IDP_Certificate.Size = new System.Drawing.Size(75, 23);
            this.button_Browse_IDP_Certificate.TabIndex = 3;
            this.button_Browse_IDP_Certificate.Text = "Browse...";
            this.button_Browse_IDP_Certificate.UseVisualStyleBackColor = true;
            this.button_Browse_IDP_Certificate.Click += new System.EventHandler(this.button_Browse_IDP_Certificate_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(133, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Identity Provider Certificate";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(137, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Identity Provider Login URL";
            // 
            // button_Connect
            // 
            this.button_Connect.Location = new System.Drawing.Point(201, 287);
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.Size = new System.Drawing.Size(100, 23);
            this.button_Connect.TabIndex = 7;
            this.button_Connect.Text = "Test Connect...";
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Entity ID";
            // 
            // txt_Entity_ID
            // 
            this.txt_Entity_ID.Location = new System.Drawing.Point(198, 67);
            this.txt_Entity_ID.Name = "txt_Entity_ID";
            this.txt_Entity_ID.Size = new System.Drawing.Size(591, 20);
            this.txt_Entity_ID.TabIndex = 9;
            this.txt_Entity_ID.TextChanged += new System.EventHandler(this.txt_Entity_ID_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Issuer";
            // 
            // txt_Issuer
            // 
            this.txt_Issuer.Location = new System.Drawing.Point(198, 93);
            this.txt_Issuer.Name = "txt_Issuer";
            this.txt_Issuer.Size = new System.Drawing.Size(591, 20);
            this.txt_Issuer.TabIndex = 11;
            this.txt_Issuer.TextChanged += new System.EventHandler(this.txt_Issuer_TextChanged);
            // 
            // chk_Sign
            // 
            this.chk_Sign.AutoSize = true;
            this.chk_Sign.Location = new System.Drawing.Point(15, 169);
            this.chk_Sign.Name = "chk_Sign";
            this.chk_Sign.Size = new System.Drawing.Size(140, 17);
            this.chk_Sign.TabIndex = 12;
            this.chk_Sign.Text = "Enable Request Signing";
            this.chk_Sign.UseVisualStyleBackColor = true;
            this.chk_Sign.Click += new System.EventHandler(this.chk_Sign_Click);
            // 
            // chk_Encryption
            // 
            this.chk_Encryption.AutoSize = true;
            this.chk_Encryption.Location = new System.Drawing.Point(15, 223);
            this.chk_Encryption.Name = "chk_Encryption";
            this.chk_Encryption.Size = new System.Drawing.Size(158, 17);
            this.chk_Encryption.TabIndex = 13;
            this.chk_Encryption.Text = "Enable Assertion Encryption";
            this.chk_Encryption.UseVisualStyleBackColor = true;
            this.chk_Encryption.Click += new System.EventHandler(this.chk_Encryption_Click);
            // 
            // txt_Signing_Certificate_Path
            // 
            this.txt_Signing_Certificate_Path.Enabled = false;
            this.txt_Signing_Certificate_Path.Location = new System.Drawing.Point(198, 188);
            this.txt_Signing_Certificate_Path.Name = "txt_Signing_Certificate_Path";
            this.txt_Signing_Certificate_Path.Size = new System.Drawing.Size(300, 20);
            this.txt_Signing_Certificate_Path.TabIndex = 15;
            this.txt_Signing_Certificate_Path.TextChanged += new System.EventHandler(this.txt_Signing_Certificate_Path_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(113, 191);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = "Certificate Path";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(516, 191);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 13);
            this.label7.TabIndex = 17;
            this.label7.Text = "Password";
            // 
            // txt_Signing_Certificate_Password
            // 
            this.txt_Signing_Certificate_Password.Enabled = false;
            this.txt_Signing_Certificate_Password.Location = new System.Drawing.Point(575, 188);
            this.txt_Signing_Certificate_Password.Name = "txt_Signing_Certificate_Password";
            this.txt_Signing_Certificate_Password.PasswordChar = '*';
            this.txt_Signing_Certificate_Password.Size = new System.Drawing.Size(100, 20);
            this.txt_Signing_Certificate_Password.TabIndex = 18;
            this.txt_Signing_Certificate_Password.TextChanged += new System.EventHandler(this.txt_Signing_Certificate_Password_TextChanged);
            // 
            // button_Browse_Signing_Certificate
            // 
            this.button_Browse_Signing_Certificate.Enabled = false;
            this.button_Browse_Signing_Certificate.Location = new System.Drawing.Point(681, 186);
            this.button_Browse_Signing_Certificate.Name = "button_Browse_Signing_Certificate";
            this.button_Browse_Signing_Certificate.Size = new System.Drawing.Size(75, 23);
            this.button_Browse_Signing_Certificate.TabIndex = 19;
            this.button_Browse_Signing_Certificate.Text = "Browse...";
            this.button_Browse_Signing_Certificate.UseVisualStyleBackColor = true;
            this.button_Browse_Signing_Certificate.Click += new System.EventHandler(this.button_Browse_Signing_Certificate_Click);
            // 
            // button_Load_Signing_Certificate_Store
            // 
            this.button_Load_Signing_Certificate_Store.Enabled = false;
            this.button_Load_Signing_Certificate_Store.Location = new System.Drawing.Point(762, 186);
            this.button_Load_Signing_Certificate_Store.Name = "button_Load_Signing_Certificate_Store";
            this.button_Load_Signing_Certificate_Store.Size = new System.Drawing.Size(108, 23);
            this.button_Load_Signing_Certificate_Store.TabIndex = 20;
            this.button_Load_Signing_Certificate_Store.Text = "Load from store...";
            this.button_Load_Signing_Certificate_Store.UseVisualStyleBackColor = true;
            this.button_Load_Signing_Certificate_Store.Click += new System.EventHandler(this.button_Load_Signing_Certificate_Store_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(116, 242);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(79, 13);
            this.label9.TabIndex = 22;
            this.label9.Text = "Certificate Path";
            // 
            // txt_Encryption_Certificate_Path
            // 
            this.txt_Encryption_Certificate_Path.Enabled = false;
            this.txt_Encryption_Certificate_Path.Location = new System.Drawing.Point(201, 239);
            this.txt_Encryption_Certificate_Path.Name = "txt_Encryption_Certificate_Path";
            this.txt_Encryption_Certificate_Path.Size = new System.Drawing.Size(300, 20);
            this.txt_Encryption_Certificate_Path.TabIndex = 23;
            this.txt_Encryption_Certificate_Path.TextChanged += new System.EventHandler(this.txt_Encryption_Certificate_Path_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(516, 242);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 13);
            this.label10.TabIndex = 24;
            this.label10.Text = "Password";
            // 
            // txt_Encryption_Certificate_Password
            // 
            this.txt_Encryption_Certificate_Password.Enabled = false;
            this.txt_Encryption_Certificate_Password.Location = new System.Drawing.Point(575, 239);
            this.txt_Encryption_Certificate_Password.Name = "txt_Encryption_Certificate_Password";
            this.txt_Encryption_Certificate_Password.PasswordChar = '*';
            this.txt_Encryption_Certificate_Password.Size = new System.Drawing.Size(100, 20);
            this.txt_Encryption_Certificate_Password.TabIndex = 25;
            this.txt_Encryption_Certificate_Password.TextChanged += new System.EventHandler(this.txt_Encryption_Certificate_Password_TextChanged);
            // 
            // button_Browse_Encryption_Certificate
            // 
            this.button_Browse_Encryption_Certificate.Enabled = false;
            this.button_Browse_Encryption_Certificate.Location = new System.Drawing.Point(681, 237);
            this.button_Browse_Encryption_Certificate.Name = "button_Browse_Encryption_Certificate";
            this.button_Browse_Encryption_Certificate.Size = new System.Drawing.Size(75, 23);
            this.button_Browse_Encryption_Certificate.TabIndex = 26;
            this.button_Browse_Encryption_Certificate.Text = "Browse...";
            this.button_Browse_Encryption_Certificate.UseVisualStyleBackColor = true;
            this.button_Browse_Encryption_Certificate.Click += new System.EventHandler(this.button_Browse_Encryption_Certificate_Click);
            // 
            // button_Load_Encryption_Certificate_Store
            // 
            this.button_Load_Encryption_Certificate_Store.Enabled = false;
            this.button_Load_Encryption_Certificate_Store.Location = new System.Drawing.Point(762, 237);
            this.button_Load_Encryption_Certificate_Store.Name = "button_Load_Encryption_Certificate_Store";
            this.button_Load_Encryption_Certificate_Store.Size = new System.Drawing.Size(108, 23);
            this.button_Load_Encryption_Certificate_Store.TabIndex = 27;
            this.button_Load_Encryption_Certificate_Store.Text = "Load from store...";
            this.button_Load_Encryption_Certificate_Store.UseVisualStyleBackColor = true;
            this.button_Load_Encryption_Certificate_Store.Click += new System.EventHandler(this.button_Load_Encryption_Certificate_Store_Click);
            // 
            // chk_DecryptAssertions
            // 
            this.chk_DecryptAssertions.AutoSize = true;
            this.chk_DecryptAssertions.Location = new System.Drawing.Point(15, 271);
            this.chk_DecryptAssertions.Name = "chk_DecryptAssertions";
            this.chk_DecryptAssertions.Size = new System.Drawing.Size(114, 17);
            this.chk_DecryptAssertions.TabIndex = 28;
            this.chk_DecryptAssertions.Text = "Decrypt Assertions";
            this.chk_DecryptAssertions.UseVisualStyleBackColor = true;
            this.chk_DecryptAssertions.Click += new System.EventHandler(this.chk_DecryptAssertions_Click);
            // 
            // button_Save_Settings
            // 
            this.button_Save_Settings.Location = new System.Drawing.Point(307, 287);
            this.button_Save_Settings.Name = "button_Save_Settings";
            this.button_Save_Settings.Size = new System.Drawing.Size(100, 23);
            this.button_Save_Settings.TabIndex = 29;
            this.button_Save_Settings.Text = "Save Settings...";
            this.button_Save_Settings.UseVisualStyleBackColor = true;
            this.button_Save_Settings.Click += new System.EventHandler(this.button_Save_Settings_Click);
            // 
            // button_Load_Settings
            // 
            this.button_Load_Settings.Location = new System.Drawing.Point(413, 287);
            this.button_Load_Settings.Name = "button_Load_Settings";
            this.button_Load_Settings.Size = new System.Drawing.Size(100, 23);
            this.button_Load_Settings.TabIndex = 30;
            this.button_Load_Settings.Text = "Load Settings...";
            this.button_Load_Settings.UseVisualStyleBackColor = true;
            this.button_Load_Settings.Click += new System.EventHandler(this.button_Load_Settings_Click);
            // 
            // txtAssertionConsumerServiceUrl
            // 
            this.txtAssertionConsumerServiceUrl.Location = new System.Drawing.Point(198, 121);
            this.txtAssertionConsumerServiceUrl.Name = "txtAssertionConsumerServiceUrl";
            this.txtAssertionConsumerServiceUrl.Size = new System.Drawing.Size(591, 20);
            this.txtAssertionConsumerServiceUrl.TabIndex = 32;
            this.txtAssertionConsumerServiceUrl.TextChanged += new System.EventHandler(this.txtAssertionConsumerServiceUrl_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 124);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(146, 13);
            this.label5.TabIndex = 31;
            this.label5.Text = "AssertionConsumerServiceUrl";
            // 
            // chkEnableSHA256
            // 
            this.chkEnableSHA256.AutoSize = true;
            this.chkEnableSHA256.Location = new System.Drawing.Point(198, 165);
            this.chkEnableSHA256.Name = "chkEnableSHA256";
            this.chkEnableSHA256.Size = new System.Drawing.Size(102, 17);
            this.chkEnableSHA256.TabIndex = 34;
            this.chkEnableSHA256.Text = "Enable SHA256";
            this.chkEnableSHA256.UseVisualStyleBackColor = true;
            this.chkEnableSHA256.CheckedChanged += new System.EventHandler(this.chkEnableSHA256_CheckedChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(882, 798);
            this.Controls.Add(this.chkEnableSHA256);
            this.Controls.Add(this.txtAssertionConsumerServiceUrl);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.button_Load_Settings);
            this.Controls.Add(this.button_Save_Settings);
            this.Controls.Add(this.chk_DecryptAssertions);
            this.Controls.Add(this.button_Load_Encryption_Certificate_Store);
            this.Controls.Add(this.button_Browse_Encryption_Certificate);
            this.Controls.Add(this.txt_Encryption_Certificate_Password);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txt_Encryption_Certificate_Path);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.button_Load_Signing_Certificate_Store);
            this.Controls.Add(this.button_Browse_Signing_Certificate);
            this.Controls.Add(this.txt_Signing_Certificate_Password);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txt_Signing_Certificate_Path);
            this.Controls.Add(this.chk_Encryption);
            this.Controls.Add(this.chk_Sign);
            this.Controls.Add(this.txt_Issuer);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txt_Entity_ID);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.button_Connect);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_Browse_IDP_Certificate);
            this.Controls.Add(this.txt_IDP_Login_URL);
            this.Controls.Add(this.txt_IDP_Certificate);
            this.Controls.Add(this.webBrowser1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "SAML Authentication";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private WebBrowser webBrowser1;
        private OpenFileDialog openFileDialog;
        private TextBox txt_IDP_Certificate;
        private TextBox txt_IDP_Login_URL;
        private Button button_Browse_IDP_Certificate;
        private Label label1;
        private Label label2;
        private Button button_Connect;
        private Label label3;
        private TextBox txt_Entity_ID;
        private Label label4;
        private TextBox txt_Issuer;
        private CheckBox chk_Sign;
        private CheckBox chk_Encryption;
        private TextBox txt_Signing_Certificate_Path;
        private Label label6;
        private Label label7;
        private TextBox txt_Signing_Certificate_Password;
        private Button button_Browse_Signing_Certificate;
        private Button button_Load_Signing_Certificate_Store;
        private Label label9;
        private TextBox txt_Encryption_Certificate_Path;
        private Label label10;
        private TextBox txt_Encryption_Certificate_Password;
        private Button button_Browse_Encryption_Certificate;
        private Button button_Load_Encryption_Certificate_Store;
        private CheckBox chk_DecryptAssertions;
        private Button button_Save_Settings;
        private Button button_Load_Settings;
        private SaveFileDialog saveFileDialog;
        private TextBox txtAssertionConsumerServiceUrl;
        private Label label5;
        private CheckBox chkEnableSHA256;
    }
}
