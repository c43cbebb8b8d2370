/*
 * Holds one wheel movement as a step count and a direction, both fixed at construction.
 */
namespace Telbezo.Palplus.PalPlusApi
{
	public struct WheelData
	{
		private readonly int increments;
		private readonly WheelDirection direction;

		public WheelData(int increments, WheelDirection direction)
		{
			this.increments = increments;
			this.direction = direction;
		}

		public int Increments { get { return this.increments; } }

		public WheelDirection Direction { get { return this.direction; } }

		/// <summary>
		/// default(WheelData) has 0 increments and direction None, because None is 0.
		/// </summary>
		public enum WheelDirection
		{
			None = 0,
			Clockwise = 1,
			CounterClockWise = 2
		}
	}
}
