// Stand-in for Telbezo.Palplus.Base.Mathematics of the robot vendor's base library (not available
// here). Written from its callers in part 013: a Vector holds a position in SI (metres) and the
// units it is shown in; a Cuboid is an origin and width, depth, height. XML form: attributes x, y,
// z (in the vector's unit) and unit.
namespace Telbezo.Palplus.Base.Mathematics
{
    using System;
    using System.Globalization;
    using System.Xml;
    using Telbezo.Palplus.Base.Units;

    [Serializable]
    public sealed class Vector : IComparable<Vector>, IEquatable<Vector>
    {
        public static readonly Vector Zero = new Vector(0, 0, 0);

        private readonly double x;
        private readonly double y;
        private readonly double z;

        /// <summary>
        /// A vector in metres.
        /// </summary>
        public Vector(double x, double y, double z)
            : this(x, y, z, UnitPool.GetUnit("m"))
        {
        }

        public Vector(double x, double y, double z, string unitSymbol)
            : this(x, y, z, UnitPool.GetUnit(unitSymbol))
        {
        }

        public Vector(double x, double y, double z, Unit unit)
            : this(x, y, z, unit, unit, unit)
        {
            this.Unit = unit ?? UnitPool.NoUnit;
        }

        /// <summary>
        /// A vector whose axes are given in their own units.
        /// </summary>
        public Vector(double x, double y, double z, Unit unitX, Unit unitY, Unit unitZ)
        {
            this.UnitX = unitX ?? UnitPool.NoUnit;
            this.UnitY = unitY ?? UnitPool.NoUnit;
            this.UnitZ = unitZ ?? UnitPool.NoUnit;
            this.Unit = this.UnitX;
            this.x = this.UnitX.ConvertToSI(x);
            this.y = this.UnitY.ConvertToSI(y);
            this.z = this.UnitZ.ConvertToSI(z);
        }

        /// <summary>X in SI.</summary>
        public double X
        {
            get { return this.x; }
        }

        /// <summary>Y in SI.</summary>
        public double Y
        {
            get { return this.y; }
        }

        /// <summary>Z in SI.</summary>
        public double Z
        {
            get { return this.z; }
        }

        public Unit Unit { get; private set; }

        public Unit UnitX { get; private set; }

        public Unit UnitY { get; private set; }

        public Unit UnitZ { get; private set; }

        /// <summary>
        /// A vector in the unit of the given symbol, or in the default unit where the symbol is empty.
        /// </summary>
        public static Vector Create(double x, double y, double z, string unitSymbol, string defaultUnitSymbol)
        {
            return new Vector(x, y, z, string.IsNullOrEmpty(unitSymbol) ? defaultUnitSymbol : unitSymbol);
        }

        /// <summary>
        /// Writes the vector as attributes of the element the writer stands in.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("x", this.Unit.ConvertFromSI(this.x).ToString("R", CultureInfo.InvariantCulture));
            writer.WriteAttributeString("y", this.Unit.ConvertFromSI(this.y).ToString("R", CultureInfo.InvariantCulture));
            writer.WriteAttributeString("z", this.Unit.ConvertFromSI(this.z).ToString("R", CultureInfo.InvariantCulture));
            writer.WriteAttributeString("unit", this.Unit.UnitSymbol);
        }

        /// <summary>
        /// Writes the vector as an element named Vector.
        /// </summary>
        public static void ToXml(XmlWriter writer, Vector vector, string ns)
        {
            writer.WriteStartElement("Vector", ns);
            vector.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the element the reader stands on and moves past it.
        /// </summary>
        public static Vector FromXml(XmlReader reader)
        {
            reader.MoveToContent();
            var unit = reader.GetAttribute("unit");
            var vector = new Vector(
                ReadDouble(reader, "x"),
                ReadDouble(reader, "y"),
                ReadDouble(reader, "z"),
                string.IsNullOrEmpty(unit) ? "m" : unit);
            reader.Skip();
            return vector;
        }

        private static double ReadDouble(XmlReader reader, string name)
        {
            var text = reader.GetAttribute(name);
            return string.IsNullOrEmpty(text) ? 0.0 : XmlConvert.ToDouble(text);
        }

        public int CompareTo(Vector other)
        {
            if (ReferenceEquals(other, null))
            {
                return 1;
            }

            var length = (this.x * this.x) + (this.y * this.y) + (this.z * this.z);
            return length.CompareTo((other.x * other.x) + (other.y * other.y) + (other.z * other.z));
        }

        public bool Equals(Vector other)
        {
            return !ReferenceEquals(other, null) && this.x.Equals(other.x) && this.y.Equals(other.y) && this.z.Equals(other.z);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Vector);
        }

        public override int GetHashCode()
        {
            return this.x.GetHashCode() ^ (this.y.GetHashCode() << 1) ^ (this.z.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture,
                "({0}, {1}, {2}) {3}",
                this.Unit.ConvertFromSI(this.x),
                this.Unit.ConvertFromSI(this.y),
                this.Unit.ConvertFromSI(this.z),
                this.Unit.UnitSymbol);
        }
    }

    [Serializable]
    public sealed class Cuboid : IComparable<Cuboid>, IEquatable<Cuboid>
    {
        public Cuboid(Vector origin, double width, double depth, double height)
        {
            this.Origin = origin ?? Vector.Zero;
            this.Width = width;
            this.Depth = depth;
            this.Height = height;
        }

        /// <summary>
        /// A cuboid from its origin and its extents (X width, Y depth, Z height).
        /// </summary>
        public Cuboid(Vector origin, Vector extents)
            : this(origin, extents.X, extents.Y, extents.Z)
        {
        }

        public Vector Origin { get; private set; }

        /// <summary>Width in SI.</summary>
        public double Width { get; private set; }

        /// <summary>Depth in SI.</summary>
        public double Depth { get; private set; }

        /// <summary>Height in SI.</summary>
        public double Height { get; private set; }

        public int CompareTo(Cuboid other)
        {
            return ReferenceEquals(other, null) ? 1 : (this.Width * this.Depth * this.Height).CompareTo(other.Width * other.Depth * other.Height);
        }

        public bool Equals(Cuboid other)
        {
            return !ReferenceEquals(other, null) && this.Origin.Equals(other.Origin) && this.Width.Equals(other.Width)
                && this.Depth.Equals(other.Depth) && this.Height.Equals(other.Height);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Cuboid);
        }

        public override int GetHashCode()
        {
            return this.Origin.GetHashCode() ^ this.Width.GetHashCode() ^ this.Depth.GetHashCode() ^ this.Height.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}, {1} x {2} x {3} m]", this.Origin, this.Width, this.Depth, this.Height);
        }
    }
}
