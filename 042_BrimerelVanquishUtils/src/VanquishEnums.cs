#region Using

using System.Windows.Forms;
using Mivotor.Torrerix.Symbols;

#endregion

namespace Brimerel.Vanquish.Utils
{
	public enum Valve10Port2Positions
	{
		/// <summary>
		///  Port for Position 1 to Port 10, Port 2 to 1
		/// </summary>
		Pos_10_1 = 0,
		/// <summary>
		///  Port for Position 1 to Port 2, Port 10 to 1
		/// </summary>
		Pos_1_2 = 1,

		/// <summary>
		/// 255 stands apart from the numbered positions 0 and 1.
		/// </summary>
		Pos_Undefined = 255
	}

	public enum Valve6Port2Positions
	{
		/// <summary>
		///  Port for Position 1 to Port 6, Port 2 to 1
		/// </summary>
		Pos_6_1 = 0,
		/// <summary>
		///  Port for Position 1 to Port 2, Port 6 to 1
		/// </summary>
		Pos_1_2 = 1,

		Pos_Undefined = 255
	}

    /// <summary>
    /// The only member is Pos_Undefined, which has the same value, 255, as in the two-position
    /// valve enums.
    /// </summary>
    public enum ValveGeneralPositions
    {
        Pos_Undefined = 255
    }
}
