/*
 * Used in place of a reader that could not be opened: it yields no scans, a null current scan and
 * no warnings, and closing or clearing does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using WcfRawDataReaderService;
namespace ThermoRawFileReaderService
{
	internal class FailedThermoScanDataReader : IThermoScanDataReader
	{
		public bool MoveNext()
		{
			return false;
		}
		public RemoteSideScanData Current
		{
			get { return null; }
		}
		public void Close()
		{
		}
		public IEnumerable<ConversionDetailsMessage> Warnings
		{
			get { return Enumerable.Empty<ConversionDetailsMessage>(); }
		}
		public void ClearWarnings()
		{
		}
	}
}
