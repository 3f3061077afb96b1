namespace WcfRawDataReaderService
{
	/// <summary>
	/// An MS/MS scan: an indexed scan with the m/z of the precursor that was fragmented.
	/// </summary>
	internal class MsmsIndexedScan : IndexedScan
	{
		public MsmsIndexedScan(ScanDataType indicatedDataType, MassValues masses, IntensityValues intensities, double precursorMZ, int scanNumber, IonizationPolarity polarity)
			: base(indicatedDataType, masses, intensities, scanNumber, polarity)
		{
			PrecursorMZ = precursorMZ;
		}
		public double PrecursorMZ { get; private set; }
	}
}
