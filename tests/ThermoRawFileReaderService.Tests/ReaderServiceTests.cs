/*
 * Tests for ThermoRemoteReaderService. One test goes through the host program over net.tcp, and
 * the others call the service in process, with files written by StandInRawFile. The calls follow a
 * fixed order: Open, then MoveNext and Current once per scan. GetConversionDetails reports
 * problems found since the last Open. PreviewFile counts scans without reading them one by one.
 */
using System;
using System.ServiceModel;
using WcfRawDataReaderService;
using Xunit;

namespace ThermoRawFileReaderService.Tests
{
	/// <summary>
	/// The client's own copy of the contract, as the host program keeps it.
	/// </summary>
	[ServiceContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "IRemoteSideReader")]
	public interface IReaderClient
	{
		[OperationContract]
		void Open(string fileName, byte[] parameters);
		[OperationContract]
		bool MoveNext();
		[OperationContract]
		RemoteSideScanData Current();
		[OperationContract]
		string GetConversionDetails();
	}

	public class ReaderServiceTests
	{
		/// <summary>
		/// The retention time line is in minutes: Msms has 1.25, which comes back as 75 seconds.
		/// </summary>
		private const string FullMs = "FTMS + p ESI Full ms [400.00-2000.00]\n0.5\n445.12 1500\n524.265 9800";
		private const string Msms = "ITMS + c ESI d Full ms2 445.12@cid35.00 [110.00-1000.00]\n1.25\n120.08 35\n235.15 120";

		[Fact]
		public void ProgramServesTheScansOfARawFileOverNetTcp()
		{
			var file = StandInRawFile.Write(FullMs, Msms);
			// The host gets the endpoint name, and the port must match the net.tcp address below;
			// Start returns only once that port accepts connections.
			var program = Programs.Start("ThermoRawFileReaderService.exe", "ReaderServiceTest", 8731);
			try {
				// The message size limit is raised to int.MaxValue so that a large scan fits in
				// one reply.
				var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue };
				var factory = new ChannelFactory<IReaderClient>(binding, new EndpointAddress("net.tcp://localhost:8731/ReaderServiceTest"));
				var reader = factory.CreateChannel();

				reader.Open(file.FullName, null);
				Assert.True(reader.MoveNext());
				Assert.Equal(new[] { 445.12f, 524.265f }, reader.Current().Masses);
				Assert.True(reader.MoveNext());
				var msms = reader.Current();
				// Scan numbers count from 1 in file order.
				Assert.Equal(2, msms.ScanNumber);
				Assert.Equal(445.12, msms.PrecursorMz);
				Assert.Equal(TimeSpan.FromSeconds(75), msms.RetentionTime);
				Assert.False(reader.MoveNext());
				// An empty string means the file was read without problems.
				Assert.Equal("", reader.GetConversionDetails());
				factory.Close();
			} finally {
				program.Kill();
			}
		}

		/// <summary>
		/// An empty file and a file whose retention time can't be parsed each yield no scans. Each
		/// case has its own explanation; line ends are normalized before comparing.
		/// </summary>
		[Theory]
		[InlineData("", "file contains no controllers")]
		[InlineData("FTMS + p ESI Full ms\nnot a time", "No suitable Thermo libraries found that can read the raw file.\n    Install Reader Libraries http://www.msvendor.example/support/forward.asp?p=ThermoMSFileReaderInstall")]
		public void OpeningAFileNoLibraryCanReadReportsWhyAndServesNoScans(string content, string details)
		{
			var service = new ThermoRemoteReaderService();

			service.Open(StandInRawFile.Write(content).FullName, null);

			Assert.False(service.MoveNext());
			Assert.Equal(details, service.GetConversionDetails().Replace("\r\n", "\n"));
		}

		[Fact]
		public void SkippedPairsAreWarnedAboutOnceAndAgainAfterTheNextOpen()
		{
			// The second pair's m/z is lower than the first's, so that pair is skipped in each of
			// the two scans.
			var descending = "FTMS + p ESI Full ms [400.00-2000.00]\n0.5\n524.265 9800\n445.12 1500";
			var file = StandInRawFile.Write(descending, descending);
			var service = new ThermoRemoteReaderService();
			const string warning = "Some m/z-intensity pairs were skipped because the m/z values were lower than preceding pairs.";

			service.Open(file.FullName, null);
			while (service.MoveNext()) {
			}
			// Both scans skipped a pair, yet the warning appears once.
			Assert.Equal(warning, service.GetConversionDetails());

			// Open clears the details; the warning returns only after a scan that skips a pair is
			// read again.
			service.Open(file.FullName, null);
			Assert.Equal("", service.GetConversionDetails());
			Assert.True(service.MoveNext());
			Assert.Equal(warning, service.GetConversionDetails());
		}

		[Fact]
		public void PreviewCountsScansAndMsmsScansAndGivesTheRetentionTimeRange()
		{
			// The SRM scan isn't counted, so three of four scans count. The range runs from 0.5
			// minutes in the first scan to 2 minutes in the last, where "1.25" became "2".
			var file = StandInRawFile.Write(FullMs, "+ c ESI SRM ms [300.00-310.00]\n0.57\n305.1 80", Msms, Msms.Replace("1.25", "2"));

			var preview = new ThermoRemoteReaderService().PreviewFile(file.FullName);

			Assert.Equal(3, preview.ScanCount);
			Assert.Equal(2, preview.MsmsScanCount);
			Assert.Equal(TimeSpan.FromSeconds(30), preview.FirstRetentionTime);
			Assert.Equal(TimeSpan.FromMinutes(2), preview.LastRetentionTime);
		}
	}
}
