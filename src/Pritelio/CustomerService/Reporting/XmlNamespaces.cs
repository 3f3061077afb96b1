/*
 * Holds four namespace URIs and one shared namespace manager that maps the prefixes crp, crs, lic
 * and res to them. XPath queries can then use those prefixes. The manager is built once during
 * type initialization and returned by Manager.
 */
using System.Xml;

namespace Pritelio.CustomerService.Reporting
{
    internal static class XmlNamespaces
    {
        public const string CustomerReport = "urn://crs.reporting.example/codebase/customerreport/1.0";
        public const string CrashReport = "urn://crs.reporting.example/codebase/crashreport/1.0";
        public const string License = "http://www.reporting.example/image/licensing";
        public const string Response = "urn://crs.reporting.example/codebase/customerresponse/1.0";

        /// <summary>
        /// A single instance is shared by every caller, so a namespace added through Manager is
        /// seen by all of them.
        /// </summary>
        private static readonly XmlNamespaceManager manager = CreateNamespaceManager();

        public static XmlNamespaceManager Manager
        {
            get { return manager; }
        }

        private static XmlNamespaceManager CreateNamespaceManager()
        {
            // Each prefix maps to one constant above; queries must use these exact prefixes.
            var manager = new XmlNamespaceManager( new NameTable() );
            manager.AddNamespace( "crp", CrashReport );
            manager.AddNamespace( "crs", CustomerReport );
            manager.AddNamespace( "lic", License );
            manager.AddNamespace( "res", Response );
            return manager;
        }
    }
}
