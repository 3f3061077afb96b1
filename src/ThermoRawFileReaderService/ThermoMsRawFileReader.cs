/*
 * Adapts the COM IXRawfile interface to IRawFileReader. The constructor opens the file, and each
 * query passes a local by ref to the COM call and returns it. Retention time is converted from
 * minutes to a TimeSpan, and the boxed mass list is cast to a two-dimensional double array.
 * ThermoScanDataReader tries this adapter first and moves on when its construction throws a
 * COMException.
 */
using System;
using System.IO;
using MSFileReaderLib;
using WcfRawDataReaderService;
namespace ThermoRawFileReaderService
{
	internal class ThermoMsRawFileReader : IRawFileReader
	{
		private readonly IXRawfile rawFile;
		public ThermoMsRawFileReader(FileSystemInfo file)
		{
			rawFile = new MSFileReader_XRawfileClass();
			rawFile.Open(file.FullName);
		}
		public int GetNumberOfControllers()
		{
			int controllerCount = 0;
			rawFile.GetNumberOfControllers(ref controllerCount);
			return controllerCount;
		}
		public void SetCurrentController(int msDetector, int controllerNumber)
		{
			rawFile.SetCurrentController(msDetector, controllerNumber);
		}
		public int GetLastSpectrumNumber()
		{
			int lastSpectrumNumber = 0;
			rawFile.GetLastSpectrumNumber(ref lastSpectrumNumber);
			return lastSpectrumNumber;
		}
		public int GetFirstSpectrumNumber()
		{
			// The -1 start value is what ThermoScanDataReader's negative check rejects if the call
			// leaves it unchanged.
			int firstSpectrumNumber = -1;
			rawFile.GetFirstSpectrumNumber(ref firstSpectrumNumber);
			return firstSpectrumNumber;
		}
		public double[,] GetMassListFromScanNum(int scanNumber)
		{
			double centroided = 0;
			object massList = null;
			object peakFlags = null;
			int valueCount = 0;
			// Passes no filter and zero for the remaining options; a null massList casts to null,
			// which ThermoScanDataReader treats as a skipped scan.
			rawFile.GetMassListFromScanNum(ref scanNumber, null, 0, 0, 0, 0, ref centroided, ref massList, ref peakFlags, ref valueCount);
			return (double[,])massList;
		}
		public TimeSpan RtFromScanNum(int currentSpectrum)
		{
			double rt = 0;
			rawFile.RTFromScanNum(currentSpectrum, ref rt);
			return TimeSpan.FromMinutes(rt);
		}
		public string GetFilterForScanNum(int currentSpectrum)
		{
			string filter = null;
			rawFile.GetFilterForScanNum(currentSpectrum, ref filter);
			return filter;
		}
		public void Close()
		{
			if (rawFile != null)
				rawFile.Close();
		}
		public ConversionDetailsMessage NoControllersMessage
		{
			get { return new ConversionDetailsMessage(Properties.Resources.InvalidFile); }
		}
	}
}
