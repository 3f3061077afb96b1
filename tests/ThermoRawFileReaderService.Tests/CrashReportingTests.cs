/*
 * Tests for the crash-report code: one chained exception is turned into a report, which is then
 * sent to a local report server, checked for the parts its XML document includes, and used for
 * link finding in wrapped text. ReportOf and Thrown are shared by the report tests. The web test
 * starts ReportServer.exe, and a timer closes any form shown while the report is sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Pritelio.CustomerService.Reporting;
using Xunit;

namespace ThermoRawFileReaderService.Tests
{
	public class CrashReportingTests
	{
		private static Report ReportOf(Exception exception)
		{
			var reporter = new CrashReporter();
			// The program name given here is what the stored report must carry as crs:Program.
			reporter.PrepareReport("ThermoRawFileReader", exception, null);
			return reporter.CreateReport();
		}

		/// <summary>
		/// Throwing and catching gives the returned exception a stack trace and an InnerException
		/// whose message, "inner cause", the tests look for.
		/// </summary>
		private static Exception Thrown()
		{
			try {
				try {
					throw new InvalidOperationException("inner cause");
				} catch (InvalidOperationException ex) {
					throw new ApplicationException("Could not find file 'missing.raw'", ex);
				}
			} catch (ApplicationException ex) {
				return ex;
			}
		}

		[Fact]
		public void ReportOfAnExceptionIsSentOverTheInternetAndTheServerKeepsIt()
		{
			// A fresh random temp folder holds the server's reports, so the first report received
			// is stored as 1.xml.
			var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			var server = Programs.Start("ReportServer.exe", "http://localhost:8732/ " + folder, 8732);
			var shown = new List<string>();
			// Every 200 ms the timer closes each open form and records its title, so no form shown
			// during sending waits for a user; exactly one, "Send Error Report", is expected.
			var closer = new System.Windows.Forms.Timer { Interval = 200 };
			closer.Tick += (sender, e) => {
				foreach (var form in Application.OpenForms.Cast<Form>().ToList()) {
					shown.Add(form.Text);
					form.Close();
				}
			};
			try {
				closer.Start();

				Assert.True(ReportOf(Thrown()).ReportViaWeb());

				var stored = File.ReadAllText(Path.Combine(folder, "1.xml"));
				Assert.Contains("<crs:Program>ThermoRawFileReader</crs:Program>", stored);
				Assert.Contains("Could not find file 'missing.raw'", stored);
				Assert.Contains("inner cause", stored);
				Assert.Equal(new[] { "Send Error Report" }, shown);
			} finally {
				closer.Dispose();
				// Killing the server frees port 8732 for the next test; test parallelization is
				// off for the whole assembly.
				server.Kill();
			}
		}

		[Fact]
		public void SendingOverTheInternetFailsWhenNoServerAnswers()
		{
			// No server is started here, so nothing answers and sending reports failure instead of
			// throwing.
			Assert.False(ReportOf(Thrown()).ReportViaWeb());
		}

		[Fact]
		public void MachineSpecificationAndEmailAddressAreIncludedOnlyWhenChosen()
		{
			var report = ReportOf(Thrown());
			// CreateDocument is called on every lookup, so later changes to the report show up;
			// XmlNamespaces.Manager resolves the crs prefix.
			Func<string, XmlNode> find = name => report.CreateDocument().SelectSingleNode("//crs:" + name, XmlNamespaces.Manager);

			Assert.NotNull(find("MachineSpecification/crs:ProcessorCount"));
			Assert.Null(find("EmailAddress"));

			report.IncludeMachineSpecification = false;
			report.SetEmailAddress("user@example.org");

			Assert.Null(find("MachineSpecification"));
			Assert.Equal("user@example.org", find("EmailAddress").InnerText);
			Assert.Equal("inner cause", report.CreateDocument().SelectSingleNode("//crp:Exception/crp:Exception/crp:Message", XmlNamespaces.Manager).InnerText);
		}

		[Fact]
		public void LinksAreFoundWhereTheyStandAfterLongLinesAreBrokenUp()
		{
			var text = ("Thank you. Report 12 from ThermoRawFileReader was received and is kept at http://localhost:8732/reports/12." +
				" Questions go to support@reporting.example or www.reporting.example").BreakUpLongLines(40);

			var urls = UrlLocation.FindUrls(text).ToList();

			// A line may exceed 40 characters only when it has no space to break at.
			Assert.All(text.Split('\n'), line => Assert.True(line.Length <= 40 || !line.Contains(" ")));
			Assert.Equal(new[] { "http://localhost:8732/reports/12", "mailto:support@reporting.example", "http://www.reporting.example" },
				urls.Select(url => url.Address));
			Assert.Equal(new[] { "http://localhost:8732/reports/12", "support@reporting.example", "www.reporting.example" },
				urls.Select(url => text.Substring(url.Start, url.Length)));
		}
	}
}
