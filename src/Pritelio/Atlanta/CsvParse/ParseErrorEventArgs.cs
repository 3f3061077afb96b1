/*
 * Carries a malformed-CSV exception to parse-error handlers, along with an action that starts as
 * the caller's default and that a handler may overwrite.
 */
using System;
namespace Pritelio.Atlanta.CsvParse
{
    internal class ParseErrorEventArgs : EventArgs
    {
        private MalformedCsvException _error;
        private ParseErrorAction _action;

        public ParseErrorEventArgs(MalformedCsvException error, ParseErrorAction defaultAction)
        {
            _error = error;
            _action = defaultAction;
        }

        public MalformedCsvException Error
        {
            get { return _error; }
        }

        public ParseErrorAction Action
        {
            get { return _action; }
            set { _action = value; }
        }
    }
}
