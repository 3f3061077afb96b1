// Stand-in for the MSFileReader COM library (MSFileReaderLib), which only the instrument maker
// ships for Windows. It reads a plain-text raw file: scans in file order separated by a blank
// line, each a filter line, a retention time in minutes and one "m/z intensity" pair a line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
namespace MSFileReaderLib
{
	public interface IXRawfile
	{
		void Open(string fileName);
		void Close();
		void GetNumberOfControllers(ref int controllerCount);
		void SetCurrentController(int controllerType, int controllerNumber);
		void GetFirstSpectrumNumber(ref int spectrumNumber);
		void GetLastSpectrumNumber(ref int spectrumNumber);
		void GetFilterForScanNum(int scanNumber, ref string filter);
		void RTFromScanNum(int scanNumber, ref double retentionTime);
		void GetMassListFromScanNum(ref int scanNumber, string filter, int intensityCutoffType, int intensityCutoffValue,
			int maximumPeakCount, int centroidResult, ref double centroidPeakWidth, ref object massList, ref object peakFlags,
			ref int arraySize);
	}
	public class MSFileReader_XRawfileClass : IXRawfile
	{
		private List<Scan> scans = new List<Scan>();
		public void Open(string fileName)
		{
			var text = File.ReadAllText(fileName).Trim();
			scans = text.Length == 0
				? new List<Scan>()
				: Regex.Split(text, @"\r?\n[ \t]*\r?\n").Select(Scan.Parse).ToList();
		}
		public void Close()
		{
			scans = new List<Scan>();
		}
		public void GetNumberOfControllers(ref int controllerCount)
		{
			controllerCount = scans.Count == 0 ? 0 : 1;
		}
		public void SetCurrentController(int controllerType, int controllerNumber)
		{
		}
		public void GetFirstSpectrumNumber(ref int spectrumNumber)
		{
			spectrumNumber = 1;
		}
		public void GetLastSpectrumNumber(ref int spectrumNumber)
		{
			spectrumNumber = scans.Count;
		}
		public void GetFilterForScanNum(int scanNumber, ref string filter)
		{
			filter = scans[scanNumber - 1].Filter;
		}
		public void RTFromScanNum(int scanNumber, ref double retentionTime)
		{
			retentionTime = scans[scanNumber - 1].RetentionTime;
		}
		public void GetMassListFromScanNum(ref int scanNumber, string filter, int intensityCutoffType, int intensityCutoffValue,
			int maximumPeakCount, int centroidResult, ref double centroidPeakWidth, ref object massList, ref object peakFlags,
			ref int arraySize)
		{
			var peaks = scans[scanNumber - 1].Peaks;
			var list = new double[2, peaks.Count];
			for (int index = 0; index < peaks.Count; index++) {
				list[0, index] = peaks[index][0];
				list[1, index] = peaks[index][1];
			}
			massList = list;
			arraySize = peaks.Count;
		}
		private class Scan
		{
			public string Filter;
			public double RetentionTime;
			public List<double[]> Peaks;
			public static Scan Parse(string block)
			{
				var lines = block.Split('\n').Select(line => line.Trim()).ToArray();
				if (lines.Length < 2)
					throw new COMException("Not a raw file: a scan needs a filter line and a retention time");
				return new Scan {
					Filter = lines[0],
					RetentionTime = ParseNumber(lines[1]),
					Peaks = lines.Skip(2).Select(ParsePeak).ToList()
				};
			}
			private static double[] ParsePeak(string line)
			{
				var values = line.Split((char[]) null, System.StringSplitOptions.RemoveEmptyEntries);
				if (values.Length != 2)
					throw new COMException("Not a raw file: expected 'm/z intensity' but found '" + line + "'");
				return values.Select(ParseNumber).ToArray();
			}
			private static double ParseNumber(string value)
			{
				double number;
				if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					throw new COMException("Not a raw file: '" + value + "' is not a number");
				return number;
			}
		}
	}
}
