using System;
using System.ServiceModel;
using System.Threading;
namespace WcfRawDataReaderService
{
	/// <summary>
	/// Serves one reader to the host program at net.tcp://localhost:8731/endpointName until no call
	/// has come for MaximumInactivity.
	/// </summary>
	internal static class Server
	{
		private const string BaseAddress = "net.tcp://localhost:8731/";
		private static readonly TimeSpan MaximumInactivity = TimeSpan.FromMinutes(5);
		public static void Start(string endpointName, RemoteSideReaderService service)
		{
			// Named pipes are not served under Mono, so the host talks to the service over tcp.
			var binding = new NetTcpBinding(SecurityMode.None) {
				MaxReceivedMessageSize = int.MaxValue,
				MaxBufferSize = int.MaxValue
			};
			binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
			var timedOut = new ManualResetEvent(false);
			var inactivityTimeOut = new InactivityTimeOut(MaximumInactivity);
			inactivityTimeOut.TimedOut += (sender, e) => timedOut.Set();
			service.InactivityTimeOut = inactivityTimeOut;
			var host = new ServiceHost(service, new Uri(BaseAddress));
			host.AddServiceEndpoint(typeof(IRemoteSideReader), binding, endpointName);
			host.Open();
			timedOut.WaitOne();
			host.Close();
		}
	}
}
