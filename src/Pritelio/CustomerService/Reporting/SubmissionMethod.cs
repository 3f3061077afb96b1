/*
 * Names the channels for submission, with None as a distinct choice.
 */
namespace Pritelio.CustomerService.Reporting
{
    internal enum SubmissionMethod
    {
        Web,
        Email,
        File,
        None
    }
}
