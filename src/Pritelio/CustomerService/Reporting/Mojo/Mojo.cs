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
}
