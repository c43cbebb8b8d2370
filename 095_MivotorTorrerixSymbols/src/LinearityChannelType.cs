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
		PumpPressure,
		/// <summary>
		/// A pressure channel other than the pump's own.
		/// </summary>
		Pressure,
		// Further names the DDK runtime uses for the kinds above.
		Generic = Standard,
		InternalPressure = PumpPressure
	}

}
