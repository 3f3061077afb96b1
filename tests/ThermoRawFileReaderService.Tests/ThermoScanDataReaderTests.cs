/*
 * Tests ThermoScanDataReader and ThermoScanFilter.Parse. The reader walks a file's scans and
 * yields only those whose filter line gives a usable type; zoom scans are yielded only when the
 * file has no full MS scan. The filter line decides scan type, precursor, data type and polarity.
 * The culture used for reading numbers decides whether a zero mass is skipped or raises a
 * conversion error.
 */
using System;
using System.Globalization;
using System.Linq;
using WcfRawDataReaderService;
using Xunit;

namespace ThermoRawFileReaderService.Tests
{
	public class ThermoScanDataReaderTests
	{
		[Fact]
		public void DebugRunReadsFullMsAndMsmsScansAndSkipsTheRest()
		{
			// Scans 3 (SRM), 5 (ms3) and 6 (ms2 without precursor) parse as Invalid, and scan 4
			// (zoom) is passed over because scan 1 is full MS. That leaves scans 1, 2 and 7.
			var file = StandInRawFile.Write(
				"FTMS + p ESI Full ms [400.00-2000.00]\n0.5\n445.12 1500\n524.265 9800",
				"ITMS + c ESI d Full ms2 445.12@cid35.00 [110.00-1000.00]\n0.55\n120.08 35\n235.15 120\n327.2 56",
				"+ c ESI SRM ms [300.00-310.00]\n0.57\n305.1 80",
				"FTMS + p ESI Z ms [440.00-450.00]\n0.6\n445.12 1500",
				"ITMS + c ESI d Full ms3 445.12@cid35.00 327.20@cid35.00 [90.00-400.00]\n0.62\n150.1 9",
				"ITMS + c ESI d Full ms2 [110.00-1000.00]\n0.64\n200.1 64",
				"ITMS - c ESI d Full ms2 524.27@cid35.00 [140.00-1100.00]\n1.5\n200.1 64\n410.22 180");
			var reader = new ThermoScanDataReader(file);
			// Range(0, 10) caps the reads at ten in case MoveNext never returns false; TakeWhile
			// stops at the first false.
			var scans = Enumerable.Range(0, 10).TakeWhile(i => reader.MoveNext()).Select(i => reader.Current).ToList();
			reader.Close();

			Assert.Equal(new[] { 1, 2, 7 }, scans.Select(scan => scan.ScanNumber));
			Assert.Equal(new[] { 2, 3, 2 }, scans.Select(scan => scan.Masses.Length));
			// A full MS scan carries NaN as its precursor, while Parse reports 0 for filters
			// without one.
			Assert.True(double.IsNaN(scans[0].PrecursorMz));
			Assert.Equal(new[] { 445.12, 524.27 }, scans.Skip(1).Select(scan => scan.PrecursorMz));
			Assert.Equal(new[] { 445.12f, 524.265f }, scans[0].Masses);
			Assert.Equal(new[] { 1500f, 9800f }, scans[0].Intensities);
			// 1.5 minutes in the file is 90 seconds.
			Assert.Equal(TimeSpan.FromSeconds(90), scans[2].RetentionTime);
			Assert.Equal(IonizationPolarity.Negative, scans[2].IonizationPolarity);
			Assert.Equal(ScanDataType.Centroided, scans[1].IndicatedDataType);
		}

