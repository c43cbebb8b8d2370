using System;
using System.IO;

namespace Norrato.TOFDS.GlobalObject
{
	/// <summary>
	/// Manual correction to one peak, keyed by retention times.
	/// </summary>
	[Serializable]
	public class PeakException
	{
		/// <summary>
		/// RT of the sub peak
		/// </summary>
		public double SubPeakRt;
		/// <summary>
		/// RT of the peak the sub peak is merged into
		/// </summary>
		public double MergedPeakRt;
		/// <summary>
		/// Type of the exception
		/// </summary>
		public PeakExceptionType Type;
		/// <summary>
		/// New X axis value
		/// </summary>
		public double NewRt;
		#region For Sub Peak only
		public double StartX;
		public double EndX;
		public double StartY;
		public double EndY;
		#endregion

		/// <summary>
		/// Fixed binary layout: seven doubles and one UInt16, 58 bytes. Deserialize must read the
		/// same fields in the same order.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(this.SubPeakRt);
			bw.Write(this.MergedPeakRt);
			bw.Write((UInt16)this.Type);
			bw.Write(this.NewRt);
			bw.Write(this.StartX);
			bw.Write(this.EndX);
			bw.Write(this.StartY);
			bw.Write(this.EndY);
		}

		public void Deserialize(BinaryReader br)
		{
			this.SubPeakRt = br.ReadDouble();
			this.MergedPeakRt = br.ReadDouble();
			// Values not defined in PeakExceptionType are cast without a check.
			this.Type = (PeakExceptionType)br.ReadUInt16();
			this.NewRt = br.ReadDouble();
			this.StartX = br.ReadDouble();
			this.EndX = br.ReadDouble();
			this.StartY = br.ReadDouble();
			this.EndY = br.ReadDouble();
		}
	}
}
