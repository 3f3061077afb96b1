// Stand-in for the customer reporting web service, which can't be had. It answers the SubmitReport
// SOAP call on this machine: each report it receives is kept in a folder under its number, and the
// answer is a customer response naming that number and the report's program, with a link to it.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
namespace ReportServer
{
	internal static class Program
	{
		private const string CustomerReport = "urn://crs.reporting.example/codebase/customerreport/1.0";
		private const string Response = "urn://crs.reporting.example/codebase/customerresponse/1.0";
		/// <summary>
		/// Arguments: the address to listen on (the port of the program's ReportServiceUrl) and the
		/// folder for the reports.
		/// </summary>
		private static void Main(string[] args)
		{
			string prefix = args.Length > 0 ? args[0] : "http://localhost:8732/";
			string folder = args.Length > 1 ? args[1] : "reports";
			Directory.CreateDirectory(folder);
			var listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Console.WriteLine("Listening on {0}, keeping reports in {1}", prefix, Path.GetFullPath(folder));
			while (true) {
				var context = listener.GetContext();
				try {
					Answer(context, prefix, folder);
				} catch (XmlException ex) {
					context.Response.StatusCode = 400;
					Write(context.Response, "text/plain", ex.Message);
				}
				context.Response.Close();
			}
		}
		private static void Answer(HttpListenerContext context, string prefix, string folder)
		{
			if (context.Request.HttpMethod == "GET") {
				string stored = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath) + ".xml");
				if (File.Exists(stored)) {
					Write(context.Response, "text/xml", File.ReadAllText(stored));
				} else {
					context.Response.StatusCode = 404;
				}
				return;
			}
			var request = new XmlDocument();
			request.Load(context.Request.InputStream);
			var names = new XmlNamespaceManager(request.NameTable);
			names.AddNamespace("crs", CustomerReport);
			XmlNode report = request.SelectSingleNode("//crs:CustomerReport", names);
			if (report == null)
				throw new XmlException("The request holds no customer report");
			int number = Directory.GetFiles(folder, "*.xml").Length + 1;
			File.WriteAllText(Path.Combine(folder, number.ToString(CultureInfo.InvariantCulture) + ".xml"), report.OuterXml);
			XmlNode program = report.SelectSingleNode("crs:Program", names);
			string message = string.Format(CultureInfo.InvariantCulture, "Thank you. Report {0} from {1} was received and is kept at {2}reports/{0}",
				number, program == null ? "an unnamed program" : program.InnerText, prefix);
			Console.WriteLine(message);
			Write(context.Response, "text/xml; charset=utf-8",
				"<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
				"<SubmitReportResponse xmlns=\"" + CustomerReport + "\"><SubmitReportResult><res:CustomerResponse xmlns:res=\"" + Response +
				"\"><res:Message>" + SecurityElement.Escape(message) + "</res:Message></res:CustomerResponse></SubmitReportResult>" +
				"</SubmitReportResponse></soap:Body></soap:Envelope>");
		}
		private static void Write(HttpListenerResponse response, string contentType, string text)
		{
			byte[] body = Encoding.UTF8.GetBytes(text);
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		}
	}
}
