using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Pritelio.CustomerService.Reporting.Mojo;
using Pritelio.CustomerService.Reporting.Properties;

namespace Pritelio.CustomerService.Reporting
{
    /// <summary>
    /// A customer report ready to send; the machine specification, the e-mail address and the
    /// customer experience data are added each time it is sent, as they stand then.
    /// </summary>
    internal class Report
    {
        private readonly XmlDocument content;
        private string emailAddress;

        public Report( XmlDocument content )
        {
            this.content = content;
            IncludeMachineSpecification = true;
        }

        public IWin32Window ParentWindow { get; set; }

        public bool IncludeMachineSpecification { get; set; }

        public Func< byte[] > GetCustomerExperienceTrackingData { get; set; }

        public void SetEmailAddress( string address )
        {
            emailAddress = address;
        }

        public XmlDocument CreateDocument()
        {
            var document = (XmlDocument)content.Clone();
            XmlElement customerReport = document.DocumentElement;
            if ( IncludeMachineSpecification )
            {
                XmlElement machine = AddElement( customerReport, "MachineSpecification", null );
                AddElement( machine, "OperatingSystem", Environment.OSVersion.ToString() );
                AddElement( machine, "RuntimeVersion", Environment.Version.ToString() );
                AddElement( machine, "ProcessorCount", Environment.ProcessorCount.ToString( CultureInfo.InvariantCulture ) );
            }

            if ( emailAddress != null )
            {
                AddElement( customerReport, "EmailAddress", emailAddress );
            }

            byte[] trackingData = GetCustomerExperienceTrackingData == null ? null : GetCustomerExperienceTrackingData();
            if ( trackingData != null )
            {
                AddElement( customerReport, "CustomerExperience", Convert.ToBase64String( trackingData ) );
            }

            return document;
        }

        /// <summary>
        /// Adds an element in the parent's namespace, with the text when there is one.
        /// </summary>
        internal static XmlElement AddElement( XmlElement parent, string name, string text )
        {
            XmlElement element = parent.OwnerDocument.CreateElement( parent.Prefix, name, parent.NamespaceURI );
            if ( text != null )
            {
                element.InnerText = text;
            }

            parent.AppendChild( element );
            return element;
        }

        public bool ReportViaWeb()
        {
            XmlNode response;
            try
            {
                using ( var service = new ReportingService { Url = Settings.Default.ReportServiceUrl } )
                {
                    response = service.SubmitReport( CreateDocument().DocumentElement );
                }
            }
            catch ( WebException )
            {
                return false;
            }

            // The server's answer may carry a message for the user, whose links can be clicked.
            XmlNode message = response.SelectSingleNode( "descendant-or-self::res:Message", XmlNamespaces.Manager );
            if ( message != null && message.InnerText.Length > 0 )
            {
                HyperlinkMessageBox.Show( ParentWindow, message.InnerText, Resources.ReportSubmitTitle, MessageBoxIcon.Information );
            }

            return true;
        }

        public bool ReportViaMailto( string address, string subject, string note, string fileName )
        {
            string folder = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );
            Directory.CreateDirectory( folder );
            string path = Path.Combine( folder, fileName );
            CreateDocument().Save( path );
            string body = string.Format( CultureInfo.CurrentCulture, "{0}\n\nPlease attach the report saved at {1}", note, path );
            string link = string.Format( CultureInfo.InvariantCulture, "mailto:{0}?subject={1}&body={2}",
                address, Uri.EscapeDataString( subject ), Uri.EscapeDataString( body ) );
            try
            {
                Process.Start( link );
                return true;
            }
            catch ( Win32Exception )
            {
                return false;
            }
        }

        public string ReportToFile( string defaultFileName )
        {
            using ( var dialog = new SaveFileDialog { FileName = defaultFileName, Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*" } )
            {
                if ( dialog.ShowDialog( ParentWindow ) != DialogResult.OK )
                {
                    return null;
                }

                CreateDocument().Save( dialog.FileName );
                return dialog.FileName;
            }
        }
    }
}
