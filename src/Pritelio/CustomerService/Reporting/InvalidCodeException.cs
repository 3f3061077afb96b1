/*
 * Signals an invalid code by message, optionally wrapping a cause. The protected constructor lets
 * serialization rebuild it, as the Serializable attribute requires.
 */
using System;
using System.Runtime.Serialization;

namespace Pritelio.CustomerService.Reporting
{
    [Serializable]
    internal class InvalidCodeException : Exception
    {
        public InvalidCodeException()
        {
        }

        public InvalidCodeException( string message ) : base( message )
        {
        }

        public InvalidCodeException( string message, Exception inner ) : base( message, inner )
        {
        }

        protected InvalidCodeException( SerializationInfo info, StreamingContext context )
            : base( info, context ) { }
    }
}
