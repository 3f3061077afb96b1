namespace Pritelio.CustomerService.Reporting.Mojo
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal delegate void CheckForApplicableUpdatesCompletedEventHandler(object sender, CheckForApplicableUpdatesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal delegate void CheckForRecommendedUpdatesCompletedEventHandler(object sender, CheckForRecommendedUpdatesCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal delegate void SubmitReportCompletedEventHandler(object sender, SubmitReportCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal delegate void AckCompletedEventHandler(object sender, AckCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal delegate void LicenceServerAckCompletedEventHandler(object sender, LicenceServerAckCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "ReportingServiceSoap", Namespace = XmlNamespaces.CustomerReport)]
    internal class ReportingService : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(XmlNamespaces.CustomerReport + "/SubmitReport", RequestNamespace = XmlNamespaces.CustomerReport, ResponseNamespace = XmlNamespaces.CustomerReport, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode SubmitReport(System.Xml.XmlNode report)
        {
            object[] results = this.Invoke("SubmitReport", new object[] { report });
            return ((System.Xml.XmlNode)(results[0]));
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal class CheckForApplicableUpdatesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal CheckForApplicableUpdatesCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal class CheckForRecommendedUpdatesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal CheckForRecommendedUpdatesCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal class SubmitReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal SubmitReportCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal class AckCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal AckCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    internal class LicenceServerAckCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        internal LicenceServerAckCompletedEventArgs(System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
        }
    }
}
