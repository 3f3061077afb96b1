using System;
using System.Runtime.Serialization;
namespace Pritelio.Atlanta.CsvParse
{
    /// <summary>
    /// Raised for a CSV line that cannot be parsed; ParseErrorEventArgs carries it to the error
    /// handler.
    /// </summary>
    [Serializable]
    internal class MalformedCsvException : Exception
    {
        public MalformedCsvException()
        {
        }

        protected MalformedCsvException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
