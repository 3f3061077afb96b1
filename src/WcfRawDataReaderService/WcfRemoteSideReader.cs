/*
 * Defines a WCF service contract for reading scan data from a file, with Open taking a byte array
 * of parameters, MoveNext and Current stepping through scans, and operations that send MS or MS/MS
 * arrays back for post-processing, preview a file or fetch conversion details.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
namespace WcfRawDataReaderService
{
    [ServiceContract(Namespace = "http://Pritelio.WcfRawDataReaderService")]
    [ServiceKnownType(typeof(ScanDataType))]
    interface IRemoteSideReader
    {
        [OperationContract]
        void Open(string fileName, byte[] parameters);
        [OperationContract]
        bool MoveNext();
        [OperationContract]
        RemoteSideScanData Current();
        [OperationContract]
        RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime);
        [OperationContract]
        RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ);
        [OperationContract]
        RemoteSideFilePreview PreviewFile(string fileName);
        [OperationContract]
        string GetConversionDetails();
    }
    /// <summary>
    /// The explicit Namespace and Name fix the wire name apart from the C# type name, and
    /// EnumMember marks each value for serialization.
    /// </summary>
    [DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "ScanDataType")]
    public enum ScanDataType
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        Profiled,
        [EnumMember]
        Centroided
    }
    [DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "IonizationPolarity")]
    public enum IonizationPolarity
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        Positive,
        [EnumMember]
        Negative
    }
}
