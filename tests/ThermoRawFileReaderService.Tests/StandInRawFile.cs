using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThermoRawFileReaderService.Tests
{
	/// <summary>
	/// Writes a stand-in raw file: scans separated by a blank line, each a filter line, a retention
	/// time in minutes and "m/z intensity" lines.
	/// </summary>
	internal static class StandInRawFile
	{
		public static FileInfo Write(params string[] scans)
		{
			var path = Path.GetTempFileName();
			File.WriteAllText(path, string.Join("\n\n", scans));
			return new FileInfo(path);
		}
	}
}
