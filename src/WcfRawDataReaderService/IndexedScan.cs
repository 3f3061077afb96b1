/*
 * Pairs a scan's masses with its intensities, which also carry the retention time. The Masses
 * setter rejects any list whose count differs from the intensities, so both stay the same length.
 * SortClosePoints reorders only near-equal neighbours.
 */
using System;
namespace WcfRawDataReaderService
{
	internal class IndexedScan
	{
		const double MinimumMassDifference = 1E-3;
		private readonly IntensityValues intensities;
		private MassValues masses;
		private readonly int scanNumber;
		public ScanDataType IndicatedDataType { get; private set; }
		public IonizationPolarity Polarity { get; private set; }
		/// <summary>
		/// Intensities are assigned before Masses because the setter compares against them.
		/// </summary>
		public IndexedScan(ScanDataType indicatedDataType, MassValues masses, IntensityValues intensities, int scanNumber, IonizationPolarity polarity)
		{
			this.intensities = intensities;
			this.scanNumber = scanNumber;
			Masses = masses;
			IndicatedDataType = indicatedDataType;
			Polarity = polarity;
		}
		public int ScanNumber
		{
			get { return scanNumber; }
		}
		public MassValues Masses
		{
			get { return masses; }
			set {
				if (value.Count != intensities.Count) {
					throw new ArgumentException("Masses and intensity lengths do not match");
				}
				masses = value;
			}
		}
		public IntensityValues Intensities
		{
			get { return intensities; }
		}
		public TimeSpan RetentionTime
		{
			get { return intensities.RetentionTime; }
		}
		public int Count
		{
			get { return intensities.Count; }
		}
		/// <summary>
		/// Repeats passes until none swaps; a pair swaps only when the left mass is larger and the
		/// two differ by less than MinimumMassDifference. Masses 100.0005 then 100.0001 swap, while
		/// 101 then 100 stay, and each swap moves the intensities too.
		/// </summary>
		public void SortClosePoints()
		{
			bool needsMoreSorting;
			do {
				needsMoreSorting = false;
				for (int i =0;i<Count-1;i++) {
					if (NeedToSwap(i))
					{
						SwapPoints(i);
						needsMoreSorting = true;
					}
				}
			} while (needsMoreSorting);
		}
		private bool NeedToSwap(int index)
		{
			var leftMass = masses[index];
			var rightMass = masses[index + 1];
			return Math.Abs(leftMass - rightMass) < MinimumMassDifference
				&& leftMass > rightMass;
		}
		private void SwapPoints(int index)
		{
			masses.SwapMasses(index, index+1);
			intensities.SwapIntensities(index, index + 1);
		}
	}
}
