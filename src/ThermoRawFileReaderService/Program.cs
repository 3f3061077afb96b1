/*
 * Starts an unhandled-exception reporter, then hands a ThermoRemoteReaderService to Server.Start
 * with the first argument. If that argument is "DebugingRun", it instead prints each scan of the
 * file named in the second argument. With no arguments, nothing runs after the reporter starts.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Pritelio.CustomerService.Reporting;
namespace ThermoRawFileReaderService
{
	internal static class Program
	{
		private static UnhandledExceptionReporter exceptionReporter;
		[STAThread]
		private static void Main(string[] args)
		{
			exceptionReporter = new UnhandledExceptionReporter("ThermoRawFileReader");
			exceptionReporter.Start();
			if (args.Length > 0)
				if (args[0] == "DebugingRun") {
					DebugingRun(args);
				} else {
					WcfRawDataReaderService.Server.Start(args[0], new ThermoRemoteReaderService());
				}
		}
		private static void DebugingRun(string[] args)
		{
			string fileName = args[1];
			var reader = new ThermoScanDataReader(new FileInfo(fileName));
			while (reader.MoveNext()) {
				var current = reader.Current;
				Console.WriteLine("Scan number {0}, peakCount {1}, Precursor {2}", current.ScanNumber, current.Masses.Length,
					current.PrecursorMz);
			}
		}
	}
}
