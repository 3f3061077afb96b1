namespace WcfRawDataReaderService
{
	/// <summary>
	/// The masses of one scan, one entry per peak, kept parallel to the scan's IntensityValues.
	/// </summary>
	internal class MassValues
	{
		private readonly float[] masses;
		public MassValues(float[] masses)
		{
			this.masses = masses;
		}
		public float[] Masses
		{
			get { return masses; }
		}
		public int Count
		{
			get { return masses.Length; }
		}
		public float this[int index]
		{
			get { return masses[index]; }
		}
		public void SwapMasses(int first, int second)
		{
			var mass = masses[first];
			masses[first] = masses[second];
			masses[second] = mass;
		}
	}
}
