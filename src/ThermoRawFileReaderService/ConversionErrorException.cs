/*
 * Wraps a ConversionDetailsMessage in an exception so a reader can stop with a user-facing reason.
 * The message is written into serialization data under the "ErrorDetails" key and read back from
 * it.
 */
using System;
using System.Runtime.Serialization;
using WcfRawDataReaderService;
namespace ThermoRawFileReaderService
{
	[Serializable]
	public class ConversionErrorException : Exception
	{
		public ConversionDetailsMessage ErrorDetails { get; private set; }
		public ConversionErrorException(ConversionDetailsMessage errorDetails)
		{
			ErrorDetails = errorDetails;
		}
		protected ConversionErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			ErrorDetails = (ConversionDetailsMessage)info.GetValue("ErrorDetails", typeof(ConversionDetailsMessage));
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("ErrorDetails", ErrorDetails);
		}
	}
}
