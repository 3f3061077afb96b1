/*
 * Declares a contract for objects exposing text that can be read and replaced.
 */
namespace Pritelio.CustomerService.Reporting
{
    interface IPrintableCode
    {
        string Text { get; set; }
    }
}
