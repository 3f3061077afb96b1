using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Pritelio.CustomerService.Reporting
{
    /// <summary>
    /// A web or mail address found in a text: where it stands there, and the address that opening
    /// it starts.
    /// </summary>
    internal class UrlLocation
    {
        private static readonly Regex urlPattern = new Regex(
            @"\b(?:(?:https?|ftp)://|www\.)[^\s<>""]*[^\s<>"".,;:!?)]|\b[\w.+-]+@[\w-]+(?:\.[\w-]+)+", RegexOptions.IgnoreCase );

        private UrlLocation( int start, int length, string address )
        {
            Start = start;
            Length = length;
            Address = address;
        }

        public int Start { get; private set; }

        public int Length { get; private set; }

        public string Address { get; private set; }

        public static IEnumerable< UrlLocation > FindUrls( string text )
        {
            foreach ( Match match in urlPattern.Matches( text ) )
            {
                string address = match.Value;
                if ( address.StartsWith( "www.", StringComparison.OrdinalIgnoreCase ) )
                {
                    address = "http://" + address;
                }
                else if ( address.IndexOf( "://", StringComparison.Ordinal ) < 0 )
                {
                    address = "mailto:" + address;
                }

                yield return new UrlLocation( match.Index, match.Length, address );
            }
        }

        public bool Open()
        {
            try
            {
                Process.Start( Address );
                return true;
            }
            catch ( Win32Exception )
            {
                return false;
            }
        }
    }
}
