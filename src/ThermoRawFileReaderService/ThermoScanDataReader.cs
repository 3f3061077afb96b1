/*
 * Turns a raw file into a stream of scans. The constructor picks a COM-backed IRawFileReader,
 * selects its first controller and reads the spectrum range, then MoveNext walks that range one
 * spectrum at a time. Each spectrum's filter line is parsed by ThermoScanFilter to decide whether
 * the scan is kept. Kept scans have their peak list reduced to strictly increasing m/z and are
 * exposed through Current. Fatal problems are thrown as ConversionErrorException, while lesser
 * ones collect in Warnings until ClearWarnings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using WcfRawDataReaderService;
namespace ThermoRawFileReaderService
{
	public class ThermoScanDataReader : IThermoScanDataReader
	{
		private const int msDetector = 0;
		private int lastSpectrum;
		private int firstSpectrum;
		private readonly IRawFileReader rawFile;
		private ThermoScanType validMsScanType;
		private int currentScanNumber;
		private readonly CultureInfo culture;
		private readonly List<ConversionDetailsMessage> warnings = new List<ConversionDetailsMessage>();
		/// <summary>
		/// Set once the skipped-pairs warning is added; ClearWarnings leaves it set, so that
		/// warning appears at most once per reader.
		/// </summary>
		private bool hasWarnedAboutSkippedPairs;
		public ThermoScanDataReader(FileSystemInfo file) : this(FindAComRegisterdRawFileLibrary(file), CultureInfo.CurrentCulture)
		{
		}
		public ThermoScanDataReader(IRawFileReader rawFileReader, CultureInfo culture)
		{
			rawFile = rawFileReader;
			this.culture = culture;
			InitialiseFile();
		}
		public IEnumerable<ConversionDetailsMessage> Warnings
		{
			get { return warnings; }
		}
		public void ClearWarnings()
		{
			warnings.Clear();
		}
		/// <summary>
		/// A missing file fails with InvalidOperationException. Otherwise the adapters are tried in
		/// order, ThermoMsRawFileReader first, and a COMException from one moves on to the next. If
		/// both throw it, a ConversionErrorException with an install help link is raised; other
		/// exception types escape unchanged.
		/// </summary>
		private static IRawFileReader FindAComRegisterdRawFileLibrary(FileSystemInfo file)
		{
			if (!file.Exists) {
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Could not find file '{0}'", file.FullName));
			}
			foreach (var reader in new List<Func<FileSystemInfo, IRawFileReader>> {f => new ThermoMsRawFileReader(f), f => new XcaliburRawFileReader(f)}) {
				try {
					return reader(file);
				} catch (COMException) {
				}
			}
			var uri = new Uri(
				"http://www.msvendor.example/support/forward.asp?p=ThermoMSFileReaderInstall");
			var message = new ConversionDetailsMessage(Properties.Resources.NoReaderLibrariesFound, Tuple.Create(uri, Properties.Resources.InstallReaderLibraries));
			throw new ConversionErrorException(message);
		}
		/// <summary>
		/// Any failure here closes the raw file before rethrowing. No controllers raises the
		/// adapter's NoControllersMessage as a ConversionErrorException, while a negative first
		/// spectrum raises InvalidOperationException, which is not a ConversionErrorException.
		/// </summary>
		private void InitialiseFile()
		{
			try {
				int numberOfControllers = rawFile.GetNumberOfControllers();
				if (numberOfControllers < 1) {
					throw new ConversionErrorException(rawFile.NoControllersMessage);
				}
				rawFile.SetCurrentController(msDetector, 1);
				lastSpectrum = rawFile.GetLastSpectrumNumber();
				firstSpectrum = rawFile.GetFirstSpectrumNumber();
				if (firstSpectrum < 0) {
					throw new InvalidOperationException("No MS spectra found in file.");
				}
				// If at least one plain MS scan exists, zoom scans are skipped later; otherwise
				// zoom scans take the MS role.
				validMsScanType = AreThereNonZoomMsScans() ? ThermoScanType.MS : ThermoScanType.MSZoom;
			} catch (Exception) {
				Close();
				throw;
			}
		}
		/// <summary>
		/// Parses filters until the first plain MS scan, so a file without one costs a full pass
		/// over its filters before reading starts.
		/// </summary>
		private bool AreThereNonZoomMsScans()
		{
			for (int spectrumNumber = firstSpectrum; spectrumNumber <= lastSpectrum; spectrumNumber++) {
				var currentScan = GetScanType(spectrumNumber);
				if (currentScan.ScanType == ThermoScanType.MS) {
					return true;
				}
			}
			return false;
		}
		public int ScanLineCount
		{
			get { return (lastSpectrum - firstSpectrum) + 1; }
		}
		private int SpectrumNumber(int scanNumber)
		{
			return scanNumber + firstSpectrum;
		}
		public RemoteSideScanData Current { get; private set; }
		/// <summary>
		/// Skips forward past scans that CreateScanLine marks as skipped, fills Current from the
		/// first kept one and returns true, or returns false once the offset reaches ScanLineCount.
		/// The finally block moves the offset past the returned scan on every exit, including the
		/// false return and thrown exceptions, so a failing spectrum is not read again.
		/// </summary>
		public bool MoveNext()
		{
			try {
				LoadedScan loadedScan;
				do {
					if (currentScanNumber >= ScanLineCount) {
						return false;
					}
					loadedScan = CreateScanLine();
					if (loadedScan.Skipped) {
						currentScanNumber++;
					}
				} while (loadedScan.Skipped);
				var scan = loadedScan.Scan;
				var msmsScan = scan as MsmsIndexedScan;
				// PercentComplete uses the offset before the finally increment: with spectra 1 to
				// 10, the scan at offset 4 reports 40. PrecursorMz is NaN unless the scan is an
				// MsmsIndexedScan.
				Current = new RemoteSideScanData {
					Masses = scan.Masses.Masses,
					Intensities = scan.Intensities.Intensities,
					RetentionTime = scan.RetentionTime,
					ScanNumber = scan.ScanNumber,
					PercentComplete = (int) ((currentScanNumber*100d)/ScanLineCount),
					PrecursorMz = msmsScan == null ? Double.NaN : msmsScan.PrecursorMZ,
					IndicatedDataType = scan.IndicatedDataType,
					IonizationPolarity = scan.Polarity
				};
				return true;
			} finally {
				currentScanNumber++;
			}
		}
		/// <summary>
		/// A spectrum whose parsed type is neither Msms nor the chosen MS type is skipped without
		/// loading peaks. A loaded one is also skipped when CreateTrace returns null.
		/// </summary>
		private LoadedScan CreateScanLine()
		{
			int rawFileSpectrumNumber = SpectrumNumber(currentScanNumber);
			var filter = GetScanType(rawFileSpectrumNumber);
			if ((filter.ScanType != ThermoScanType.Msms) && (filter.ScanType != validMsScanType)) {
				return new LoadedScan {
					Scan = null,
					Skipped = true
				};
			}
			double[,] peakList = rawFile.GetMassListFromScanNum(rawFileSpectrumNumber);
			var retentionTime = rawFile.RtFromScanNum(rawFileSpectrumNumber);
			var scan = CreateTrace(peakList, retentionTime, rawFileSpectrumNumber, filter);
			return new LoadedScan {
				Scan = scan,
				Skipped = scan == null
			};
		}
		private ThermoScanFilter GetScanType(int currentSpectrum)
		{
			string filterLine = rawFile.GetFilterForScanNum(currentSpectrum);
			return ThermoScanFilter.Parse(filterLine);
		}
		/// <summary>
		/// Reads row 0 as m/z and row 1 as intensity, keeping only pairs whose m/z is above the
		/// last kept one. For m/z 100, 200, 150, 300 it keeps 100, 200 and 300 and adds the warning
		/// once. Returns null for a null peak list.
		/// </summary>
		private IndexedScan CreateTrace(double[,] peakList, TimeSpan retentionTime, int scanNumber, ThermoScanFilter filter)
		{
			if (peakList == null) {
				return null;
			}
			int pointCount = peakList.GetLength(1);
			var masses = new List<float>(pointCount);
			var intensities = new List<float>(pointCount);
			float lastMassFromFile = 0;
			for (int massIndex = 0; massIndex < pointCount; massIndex++) {
				var massSpectrumValue = (float) peakList[0, massIndex];
				// A zero m/z after a positive one, under a culture whose decimal separator is not
				// ".", aborts conversion. The check runs before the increasing test, so that zero
				// is never merely dropped as a skipped pair.
				if (CheckForXcaliburCommaForDecimalBug(massSpectrumValue, lastMassFromFile)) {
					var uri = new Uri("http://www.msvendor.example/support/forward.asp?p=ThermoDecimalCommaError");
					throw new ConversionErrorException(new ConversionDetailsMessage(Properties.Resources.CanNotReadWithDecimalComma, new Tuple<Uri, string>(uri, Properties.Resources.MoreDetailsElipses)));
				}
				if (massSpectrumValue > lastMassFromFile) {
					masses.Add(massSpectrumValue);
					intensities.Add((float) peakList[1, massIndex]);
					lastMassFromFile = massSpectrumValue;
				} else if (hasWarnedAboutSkippedPairs == false) {
					warnings.Add(new ConversionDetailsMessage(
						"Some m/z-intensity pairs were skipped because the m/z values were lower than preceding pairs."));
					hasWarnedAboutSkippedPairs = true;
				}
			}
			var intensityPoints = new IntensityValues(retentionTime, intensities.ToArray());
			if (filter.ScanType == ThermoScanType.Msms) {
				return new MsmsIndexedScan(filter.IndicatedDataType, new MassValues(masses.ToArray()), intensityPoints, filter.PrecursorMz, scanNumber, filter.IonizationMode);
			}
			return new IndexedScan(filter.IndicatedDataType, new MassValues(masses.ToArray()), intensityPoints, scanNumber, filter.IonizationMode);
		}
		private bool CheckForXcaliburCommaForDecimalBug(float next, float last)
		{
			return (next == 0f) && (last > 0f) && culture.NumberFormat.NumberDecimalSeparator != ".";
		}
		public void Close()
		{
			if (rawFile != null)
				rawFile.Close();
		}
		private class LoadedScan
		{
			public IndexedScan Scan;
			public bool Skipped;
		}
	}
	/// <summary>
	/// Holds values parsed from a space-separated filter line; Parse keeps the Invalid type and
	/// Unknown data type set by the constructor when the line is null or has no MS-level token.
	/// </summary>
	public class ThermoScanFilter
	{
		public ThermoScanType ScanType { get; private set; }
		public double PrecursorMz { get; private set; }
		public ScanDataType IndicatedDataType { get; private set; }
		public IonizationPolarity IonizationMode { get; private set; }
		private ThermoScanFilter()
		{
			ScanType = ThermoScanType.Invalid;
			IndicatedDataType = ScanDataType.Unknown;
		}
		public static ThermoScanFilter Parse(string filterLine)
		{
			var scanValues = new ThermoScanFilter();
			if (filterLine == null) {
				return scanValues;
			}
			var elements = filterLine.Split(' ');
			scanValues.IndicatedDataType = FindScanDataType(elements);
			int msLevelElementIndex = FindMSLevelEntry(elements);
			if (msLevelElementIndex == -1) {
				return scanValues;
			}
			scanValues.ScanType = ParseLevel(elements[msLevelElementIndex]);
			if (scanValues.ScanType == ThermoScanType.Msms) {
				var precursorMZ = ParsePrecursorMZ(elements, msLevelElementIndex + 1);
				// An MS2 scan without a readable precursor becomes Invalid, so CreateScanLine
				// skips it.
				if (precursorMZ == 0) {
					scanValues.ScanType = ThermoScanType.Invalid;
				} else {
					scanValues.PrecursorMz = precursorMZ;
				}
			}
			// For an MS scan, the token before the level decides its kind: "Full ms" stays MS, "Z
			// ms" becomes MSZoom and "SRM ms" becomes Invalid.
			if (scanValues.ScanType == ThermoScanType.MS && msLevelElementIndex > 0) {
				scanValues.ScanType = SpecificMsScanType(elements[msLevelElementIndex - 1]);
			}
			scanValues.IonizationMode = ParseIonizationMode(elements);
			return scanValues;
		}
		private static IonizationPolarity ParseIonizationMode(IEnumerable<string> elements)
		{
			// Tokens must equal "+" or "-" exactly, and "+" wins when both appear; data type
			// likewise needs a bare "c" or "p" token.
			if (elements.Contains("+", StringComparer.Ordinal)) {
				return IonizationPolarity.Positive;
			}
			if (elements.Contains("-", StringComparer.Ordinal)) {
				return IonizationPolarity.Negative;
			}
			return IonizationPolarity.Unknown;
		}
		private static ScanDataType FindScanDataType(IEnumerable<string> elements)
		{
			var scanDataType = ScanDataType.Unknown;
			if (elements.Contains("c", StringComparer.Ordinal)) {
				scanDataType = ScanDataType.Centroided;
			} else if (elements.Contains("p", StringComparer.Ordinal)) {
				scanDataType = ScanDataType.Profiled;
			}
			return scanDataType;
		}
		private static ThermoScanType SpecificMsScanType(string element)
		{
			if (IgnoreCaseEqual(element, "SRM")) {
				return ThermoScanType.Invalid;
			}
			if (IgnoreCaseEqual(element, "Z")) {
				return ThermoScanType.MSZoom;
			}
			return ThermoScanType.MS;
		}
		private static double ParsePrecursorMZ(string[] elements, int index)
		{
			if (elements.Length <= index) {
				return 0;
			}
			var precursorMzString = elements[index];
			// The precursor text ends at "@" when present and is parsed in invariant culture;
			// unparsable text gives 0.
			int chargeDelimeterLocation = precursorMzString.IndexOf('@');
			if (chargeDelimeterLocation == -1) {
				chargeDelimeterLocation = precursorMzString.Length;
			}
			try {
				return double.Parse(precursorMzString.Substring(0, chargeDelimeterLocation), CultureInfo.InvariantCulture);
			} catch (FormatException) {
				return 0;
			}
		}
		/// <summary>
		/// Ignoring case, only "MS" and "Q1MS" map to MS and only "MS2" to Msms, so "MS3", which
		/// FindMSLevelEntry still matches by prefix, ends up Invalid.
		/// </summary>
		private static ThermoScanType ParseLevel(string msLevel)
		{
			var thermoScanType = ThermoScanType.Invalid;
			if (IgnoreCaseEqual(msLevel, "MS")) {
				thermoScanType = ThermoScanType.MS;
			} else if (IgnoreCaseEqual(msLevel, "MS2")) {
				thermoScanType = ThermoScanType.Msms;
			} else if (IgnoreCaseEqual(msLevel, "Q1MS")) {
				thermoScanType = ThermoScanType.MS;
			}
			return thermoScanType;
		}
		private static int FindMSLevelEntry(string[] elements)
		{
			for (int index = 0; index < elements.Length; index++) {
				if (elements[index].StartsWith("MS", StringComparison.OrdinalIgnoreCase) || elements[index].StartsWith("Q1MS", StringComparison.OrdinalIgnoreCase)) {
					return index;
				}
			}
			return -1;
		}
		private static bool IgnoreCaseEqual(string s1, string s2)
		{
			return string.Compare(s1, s2, StringComparison.OrdinalIgnoreCase) == 0;
		}
	}
}
