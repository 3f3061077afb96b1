using System;
namespace WcfRawDataReaderService
{
	/// <summary>
	/// The intensities of one scan together with the scan's retention time.
	/// </summary>
	internal class IntensityValues
	{
		private readonly float[] intensities;
		public IntensityValues(TimeSpan retentionTime, float[] intensities)
		{
			RetentionTime = retentionTime;
			this.intensities = intensities;
		}
		public TimeSpan RetentionTime { get; private set; }
		public float[] Intensities
		{
			get { return intensities; }
		}
		public int Count
		{
			get { return intensities.Length; }
		}
		public void SwapIntensities(int first, int second)
		{
			var intensity = intensities[first];
			intensities[first] = intensities[second];
			intensities[second] = intensity;
		}
	}
}
