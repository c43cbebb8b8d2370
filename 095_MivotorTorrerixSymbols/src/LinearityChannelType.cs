namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Kind of linearity channel.
	/// </summary>
	public enum LinearityChannelType {
		/// <summary>
		/// Standard and PumpPressure keep their implicit values 0 and 1.
		/// </summary>
		Standard,
		PumpPressure
	}

}
