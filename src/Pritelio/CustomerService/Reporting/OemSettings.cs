/*
 * A process-wide flag that SubmitForm reads to hide its email option.
 */
namespace Pritelio.CustomerService.Reporting
{
    static class OemSettings
    {
        public static bool IsOemVersion
        {
            get;
            set;
        }
    }
}
