/*
 * Converts between world coordinates and pixel positions inside a view rectangle. The setters of
 * Zoom, View and Max recompute the cached X and Y scales and the world Y at the view's reference
 * row (dBottomY). Y is scaled by CutInterval / Max.Y and offset by PhaseShift, and those fields
 * are read only inside the setters, so they must be set before Zoom, View or Max is assigned.
 * ViewToWorld folds Y back into the range 0 to ModulationPeriod and moves X by one period each
 * time it does.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using System.IO;

namespace Norrato.TOFDS
{
	[SerializableAttribute()]
	public class WorldTransform : System.Runtime.Serialization.ISerializable
	{
		private RectangleF rfZoom;
		private Rectangle rView;
		private PointF ptMax;
		/// <summary>
		/// World units per pixel on each axis. dBottomY is the world Y at pixel row rView.Y, where
		/// Y pixels decrease as world Y grows.
		/// </summary>
		private double dPtPerPxlX = 0;
		private double dPtPerPxlY = 0;
		private double dBottomY = 0;
		
		/// <summary>
		/// These three fields and dBottomY are not serialized, so after deserializing dBottomY
		/// stays 0 until Zoom, View or Max is set again.
		/// </summary>
		public double CutInterval = 0;
		public double PhaseShift = 0;
		public double ModulationPeriod = 0;

		public WorldTransform(SerializationInfo info, StreamingContext context) 
		{
			if (info == null)
				throw new System.ArgumentNullException("info");

			//assuming the information is there such that various deserialisations will be successful
			Byte[] arrByte = (Byte[])info.GetValue("Data", typeof(Byte[]));

			using (BinaryReader br = new BinaryReader(new MemoryStream(arrByte)))
			{
				Deserialize(br);
			}
		}

		public WorldTransform(BinaryReader br)
		{
			this.Deserialize(br);
		}

		public WorldTransform()
		{
			// Only the view gets a size here, so both scales stay 0 until Zoom or Max is assigned.
			rView = new Rectangle(0, 0, 100, 100);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new System.ArgumentNullException("info");

			BinaryWriter bw = new BinaryWriter(new MemoryStream());

			this.Serialize(bw);
			info.AddValue("Data", ((MemoryStream)bw.BaseStream).ToArray());

			if (bw != null)
			{
				((IDisposable)bw).Dispose();
			}
			
		}

		/// <summary>
		/// Writes four floats, four ints, two doubles and two floats, 56 bytes in all, in the order
		/// Deserialize reads them.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(this.rfZoom.X);
			bw.Write(this.rfZoom.Y);
			bw.Write(this.rfZoom.Width);
			bw.Write(this.rfZoom.Height);

			bw.Write(this.rView.X);
			bw.Write(this.rView.Y);
			bw.Write(this.rView.Width);
			bw.Write(this.rView.Height);

			bw.Write(this.dPtPerPxlX);
			bw.Write(this.dPtPerPxlY);
				
			bw.Write(this.ptMax.X);
			bw.Write(this.ptMax.Y);
		}

		public void Deserialize(BinaryReader br)
		{
			this.rfZoom.X = br.ReadSingle();
			this.rfZoom.Y = br.ReadSingle();
			this.rfZoom.Width = br.ReadSingle();
			this.rfZoom.Height = br.ReadSingle();

			this.rView.X = br.ReadInt32();
			this.rView.Y = br.ReadInt32();
			this.rView.Width = br.ReadInt32();
			this.rView.Height = br.ReadInt32();

			this.dPtPerPxlX = br.ReadDouble();
			this.dPtPerPxlY = br.ReadDouble();

			this.ptMax.X = br.ReadSingle();
			this.ptMax.Y = br.ReadSingle();
		}

		public RectangleF Zoom
		{
			set
			{
				rfZoom = value;

				// Example: Zoom (0, 20, 200, 10) on a 100x100 view with CutInterval 50 and Max.Y
				// 100 gives X scale 200/100 = 2, Y scale 10*50/100/100 = 0.05, and dBottomY
				// 20*50/100 - 0 = 10.
				dPtPerPxlX = (double)rfZoom.Width / rView.Width;
			
				dPtPerPxlY = rfZoom.Height * CutInterval / ptMax.Y / rView.Height;

				dBottomY = rfZoom.Y * CutInterval / ptMax.Y - PhaseShift ; 

			}
			get
			{
				return rfZoom;
			}
		}

		public Rectangle View
		{
			set
			{
				rView = value;

				dPtPerPxlX = (double)rfZoom.Width / rView.Width;
			
				dPtPerPxlY = rfZoom.Height * CutInterval / ptMax.Y / rView.Height;

				dBottomY = rfZoom.Y * CutInterval / ptMax.Y - PhaseShift;
			}
			get
			{
				return rView;
			}
		}

		public PointF Max
		{
			set
			{
				ptMax = value;
			
				// The X scale does not depend on Max, so only the Y values are recomputed.
				dPtPerPxlY = rfZoom.Height * CutInterval / ptMax.Y / rView.Height;

				dBottomY = rfZoom.Y * CutInterval / ptMax.Y - PhaseShift;
			}
			get
			{
				return ptMax;
			}
		}

		public Rectangle WorldToView(RectangleF rectW)
		{
			// The size is divided by the scales and truncated toward zero, and the location goes
			// through the point overload.
			Size size = new Size((int)(rectW.Width / dPtPerPxlX), (int)(rectW.Height / dPtPerPxlY));
			PointF point = rectW.Location;

			Point pointView = WorldToView(point);

			return new Rectangle(pointView, size);
		}

		public Point WorldToView(PointF ptW)
		{
			Point ptView;

			// With the example scales, rView.X 0, rView.Y 100 and Left 0, the world point (50, 12)
			// maps to x = 50/2 = 25 and y = 100 - (12-10)/0.05 = 60.
			int viewX = (int)(((double)ptW.X - rfZoom.Left) / dPtPerPxlX);
			
		    ptView = new Point(rView.X + viewX, rView.Y - (int)((ptW.Y - dBottomY) / dPtPerPxlY));

			return ptView;
		}

		public RectangleF ViewToWorld(Rectangle rectV)
		{
			SizeF size = new SizeF((float)(rectV.Width * dPtPerPxlX), (float)(rectV.Height * dPtPerPxlY));
			
			PointF pointView = ViewToWorld(rectV.Location);

			return new RectangleF(pointView, size);
		}

		public PointF ViewToWorld(Point ptV)
		{
			// Inverse of WorldToView: pixel (25, 60) returns to (50, 10 + 40*0.05) = (50, 12)
			// before wrapping.
			double dViewX = (ptV.X - rView.X) * dPtPerPxlX;
			double dWorldX = rfZoom.Left + dViewX;
			double dWorldY = dBottomY - (ptV.Y - rView.Y) * dPtPerPxlY;

			// Each direction folds Y only once: with ModulationPeriod 8, (25, 10) becomes (33, 2),
			// while a Y more than one period outside the range stays partly out.
			if (dWorldY > ModulationPeriod /*XM chart output offset*/)
			{
				dWorldX = ModulationPeriod + dWorldX;
				dWorldY = dWorldY - ModulationPeriod;
			}

			if (dWorldY < 0)
			{
				dWorldX = dWorldX - ModulationPeriod;
				dWorldY = ModulationPeriod + dWorldY;
			}

			PointF ptW = new PointF((float)dWorldX, (float)dWorldY);

			return ptW;
		}

		/// <summary>
		/// Same formula as WorldToView(PointF) for VertexPoint input, so any change must be made in
		/// both.
		/// </summary>
		public Point WorldToViewAPt(VertexPoint ptW)
		{
			Point ptView;

			int viewX = (int)(((double)ptW.X - rfZoom.Left) / dPtPerPxlX);
			
			ptView = new Point(rView.X + viewX, rView.Y - (int)((ptW.Y - dBottomY) / dPtPerPxlY));

			return ptView;
		}

		/// <summary>
		/// Same conversion and wrapping as ViewToWorld(Point), returning a VertexPoint, so the two
		/// must stay identical.
		/// </summary>
		public VertexPoint ViewToWorldAPt(Point ptV)
		{
			double dViewX = (ptV.X - rView.X) * dPtPerPxlX;
			double dWorldX = rfZoom.Left + dViewX;
			double dWorldY = dBottomY - (ptV.Y - rView.Y) * dPtPerPxlY;

			if (dWorldY > ModulationPeriod /*XM chart output offset*/)
			{
				dWorldX = ModulationPeriod + dWorldX;
				dWorldY = dWorldY - ModulationPeriod;
			}

			if (dWorldY < 0)
			{
				dWorldX = dWorldX - ModulationPeriod;
				dWorldY = ModulationPeriod + dWorldY;
			}

			return new VertexPoint((float)dWorldX, (float)dWorldY);
		}

		public double ViewDistance(VertexPoint ap1, VertexPoint ap2)
		{
			// The offsets cancel, leaving the pixel distance sqrt(((x1-x2)/X scale)^2 + ((y1-y2)/Y
			// scale)^2) without rounding. With scales 2 and 0.05, the points (0, 10) and (6, 10.2)
			// give 3 and 4, so the distance is 5.
			double dXSquared = Math.Pow(((double)ap1.X - rfZoom.Left)/ dPtPerPxlX - (((double)ap2.X - rfZoom.Left)/ dPtPerPxlX) , 2);
			double dYSquired = Math.Pow((ap1.Y - dBottomY) / dPtPerPxlY - ((ap2.Y - dBottomY) / dPtPerPxlY), 2);
			
			return Math.Sqrt(dXSquared + dYSquired);
		}

		public double PtPerPxlY
		{
			get
			{
				return dPtPerPxlY;
			}
		}

		public double PtPerPxlX
		{
			get
			{
				return dPtPerPxlX;
			}
		}
	}
}
