/*
 * A dialog that sends a report by web, email or file. Each button first runs CheckContactDetails,
 * which blocks when contact details are missing and otherwise writes the email address into the
 * report or clears it. Report must be set before any button is used. Its setter also makes this
 * form the report's parent window. SubmissionType drives the title, labels, subject, failure text
 * and form height. The contact choice and address are loaded from settings in the constructor and
 * saved whenever the form closes. In OEM mode the email route is hidden.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Pritelio.CustomerService.Reporting.Properties;

namespace Pritelio.CustomerService.Reporting
{
    class SubmitForm : Form
    {
        private ImageList images;
        private Panel webIcon;
        private Panel emailIcon;
        private Panel saveIcon;
        private Label webLabel;
        private Label emailLabel;
        private Label saveLabel;
        private Button web;
        private Button email;
        private Button save;
        private Label explanation;
        private System.ComponentModel.IContainer components;
        private Report report;
        private string address;
        private string subject;
        private string note;
        private string filename;
        private CheckBox includeComputerSpecification;
        private SubmissionType submissionType;
        private TextBox emailAddress;
        private Label addressLabel;
        private CheckBox contactable;
        private string submitFailedText;
        /// <summary>
        /// The vertical space of the contact options: the gap from the contactable box's top down
        /// to the web icon's top. For example, tops of 100 and 160 give 60, so a 300-pixel form
        /// drops to 240 for non-report types.
        /// </summary>
        private readonly int contactableOptionsHeight;
        private readonly int defaultHeight;


        /// <summary>
        /// Both heights are measured right after InitializeComponent, while the form still has its
        /// designer layout. They must be set before UpdateDisplayTextForSubmissionType, which uses
        /// them.
        /// </summary>
        public SubmitForm()
        {
            InitializeComponent();
            contactableOptionsHeight = webIcon.Top - contactable.Top;
            defaultHeight = Height;
            address = Resources.EmailAddress;
            submissionType = SubmissionType.Report;
            UpdateDisplayTextForSubmissionType();
            // Runs before any setting is read, so the values read below are the upgraded ones.
            UpgradeSettings();
            if ( OemSettings.IsOemVersion )
            {
                email.Visible = false;
                emailIcon.Visible = false;
                emailLabel.Visible = false;
            }

            contactable.Checked = Settings.Default.Contactable;
            
            emailAddress.Text = Settings.Default.EmailAddress;
            // True also when the stored text equals the placeholder. In that case the placeholder
            // is shown in gray instead.
            if ( NoEmailAddress() )
            {
                emailAddress.Text = Resources.YourEmailAddress;
                emailAddress.ForeColor = SystemColors.GrayText;
            }
        }

        /// <summary>
        /// The flag is cleared and saved right after Upgrade, so later runs skip it. If the save
        /// hits an access error, the cleared flag is not stored and the next run upgrades again.
        /// </summary>
        private static void UpgradeSettings()
        {
            if (Settings.Default.CallUpgrade)
            {
                Settings.Default.Upgrade();
                Settings.Default.CallUpgrade = false;
                SaveSettings();
            }
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Texts, positions and sizes come from the form's resources. The image list holds three
        /// images, read by index in the paint handlers: 0 for web, 1 for email and 2 for save. Both
        /// check boxes start checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubmitForm));
            this.webLabel = new System.Windows.Forms.Label();
            this.emailLabel = new System.Windows.Forms.Label();
            this.saveLabel = new System.Windows.Forms.Label();
            this.web = new System.Windows.Forms.Button();
            this.email = new System.Windows.Forms.Button();
            this.save = new System.Windows.Forms.Button();
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.webIcon = new System.Windows.Forms.Panel();
            this.emailIcon = new System.Windows.Forms.Panel();
            this.saveIcon = new System.Windows.Forms.Panel();
            this.explanation = new System.Windows.Forms.Label();
            this.includeComputerSpecification = new System.Windows.Forms.CheckBox();
            this.emailAddress = new System.Windows.Forms.TextBox();
            this.addressLabel = new System.Windows.Forms.Label();
            this.contactable = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // webLabel
            // 
            resources.ApplyResources(this.webLabel, "webLabel");
            this.webLabel.Name = "webLabel";
            // 
            // emailLabel
            // 
            resources.ApplyResources(this.emailLabel, "emailLabel");
            this.emailLabel.Name = "emailLabel";
            // 
            // saveLabel
            // 
            resources.ApplyResources(this.saveLabel, "saveLabel");
            this.saveLabel.Name = "saveLabel";
            // 
            // web
            // 
            resources.ApplyResources(this.web, "web");
            this.web.Name = "web";
            this.web.Click += new System.EventHandler(this.web_Click);
            // 
            // email
            // 
            resources.ApplyResources(this.email, "email");
            this.email.Name = "email";
            this.email.Click += new System.EventHandler(this.email_Click);
            // 
            // save
            // 
            resources.ApplyResources(this.save, "save");
            this.save.Name = "save";
            this.save.Click += new System.EventHandler(this.save_Click);
            // 
            // images
            // 
            this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = System.Drawing.Color.Transparent;
            this.images.Images.SetKeyName(0, "");
            this.images.Images.SetKeyName(1, "");
            this.images.Images.SetKeyName(2, "");
            // 
            // webIcon
            // 
            resources.ApplyResources(this.webIcon, "webIcon");
            this.webIcon.Name = "webIcon";
            this.webIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.webIcon_Paint);
            // 
            // emailIcon
            // 
            resources.ApplyResources(this.emailIcon, "emailIcon");
            this.emailIcon.Name = "emailIcon";
            this.emailIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.emailIcon_Paint);
            // 
            // saveIcon
            // 
            resources.ApplyResources(this.saveIcon, "saveIcon");
            this.saveIcon.Name = "saveIcon";
            this.saveIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.saveIcon_Paint);
            // 
            // explanation
            // 
            resources.ApplyResources(this.explanation, "explanation");
            this.explanation.Name = "explanation";
            // 
            // includeComputerSpecification
            // 
            resources.ApplyResources(this.includeComputerSpecification, "includeComputerSpecification");
            this.includeComputerSpecification.Checked = true;
            this.includeComputerSpecification.CheckState = System.Windows.Forms.CheckState.Checked;
            this.includeComputerSpecification.Name = "includeComputerSpecification";
            this.includeComputerSpecification.UseVisualStyleBackColor = true;
            this.includeComputerSpecification.CheckedChanged += new System.EventHandler(this.includeComputerSpecification_CheckedChanged);
            // 
            // emailAddress
            // 
            resources.ApplyResources(this.emailAddress, "emailAddress");
            this.emailAddress.Name = "emailAddress";
            this.emailAddress.Leave += new System.EventHandler(this.emailAddress_Leave);
            this.emailAddress.Enter += new System.EventHandler(this.emailAddress_Enter);
            // 
            // addressLabel
            // 
            resources.ApplyResources(this.addressLabel, "addressLabel");
            this.addressLabel.Name = "addressLabel";
            // 
            // contactable
            // 
            resources.ApplyResources(this.contactable, "contactable");
            this.contactable.Checked = true;
            this.contactable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.contactable.Name = "contactable";
            this.contactable.UseVisualStyleBackColor = true;
            this.contactable.CheckedChanged += new System.EventHandler(this.contactable_CheckedChanged);
            // 
            // SubmitForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.emailAddress);
            this.Controls.Add(this.addressLabel);
            this.Controls.Add(this.contactable);
            this.Controls.Add(this.includeComputerSpecification);
            this.Controls.Add(this.explanation);
            this.Controls.Add(this.webIcon);
            this.Controls.Add(this.save);
            this.Controls.Add(this.email);
            this.Controls.Add(this.web);
            this.Controls.Add(this.saveLabel);
            this.Controls.Add(this.emailLabel);
            this.Controls.Add(this.webLabel);
            this.Controls.Add(this.emailIcon);
            this.Controls.Add(this.saveIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubmitForm";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SubmitForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void webIcon_Paint( object sender, PaintEventArgs e )
        {
            PaintIcon( e, images.Images[0] );
        }

        private void emailIcon_Paint( object sender, PaintEventArgs e )
        {
            PaintIcon( e, images.Images[1] );
        }

        private void saveIcon_Paint( object sender, PaintEventArgs e )
        {
            PaintIcon( e, images.Images[2] );
        }

        private static void PaintIcon( PaintEventArgs e, Image image )
        {
            // Draws at the panel's origin at the image's own size.
            e.Graphics.DrawImageUnscaled( image, 0, 0 );
        }

        /// <summary>
        /// Shows a wait cursor while the web submission runs. On success the form closes, which
        /// also saves the contact details. On failure it stays open so another route can be tried.
        /// </summary>
        private void web_Click( object sender, EventArgs e )
        {
            if ( !CheckContactDetails() )
            {
                return;
            }

            Cursor = Cursors.WaitCursor;
            bool submitted = report.ReportViaWeb();
            Cursor = Cursors.Default;
            if ( submitted )
            {
                Close();
            }
            else
            {
                MessageBox.Show(
                    this, submitFailedText, SubmitTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
            }
        }

        private string SubmitTitle
        {
            get
            {
                // Every type other than Report uses the request title.
                switch ( submissionType )
                {
                    case SubmissionType.Report:
                        return Resources.ReportSubmitTitle;
                    default:
                        return Resources.RequestSubmitTitle;
                }
            }
        }

        /// <summary>
        /// The form stays open whether or not the email program starts. On failure the message
        /// names the current Address.
        /// </summary>
        private void email_Click( object sender, EventArgs e )
        {
            if ( !CheckContactDetails() )
            {
                return;
            }

            bool startedEmail = report.ReportViaMailto(Address, Subject, Note, DefaultFileName);
            if ( !startedEmail )
            {
                string message = string.Format(CultureInfo.CurrentCulture, "Unable to open your email program. Try saving the report to disk and then email it to {0}", Address);
                MessageBox.Show(
                    this, message, SubmitTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
            }
        }

        private void save_Click( object sender, EventArgs e )
        {
            if ( !CheckContactDetails() )
            {
                return;
            }

            // ReportToFile returns null when no file was written, and the form then stays open.
            filename = report.ReportToFile( DefaultFileName );
            if ( filename != null )
            {
                Close();
            }
        }

        /// <summary>
        /// The placeholder comparison is culture-sensitive and case-sensitive, so text differing
        /// only in case counts as an address.
        /// </summary>
        private bool NoEmailAddress()
        {
            if ( emailAddress.Text.Length == 0 )
            {
                return true;
            }

            if ( string.Compare( emailAddress.Text, Resources.YourEmailAddress, StringComparison.CurrentCulture ) == 0 )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Blocks only for a Report when contacting is allowed but no real address is given. For
        /// example, a Report with the box checked and the placeholder showing gets a message and
        /// false. With the box unchecked, the report's address is set to null and true is returned.
        /// Request types never block, even though their contact box is hidden and keeps its last
        /// state.
        /// </summary>
        private bool CheckContactDetails()
        {
            if ( submissionType == SubmissionType.Report && contactable.Checked && NoEmailAddress() )
            {
                RightToLeftAwareMessageBox.Show(this, Resources.NoEmailAddress, Resources.MissingInformation,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // The address is attached to the report only while contacting is allowed and an
            // address, not the placeholder, is given.
            if (contactable.Checked && !NoEmailAddress())
            {
                report.SetEmailAddress(emailAddress.Text);
            }
            else
            {
                report.SetEmailAddress(null);
            }
            return true;
        }

        /// <summary>
        /// Stores the text as shown, placeholder included. The constructor recognises the
        /// placeholder on the next load.
        /// </summary>
        private void SaveContactDetails()
        {
            Settings.Default.Contactable = contactable.Checked;
            Settings.Default.EmailAddress = emailAddress.Text;
            SaveSettings();
        }

        /// <summary>
        /// Only access errors are swallowed; any other exception from Save propagates to the
        /// caller.
        /// </summary>
        private static void SaveSettings()
        {
            try
            {
                Settings.Default.Save();
            }
            catch (UnauthorizedAccessException)
            {
                // For some reason we can't save settings (no filesystem permission), we can ignore
                // this (although it probably won't be saved for future instances of this program)
            }
        }

        private string DefaultFileName
        {
            get
            {
                switch ( submissionType )
                {
                    case SubmissionType.Report:
                        return Resources.DefaultReportFilename;
                    default:
                        return Resources.DefaultRequestFilename;
                }
            }
        }

        /// <summary>
        /// The setter dereferences the value, so assigning null throws.
        /// </summary>
        public Report Report
        {
            get { return report; }
            set
            {
                report = value;
                report.ParentWindow = this;
            }
        }

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        /// <summary>
        /// Setting the type recomputes the subject, so a Subject set earlier is overwritten. Set
        /// SubmissionType first.
        /// </summary>
        public SubmissionType SubmissionType
        {
            get { return submissionType; }
            set
            {
                submissionType = value;
                UpdateDisplayTextForSubmissionType();
            }
        }
        
        /// <summary>
        /// The word for "report" or "request" is inserted into each format string. In the non-OEM
        /// save label, the second argument is the resource address, not the Address property.
        /// </summary>
        private void UpdateDisplayTextForSubmissionType()
        {
            string document;
            switch ( submissionType )
            {
                case SubmissionType.Report:
                    document = Resources.ReportWord;
                    contactable.Visible = true;
                    addressLabel.Visible = true;
                    emailAddress.Visible = true;
                    Height = defaultHeight;
                    break;
                default:
                    document = Resources.RequestWord;
                    contactable.Visible = false;
                    addressLabel.Visible = false;
                    emailAddress.Visible = false;
                    // The non-report layout shrinks the form by the hidden contact options; the
                    // report layout above gives their height back.
                    Height = defaultHeight - contactableOptionsHeight;
                    break;
            }

            this.Text = SubmitTitle;
            subject = string.Format(CultureInfo.CurrentCulture, Resources.EmailSubject, document);
            submitFailedText = string.Format(CultureInfo.CurrentCulture, Resources.SubmitFailed, document);
            explanation.Text = string.Format(CultureInfo.CurrentCulture, Resources.ChoosePreferredMethodForSubmitting, document);
            webLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.SendOverInternet, document);
            emailLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.SendViaEmail, document);
            if ( OemSettings.IsOemVersion )
            {
                saveLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.SaveToFileOem, document);
            }
            else
            {
                saveLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.SaveToFile, document, Resources.EmailAddress);
            }
        }

        private void includeComputerSpecification_CheckedChanged( object sender, EventArgs e )
        {
            // Writes straight through to the report, so Report must already be set when the box is
            // toggled.
            report.IncludeMachineSpecification = includeComputerSpecification.Checked;
        }

        private void contactable_CheckedChanged( object sender, EventArgs e )
        {
            // Disabling the box keeps its text, and CheckContactDetails then ignores it.
            emailAddress.Enabled = contactable.Checked;
        }

        /// <summary>
        /// Entering the box clears the gray placeholder so the user types into an empty,
        /// normal-colored field.
        /// </summary>
        private void emailAddress_Enter( object sender, EventArgs e )
        {
            if ( NoEmailAddress() )
            {
                emailAddress.Text = string.Empty;
                emailAddress.ForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Leaving the box empty, or with only the placeholder, restores the gray placeholder.
        /// </summary>
        private void emailAddress_Leave( object sender, EventArgs e )
        {
            if ( NoEmailAddress() )
            {
                emailAddress.Text = Resources.YourEmailAddress;
                emailAddress.ForeColor = SystemColors.GrayText;
            }
        }

        /// <summary>
        /// Runs on every close path, including successful submissions and the window's close
        /// button.
        /// </summary>
        private void SubmitForm_FormClosed( object sender, FormClosedEventArgs e )
        {
            SaveContactDetails();
        }
    }
}
