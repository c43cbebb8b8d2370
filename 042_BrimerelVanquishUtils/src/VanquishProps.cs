/*
 * Numeric identifiers for pump models, driver types, product lines, degassers, channels,
 * autosampler models and pump generations.
 */
using CmSymbols;

namespace Brimerel.Vanquish.Utils
{
	/// <summary>
	/// The explicit values have gaps (103 to 107, 108 to 111), so these cannot be iterated as a
	/// dense range.
	/// </summary>
	public enum VPUMP_ModelIDs
	{
		Unknown = 0,
		VHP10A = 102,
		VFP20A = 103,
		VFP32A = 107,
		VFP10A = 108,
		VNP10A = 111,
		VCP10A = 112,
		VCP20A = 113,
		VCP21A = 114,
		VCP32A = 115,
		VCP33A = 116,
		VCP40A = 117
	}

	public enum VPUMP_DriverTypes
	{
		Unknown = 0,
		VanquishHPG = 14,
		VanquishLPG = 15,
		VanquishDGP = 16,
		VanquishISO = 18
	}

	public enum VPUMP_Line
	{
		Unknown = 0,
		Horizon = 1,
		Flex = 2,
		Core = 3
	}

	public enum VPUMP_DegasserTypes
	{
		KNF = 0,
		Systec = 1,
		/// <summary>
		/// None is 2, not 0, so default(VPUMP_DegasserTypes) is KNF rather than None.
		/// </summary>
		None = 2
	}

	public enum VPUMP_ChannelTypes
	{
		Pressure = 0,
		FRPosition = 1,
		/// <summary>
		/// Value 2 is skipped, so casting 2 to this type gives an unnamed value.
		/// </summary>
		Temperature = 3,
		Position = 4,
		Phase = 5,
		SupplyVoltage = 6,
		SupplyCurrent = 7,
		DegasserVacuum = 8,
		Flow = 9,
		PistonSpeed = 10
	}

	/// <summary>
	/// The values skip several numbers; Unknown is 0, so an uninitialized field reads as Unknown.
	/// </summary>
	public enum VAS_ModelIDs
	{
		Unknown = 0,
		VH_A10_A = 1,
		VF_A10_A = 2,
		VH_A40_A = 7,
		VF_A40_A = 9,
		VC_A12_A = 10,
		VC_A13_A = 11
	}

	/// <summary>
	/// Describes the generation of the Pump
	/// </summary>
	public enum PumpGenerations
	{
		Unknown = 0,
		First = 1,
		Second = 2
	}
}
