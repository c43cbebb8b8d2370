/*
 * Holds a 2-D point as two floats and converts it to and from binary, .NET serialization and text.
 * Binary form is X then Y as 4-byte singles, and GetObjectData wraps those 8 bytes under the key
 * "Data" that the serialization constructor reads back. The string constructor accepts the "(x,
 * y)" text that ToString produces, using invariant culture in both directions.
 */
using System;

using System.Runtime.Serialization;

using System.IO;

using System.Globalization;


namespace Norrato.TOFDS
{
	[SerializableAttribute()]
	public class VertexPoint : System.Runtime.Serialization.ISerializable
	{
		public float X;
		public float Y;

		/// <summary>
		/// Reads the "Data" byte array written by GetObjectData and decodes it with the same
		/// Deserialize used for plain streams.
		/// </summary>
		public VertexPoint(SerializationInfo info, StreamingContext context) 
		{
			if (info == null)
				throw new System.ArgumentNullException("info");

			//assuming the information is there such that float deserialisation of X and Y will be successful
			Byte[] arrByte = (Byte[])info.GetValue("Data", typeof(Byte[]));

			using (BinaryReader br = new BinaryReader(new MemoryStream(arrByte)))
			{
				Deserialize(br);
			}
		}

		public VertexPoint(string sPt)
		{
			// "(1.5, 2)" trims to "1.5, 2" and splits into "1.5" and " 2". NumberStyles.Float
			// allows the leading space, giving X 1.5 and Y 2. A value that fails to parse leaves
			// 0, and text with no comma throws IndexOutOfRangeException at arrPt[1].
			sPt = sPt.Trim(new char[] {'(', ')'});
			string[] arrPt = sPt.Split(new char[] {','});

			float.TryParse(arrPt[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.X);
			float.TryParse(arrPt[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out this.Y);
		}

		public VertexPoint(BinaryReader br)
		{
			this.Deserialize(br);
		}

		public VertexPoint(float x, float y)
		{
			this.X = x;
			this.Y = y;
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new System.ArgumentNullException("info");

			using (MemoryStream ms = new MemoryStream())
			using (BinaryWriter bw = new BinaryWriter(ms ))
			{
				this.Serialize(bw);
				info.AddValue("Data", ms.ToArray());
			}
		}

		/// <summary>
		/// The write order here must match the read order in Deserialize.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(this.X);
			bw.Write(this.Y);
		}
		public void Deserialize(BinaryReader br)
		{
			this.X = br.ReadSingle();
			this.Y = br.ReadSingle();
		}

		public override string ToString()
		{
			return "(" + X.ToString(CultureInfo.InvariantCulture) + ", " + Y.ToString(CultureInfo.InvariantCulture) + ")";
		}
	}
}
