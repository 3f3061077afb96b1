using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ThermoRawFileReaderService.Tests
{
	/// <summary>
	/// Starts a program built beside the tests under mono, and waits until it listens.
	/// </summary>
	internal static class Programs
	{
		public static Process Start(string program, string arguments, int port)
		{
			var process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments) {
				UseShellExecute = false
			});
			for (int attempt = 0; ; attempt++) {
				try {
					using (new TcpClient("localhost", port))
						return process;
				} catch (SocketException) {
					if (attempt == 300) {
						process.Kill();
						throw;
					}
					Thread.Sleep(100);
				}
			}
		}
	}
}
