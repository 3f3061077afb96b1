namespace Pritelio.CustomerService.Reporting
{
    /// <summary>
    /// Report is the zero value, so an unset SubmissionType means an automatic report after an
    /// error.
    /// </summary>
    internal enum SubmissionType{
                                    /// <summary>
                                    /// A report is sent directly after an error is encountered.
                                    /// </summary>
                                    Report,
                                    /// <summary>
                                    /// A request is sent when the user specifically request to send something.
                                    /// </summary>
                                    Request
                                }
}
