using System;
using System.Xml;

namespace Pritelio.CustomerService.Reporting
{
    /// <summary>
    /// Turns an exception into a Report: PrepareReport records what happened, CreateReport writes
    /// it out as a customer report holding the crash report.
    /// </summary>
    internal class CrashReporter
    {
        private string programName;
        private Exception exception;
        private string securityId;

        public void PrepareReport( string programName, Exception exception, string securityId )
        {
            this.programName = programName;
            this.exception = exception;
            this.securityId = securityId;
        }

        public Report CreateReport()
        {
            var document = new XmlDocument();
            XmlElement customerReport = document.CreateElement( "crs", "CustomerReport", XmlNamespaces.CustomerReport );
            document.AppendChild( customerReport );
            Report.AddElement( customerReport, "Program", programName );
            if ( !string.IsNullOrEmpty( securityId ) )
            {
                Report.AddElement( customerReport, "SecurityId", securityId );
            }

            XmlElement crashReport = document.CreateElement( "crp", "CrashReport", XmlNamespaces.CrashReport );
            customerReport.AppendChild( crashReport );
            AddException( crashReport, exception );
            return new Report( document );
        }

        private static void AddException( XmlElement parent, Exception exception )
        {
            XmlElement element = Report.AddElement( parent, "Exception", null );
            element.SetAttribute( "type", exception.GetType().FullName );
            Report.AddElement( element, "Message", exception.Message );
            Report.AddElement( element, "StackTrace", exception.StackTrace );
            if ( exception.InnerException != null )
            {
                AddException( element, exception.InnerException );
            }
        }
    }
}
