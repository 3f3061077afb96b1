using System;
using System.Runtime.Serialization;
namespace WcfRawDataReaderService
{
	/// <summary>
	/// One scan as sent to the host; PrecursorMz is NaN for scans that are not MS/MS.
	/// </summary>
	[DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public class RemoteSideScanData
	{
		[DataMember]
		public float[] Masses { get; set; }
		[DataMember]
		public float[] Intensities { get; set; }
		[DataMember]
		public TimeSpan RetentionTime { get; set; }
		[DataMember]
		public int ScanNumber { get; set; }
		[DataMember]
		public int PercentComplete { get; set; }
		[DataMember]
		public double PrecursorMz { get; set; }
		[DataMember]
		public ScanDataType IndicatedDataType { get; set; }
		[DataMember]
		public IonizationPolarity IonizationPolarity { get; set; }
	}
	[DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public class RemoteSideProcessedMSScan
	{
		[DataMember]
		public float[] Masses { get; set; }
		[DataMember]
		public float[] Intensities { get; set; }
		[DataMember]
		public float[] LowerAreas { get; set; }
		[DataMember]
		public float[] HigherAreas { get; set; }
		[DataMember]
		public TimeSpan RetentionTime { get; set; }
	}
	[DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public class RemoteSideProcessedMsmsScan
	{
		[DataMember]
		public double[] Masses { get; set; }
		[DataMember]
		public double[] Intensities { get; set; }
		[DataMember]
		public TimeSpan RetentionTime { get; set; }
		[DataMember]
		public int ScanNumber { get; set; }
		[DataMember]
		public double PrecursorMZ { get; set; }
	}
	[DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService")]
	public class RemoteSideFilePreview
	{
		[DataMember]
		public int ScanCount { get; set; }
		[DataMember]
		public int MsmsScanCount { get; set; }
		[DataMember]
		public TimeSpan FirstRetentionTime { get; set; }
		[DataMember]
		public TimeSpan LastRetentionTime { get; set; }
	}
}
