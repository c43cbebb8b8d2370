/*
 * Builds a nested text description of a rack layout: the builder holds trays, each tray holds tube
 * groups, and each group holds tube collections and single tubes. Each Add method creates the
 * child, stores it in its parent's list and returns it, so callers configure the returned object
 * afterwards. The order of Add calls fixes the order in the output. Reading Description walks this
 * tree from the builder down, and each level wraps its children's descriptions in a keyword and
 * braces, separated by semicolons. Reset empties the builder so it can start a new layout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{

    /// <summary>
    /// Holds one tray's name, position and optional styling; each optional setting lives in
    /// nullable fields and is written out only once every value it needs is set.
    /// </summary>
    internal class Tray : ShapeInfo, ITray
    {
        /// <summary>
        /// Name of this tray.
        /// </summary>
        private string m_trayName;

        private double m_xPos;
        private double m_yPos;

        /// <summary>
        /// Once SupressVisualisation sets this flag, it stays true for the life of the tray;
        /// nothing here clears it.
        /// </summary>
        private bool m_SupressVisualisation = false;

        //Optional Rotation, the rotation center is optional as well
        private double? m_degrees = null;
        /// <summary>
        /// The centre is written only when both coordinates are set, and Rotate(degrees) does not
        /// clear them, so a centre from an earlier three-argument call still appears in the output.
        /// </summary>
        private double? m_rotationCenterX = null;
        private double? m_rotationCenterY = null;

        //Optional Border style, if 4 values are filled
        private double? m_lineWidth = null;
        private double? m_borderRed = null;
        private double? m_borderGreen = null;
        private double? m_borderBlue = null;

        //Optional Fill color, if 3 values are filled in
        private double? m_fillRed = null;
        private double? m_fillGreen = null;
        private double? m_fillBlue = null;

        /// <summary>
        /// A null or empty prefix means no PosPrefix entry is emitted.
        /// </summary>
        private string m_prefix = null;

        /// <summary>
        /// Groups are written in the order AddTubesGroup was called, after the shape data from the
        /// base class.
        /// </summary>
        private List<TubesGroup> m_tubesGroups = new List<TubesGroup>();
        
        public Tray(string trayName, double xPos, double yPos)
        {
            m_trayName = trayName;
            m_xPos = xPos;
            m_yPos = yPos;
        }

        #region IDescription Members

        /// <summary>
        /// With no options, AddTray("T1", 5, 10) yields tray{"T1";pos{5;10};…}, where the part
        /// after pos comes from base.Description. Optional entries always appear between the name
        /// and pos in the same order: InvalidRackDescription, rotate, border, fillcol, PosPrefix.
        /// That order does not depend on the order the setters were called in.
        /// </summary>
        public override string Description
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("tray");
                sb.Append("{");
                sb.AppendFormat(CultureInfo.InvariantCulture, "\"{0}\"", m_trayName);
                
                if(m_SupressVisualisation)
                { 
                    sb.Append(";");
                    sb.Append("InvalidRackDescription");
                }

                if (m_degrees.HasValue)
                {
                    sb.Append(";");
                    if (m_rotationCenterX.HasValue && m_rotationCenterY.HasValue)
                    {
                        // Rotate(90.5, 10, 20) produces rotate{90.5;10;20}. The invariant culture
                        // keeps '.' as the decimal separator whatever the thread culture is, so
                        // numbers cannot clash with the ';' separators.
                        sb.AppendFormat(CultureInfo.InvariantCulture, 
                            "rotate{{{0};{1};{2}}}", 
                            m_degrees.Value, 
                            m_rotationCenterX.Value, 
                            m_rotationCenterY.Value);
                    }
                    else
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, 
                            "rotate{{{0}}}", 
                            m_degrees.Value);
                    }
                }

                // SetBorderStyle sets all four values together, so this test only skips the border
                // until that method has been called.
                if(m_lineWidth.HasValue
                    && m_borderRed.HasValue
                    && m_borderGreen.HasValue
                    && m_borderBlue.HasValue)
                {
                    sb.Append(";");
                    sb.AppendFormat(CultureInfo.InvariantCulture, 
                        "border{{{0};{1};{2};{3}}}",
                        m_lineWidth.Value,
                        m_borderRed.Value,
                        m_borderGreen.Value,
                        m_borderBlue.Value);
                }

                // As with the border, the fill appears only after SetFillColor has set all three
                // channels.
                if(m_fillRed.HasValue && m_fillGreen.HasValue && m_fillBlue.HasValue)
                {
                    sb.Append(";");
                    sb.AppendFormat(CultureInfo.InvariantCulture, 
                        "fillcol{{{0};{1};{2}}}",
                        m_fillRed.Value,
                        m_fillGreen.Value,
                        m_fillBlue.Value);
                }

                if (!String.IsNullOrEmpty(m_prefix))
                {
                    sb.Append(";");
                    sb.AppendFormat(CultureInfo.InvariantCulture, "PosPrefix{{\"{0}\"}}", m_prefix);
                }

                sb.Append(";");
                sb.AppendFormat(CultureInfo.InvariantCulture, "pos{{{0};{1}}}", m_xPos, m_yPos);
                sb.Append(";");
                sb.Append(base.Description);

                foreach (var tubesGroup in m_tubesGroups)
                {
                    sb.Append(";");
                    sb.Append(tubesGroup.Description);
                }
                sb.Append("}");
                return sb.ToString();
            }
        }

        #endregion

        /// <summary>
        /// The stored group and the returned one are the same instance, so tubes added to it later
        /// still appear in this tray's description.
        /// </summary>
        public ITubesGroup AddTubesGroup()
        {
            TubesGroup tubesGroup = new TubesGroup();
            m_tubesGroups.Add(tubesGroup);
            return tubesGroup;
        }


        public void SupressVisualisation()
        {
            this.m_SupressVisualisation = true;
        }

        public void Rotate(double degrees, double rotationCenterX, double rotationCenterY)
        {
            this.m_degrees = degrees;
            this.m_rotationCenterX = rotationCenterX;
            this.m_rotationCenterY = rotationCenterY;
        }

        public void Rotate(double degrees)
        {
            this.m_degrees = degrees;
        }

        public void SetBorderStyle(double lineWidth, double red, double green, double blue)
        {
            this.m_lineWidth = lineWidth;
            this.m_borderRed = red;
            this.m_borderGreen = green;
            this.m_borderBlue = blue;
        }

        public void SetFillColor(double red, double green, double blue)
        {
            this.m_fillRed = red;
            this.m_fillGreen = green;
            this.m_fillBlue = blue;
        }

        /// <summary>
        /// A prefix must not start with a digit and may contain only ASCII letters, digits and '_'.
        /// "Rack_2" is accepted, "2Rack" fails the first check and "Rack-2" fails the second. On
        /// failure a plain Exception is thrown and the old prefix stays. A null or empty prefix
        /// passes both checks and replaces any earlier one, which drops PosPrefix from the output.
        /// </summary>
        public void AddPositionPrefix(String prefix)
        {
            Regex r1 = new Regex(@"^\d");
            Regex r2 = new Regex(@"[^a-zA-Z0-9_]");

            if (!String.IsNullOrEmpty(prefix) && r1.Match(prefix).Success)
                throw new Exception("Tray prefix may not start with a digit");
            if (!String.IsNullOrEmpty(prefix) && r2.Match(prefix).Success)
                throw new Exception(
                    "Tray prefix contains invalid characters. Should only contain a-z, A-Z, 0-9 or '_'");

            this.m_prefix = prefix;
        }
    }

    /// <summary>
    /// Describes a group as tubes{…;child;child}, with the shape data first and the children in the
    /// order they were added. Each Add method stores the new collection and returns it for further
    /// setup.
    /// </summary>
    internal class TubesGroup : ShapeInfo, ITubesGroup
    {
        private List<IDescription> m_tubesInformations = new List<IDescription>();

        #region IDescription Members

        public override string Description
        {
            get 
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("tubes");
                sb.Append("{");
                sb.Append(base.Description);

                foreach (var tubesInformation in m_tubesInformations)
                {
                    sb.Append(";");
                    sb.Append(tubesInformation.Description);
                }
                sb.Append("}");
                return sb.ToString();
            }
        }

        #endregion


        #region ITubesGroup Members

        /// <summary>
        /// The arguments go to the collection unchanged; nothing is validated here.
        /// </summary>
        public ITubeCollection AddArc(int numberOfTubes, double xCenter, double yCenter, double radius, double degFirst, double degDelta)
        {
            ArcTubeCollection tubeCollection = new ArcTubeCollection(numberOfTubes, xCenter, yCenter, radius, degFirst, degDelta);
            m_tubesInformations.Add(tubeCollection);
            return tubeCollection;
        }

        public ITubeCollection AddLine(int numberOfTubes, double xFirst, double yFirst, double xDelta, double yDelta)
        {
            LineTubeCollection tubeCollection = new LineTubeCollection(numberOfTubes, xFirst, yFirst, xDelta, yDelta);
            m_tubesInformations.Add(tubeCollection);
            return tubeCollection;
        }

        public IRectangularTubeCollection AddRectangle(int numX, int numY, double xFirst, double yFirst, double xDelta, double yDelta)
        {
            RectangularTubeCollection tubeCollection = new RectangularTubeCollection(numX, numY, xFirst, yFirst, xDelta, yDelta);
            m_tubesInformations.Add(tubeCollection);
            return tubeCollection;
        }

        /// <summary>
        /// This overload also records a logical position; the overload below omits it.
        /// </summary>
        public ITube AddSingleTube(String tubePosition, String logicalPosition, double x, double y)
        {
            Tube tubeInformation = new Tube(tubePosition, logicalPosition, x, y);
            m_tubesInformations.Add(tubeInformation);
            return tubeInformation;
        }

        /// <summary>
        /// Add a single tube which is not an autosampler carousel tube. It's logical position is
        /// not relevant for the physical layer, so it will not be set.
        /// </summary>
        /// <param name="tubePosition">The tube position in the tray</param>
        /// <param name="x">The position of the tube on the canvas</param>
        /// <param name="y">The position of the tube on the canvas</param>
        public ITube AddSingleTube(String tubePosition, double x, double y)
        {
            Tube tubeInformation = new Tube(tubePosition, x, y);
            m_tubesInformations.Add(tubeInformation);
            return tubeInformation;
        }
        #endregion
    }
    /// <summary>
    /// Keeps the trays of one layout and joins their descriptions into a single string.
    /// </summary>
    internal class RackLayoutDescriptionBuilder : IRackLayoutDescriptionBuilder
    {
        #region IDescription Members

        public ITray AddTray(string trayName, double xPos, double yPos)
        {
            Tray tray = new Tray(trayName, xPos, yPos);
            m_trays.Add(tray);
            return tray;
        }

        public string Description
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                foreach (var tray in m_trays)
                {
                    // Every tray description starts with "tray{", so the buffer is non-empty after
                    // the first tray. This yields one ';' between neighbours: three trays give two
                    // separators.
                    if(!String.IsNullOrEmpty(sb.ToString()))
                        sb.Append(";");
                    sb.Append(tray.Description);
                }

                // With no trays the result is an empty string.
                return sb.ToString();
            }
        }

        /// <summary>
        /// Trays returned earlier by AddTray can still be changed, but they no longer appear in
        /// Description.
        /// </summary>
        public void Reset()
        {
            m_trays.Clear();
        }

        #endregion

        #region private members

        /// <summary>
        /// List order is AddTray call order, which is the output order.
        /// </summary>
        private List<Tray> m_trays = new List<Tray>();

        #endregion

    }
}