		/// <summary>
		/// "p" gives profiled and "c" gives centroided; with both, centroided wins. No sign means
		/// unknown polarity, and a filter with no "ms" is Invalid. An ms2 needs an "@" precursor,
		/// and ms3 and SRM are Invalid. Only Msms filters carry a precursor, and null yields all
		/// defaults.
		/// </summary>
		[Theory]
		[InlineData("FTMS + p ESI Full ms [400.00-2000.00]", ThermoScanType.MS, 0, ScanDataType.Profiled, IonizationPolarity.Positive)]
		[InlineData("+ c Q1MS [400.00-2000.00]", ThermoScanType.MS, 0, ScanDataType.Centroided, IonizationPolarity.Positive)]
		[InlineData("FTMS - p ESI Z ms [440.00-450.00]", ThermoScanType.MSZoom, 0, ScanDataType.Profiled, IonizationPolarity.Negative)]
		[InlineData("+ c ESI SRM ms [300.00-310.00]", ThermoScanType.Invalid, 0, ScanDataType.Centroided, IonizationPolarity.Positive)]
		[InlineData("ITMS + c p ESI d Full ms2 445.12@cid35.00 [110.00-1000.00]", ThermoScanType.Msms, 445.12, ScanDataType.Centroided, IonizationPolarity.Positive)]
		[InlineData("ITMS + c ESI d Full ms2 [110.00-1000.00]", ThermoScanType.Invalid, 0, ScanDataType.Centroided, IonizationPolarity.Positive)]
		[InlineData("ITMS + c ESI d Full ms2", ThermoScanType.Invalid, 0, ScanDataType.Centroided, IonizationPolarity.Positive)]
		[InlineData("ITMS + c ESI d Full ms3 445.12@cid35.00 327.20@cid35.00", ThermoScanType.Invalid, 0, ScanDataType.Centroided, IonizationPolarity.Positive)]
		[InlineData("FTMS ESI Full ms", ThermoScanType.MS, 0, ScanDataType.Unknown, IonizationPolarity.Unknown)]
		[InlineData("FTMS + p ESI Full", ThermoScanType.Invalid, 0, ScanDataType.Profiled, IonizationPolarity.Unknown)]
		[InlineData(null, ThermoScanType.Invalid, 0, ScanDataType.Unknown, IonizationPolarity.Unknown)]
		public void FilterLineGivesScanTypePrecursorDataTypeAndPolarity(string filterLine, ThermoScanType scanType, double precursorMz, ScanDataType dataType, IonizationPolarity polarity)
		{
			var filter = ThermoScanFilter.Parse(filterLine);

			Assert.Equal(scanType, filter.ScanType);
			Assert.Equal(precursorMz, filter.PrecursorMz);
			Assert.Equal(dataType, filter.IndicatedDataType);
			Assert.Equal(polarity, filter.IonizationMode);
		}

		[Fact]
		public void ZoomScansAreReadWhenTheFileHasNoFullMsScan()
		{
			// This file has no full MS scan, so its zoom scan is read, as scan 2.
			var file = StandInRawFile.Write(
				"ITMS + c ESI d Full ms2 445.12@cid35.00 [110.00-1000.00]\n0.5\n120.08 35",
				"FTMS + p ESI Z ms [440.00-450.00]\n0.6\n445.12 1500\n445.62 700");
			var reader = new ThermoScanDataReader(file);

			Assert.True(reader.MoveNext());
			Assert.True(reader.MoveNext());
			Assert.Equal(2, reader.Current.ScanNumber);
			Assert.Equal(2, reader.Current.Masses.Length);
			Assert.False(reader.MoveNext());
		}

		[Fact]
		public void ZeroMassAfterAPositiveOneIsAnErrorOnlyUnderADecimalComma()
		{
			// A zero mass follows 445.12. Under a decimal point it is skipped as lower than the
			// pair before it. Under a decimal comma it is taken as a sign of misread numbers and
			// MoveNext throws.
			var file = StandInRawFile.Write("FTMS + p ESI Full ms [400.00-2000.00]\n0.5\n445.12 1500\n0 20\n524.265 9800");

			var pointReader = new ThermoScanDataReader(new ThermoMsRawFileReader(file), CultureInfo.InvariantCulture);
			Assert.True(pointReader.MoveNext());
			Assert.Equal(new[] { 445.12f, 524.265f }, pointReader.Current.Masses);

			var commaReader = new ThermoScanDataReader(new ThermoMsRawFileReader(file), new CultureInfo("de-DE"));
			var error = Assert.Throws<ConversionErrorException>(() => commaReader.MoveNext());
			Assert.Equal(Properties.Resources.CanNotReadWithDecimalComma, error.ErrorDetails.Message);
			// The error carries a help link whose text names the decimal-comma case.
			Assert.Contains("ThermoDecimalCommaError", error.ErrorDetails.HelpLink.Item1.ToString());
		}
	}
}
