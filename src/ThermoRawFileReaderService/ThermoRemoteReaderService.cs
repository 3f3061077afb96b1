/*
 * Connects a scan reader to the RemoteSideReaderService base. Opening builds a
 * ThermoScanDataReader from the file name, and each move forwards and then clears the reader's
 * warnings. A ConversionErrorException from opening or moving becomes error details plus a failed
 * or finished reader rather than escaping.
 */
using System;
using System.IO;
using Pritelio.Atlanta.Extensions;
using WcfRawDataReaderService;
namespace ThermoRawFileReaderService
{
	public class ThermoRemoteReaderService : RemoteSideReaderService
	{
		/// <summary>
		/// Until an open succeeds, this failed reader answers, so moves return false and the
		/// current scan is null.
		/// </summary>
		private IThermoScanDataReader reader = new FailedThermoScanDataReader();
		protected override void OpenReader(string fileName, byte[] parameters)
		{
			OpenReader(() => new ThermoScanDataReader(new FileInfo(fileName)));
		}
		public void OpenReader(Func<IThermoScanDataReader> createReader)
		{
			reader = CreateReader(createReader);
		}
		private IThermoScanDataReader CreateReader(Func<IThermoScanDataReader> createReader)
		{
			try {
				return createReader();
			} catch (ConversionErrorException ex) {
				AddErrorDetails(ex.ErrorDetails);
				return new FailedThermoScanDataReader();
			}
		}
		protected override bool ReaderMoveNext()
		{
			try {
				bool reading = reader.MoveNext();
				reader.Warnings.ForEach(AddWarningDetails);
				reader.ClearWarnings();
				return reading;
			} catch (ConversionErrorException ex) {
				AddErrorDetails(ex.ErrorDetails);
				return false;
			}
		}
		protected override RemoteSideScanData ReaderCurrentScan
		{
			get { return reader.Current; }
		}
		protected override void CloseReader()
		{
			Close();
		}
		public void Close()
		{
			reader.Close();
		}
	}
}
