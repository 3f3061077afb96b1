using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
namespace WcfRawDataReaderService
{
	/// <summary>
	/// Answers the IRemoteSideReader calls through the reader hooks a subclass supplies, and keeps
	/// the errors and warnings those hooks report since the last Open.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public abstract class RemoteSideReaderService : IRemoteSideReader
	{
		private readonly List<ConversionDetailsMessage> errors = new List<ConversionDetailsMessage>();
		private readonly List<ConversionDetailsMessage> warnings = new List<ConversionDetailsMessage>();
		/// <summary>
		/// Set by the server; each call is counted as activity while it runs.
		/// </summary>
		internal InactivityTimeOut InactivityTimeOut { get; set; }
		protected abstract void OpenReader(string fileName, byte[] parameters);
		protected abstract bool ReaderMoveNext();
		protected abstract RemoteSideScanData ReaderCurrentScan { get; }
		protected abstract void CloseReader();
		protected void AddErrorDetails(ConversionDetailsMessage message)
		{
			errors.Add(message);
		}
		protected void AddWarningDetails(ConversionDetailsMessage message)
		{
			warnings.Add(message);
		}
		private IDisposable Activity
		{
			get { return InactivityTimeOut == null ? null : InactivityTimeOut.IsCurrentlyActive; }
		}
		public void Open(string fileName, byte[] parameters)
		{
			using (Activity) {
				OpenDroppingEarlierDetails(fileName, parameters);
			}
		}
		private void OpenDroppingEarlierDetails(string fileName, byte[] parameters)
		{
			errors.Clear();
			warnings.Clear();
			OpenReader(fileName, parameters);
		}
		public bool MoveNext()
		{
			using (Activity) {
				if (ReaderMoveNext()) {
					return true;
				}
				CloseReader();
				return false;
			}
		}
		public RemoteSideScanData Current()
		{
			using (Activity) {
				return ReaderCurrentScan;
			}
		}
		/// <summary>
		/// The reader does no post-processing of its own, so the peaks go back as they came.
		/// </summary>
		public RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime)
		{
			using (Activity) {
				return new RemoteSideProcessedMSScan {
					Masses = masses,
					Intensities = intensities,
					LowerAreas = lowerAreas,
					HigherAreas = higherAreas,
					RetentionTime = retentionTime
				};
			}
		}
		public RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ)
		{
			using (Activity) {
				return new RemoteSideProcessedMsmsScan {
					Masses = masses,
					Intensities = intensities,
					RetentionTime = retentionTime,
					ScanNumber = scanNumber,
					PrecursorMZ = precursorMZ
				};
			}
		}
		/// <summary>
		/// Reads the whole file through the reader hooks; its errors and warnings are kept as
		/// Open's are.
		/// </summary>
		public RemoteSideFilePreview PreviewFile(string fileName)
		{
			using (Activity) {
				OpenDroppingEarlierDetails(fileName, null);
				var preview = new RemoteSideFilePreview();
				while (ReaderMoveNext()) {
					var scan = ReaderCurrentScan;
					if (preview.ScanCount == 0) {
						preview.FirstRetentionTime = scan.RetentionTime;
					}
					preview.LastRetentionTime = scan.RetentionTime;
					preview.ScanCount++;
					if (!double.IsNaN(scan.PrecursorMz)) {
						preview.MsmsScanCount++;
					}
				}
				CloseReader();
				return preview;
			}
		}
		/// <summary>
		/// Errors, then warnings, each with its help link's caption and address indented under it;
		/// empty when there are none.
		/// </summary>
		public string GetConversionDetails()
		{
			using (Activity) {
				var builder = new ConversionDetailsMessageBuilder();
				foreach (var details in errors.Concat(warnings)) {
					builder.Add(0, details.Message);
					if (details.HelpLink != null) {
						builder.AddFormat(1, "{0} {1}", details.HelpLink.Item2, details.HelpLink.Item1);
					}
				}
				return builder.ToString();
			}
		}
	}
}
