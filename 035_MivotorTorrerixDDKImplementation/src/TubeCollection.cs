/*
 * Turns tube-collection settings into text fragments of a rack layout description through the
 * Description property. TubeCollection keeps the enumeration and names text shared by arcs and
 * lines and renders it as ";enum{...}" and ";name{...}"; ArcTubeCollection and LineTubeCollection
 * put their numbers inside "arc{" or "line{", append that base text, then close the brace.
 * RectangularTubeCollection has no base class, prefixes its enumeration with a scheme name, can
 * add a distortion and renders "rect{...}". The Add methods only store preformatted text, and
 * Description throws InvalidOperationException if no enumeration (or, for arcs and lines, no
 * names) has been stored. Numbers are written with the invariant culture, so decimals use a point.
 */
using System.Globalization;
using System.Text;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// Common base class for all kind of "generic" tube collections:
    /// Single tube, Tube (ordered) line and Tube arc.
    /// </summary>
    class TubeCollection : ITubeCollection, IDescription
    {
        /// <summary>
        /// Both fields hold ready-made text; each Add call replaces the whole value, so only the
        /// last enumeration and the last names are kept.
        /// </summary>
        string m_Enumeration  = null;
        string m_Names        = null;

        /// <summary>
        /// Each block starts with its own semicolon so the text can follow a derived class's number
        /// list directly. Example: AddEnumeration("%p%", 1, 1) and AddNames("%p%", 1) give
        /// ;enum{"%p%";1;1};name{"%p%";1}. With neither set the getter throws instead of returning
        /// an empty string.
        /// </summary>
        public    virtual string Description 
        { 
            get
            {
                StringBuilder sb = new StringBuilder();

                if (string.IsNullOrEmpty(m_Enumeration) 
                    &&
                    string.IsNullOrEmpty(m_Names) )
                {
                    throw new System.InvalidOperationException(
                    Properties.Resources.ITubeCollectionNodeMissing);
                }

                if (!string.IsNullOrEmpty(m_Enumeration))
                {
                    sb.Append(";");
                    sb.Append("enum");
                    sb.Append("{");
                    sb.Append(m_Enumeration);
                    sb.Append("}");
                }
                if (!string.IsNullOrEmpty(m_Names))
                {
                    sb.Append(";");
                    sb.Append("name");
                    sb.Append("{");
                    sb.Append(m_Names);
                    sb.Append("}");
                }

                return sb.ToString();
            }
        
        }

        /// <summary>
        /// Joins the names with colons inside one pair of double quotes, then adds the start index:
        /// {"A", "B"} with 1 gives "A:B";1. An empty array still gives "";1, which counts as set,
        /// while a null array throws NullReferenceException at GetLength.
        /// </summary>
        public void AddEnumeration(string[] tubeNames, int globalStartIndex)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\"");
            for (int i = 0; i < tubeNames.GetLength(0); i++)
            {
                sb.Append(tubeNames[i]);
                if (i < tubeNames.GetLength(0) - 1)
                {
                    sb.Append(":");
                }
            }
            sb.Append("\"");
            sb.Append(";");
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0}",
                globalStartIndex);

            m_Enumeration = sb.ToString();
        }
        /// <summary>
        /// The pattern is copied between the quotes as given: "%p%", 1, 1 gives "%p%";1;1.
        /// </summary>
        public void AddEnumeration(string pattern, int firstTube, int globalStartIndex)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\"");
            sb.Append(pattern);
            sb.Append("\"");
            sb.Append(";");
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0};{1}",
                firstTube,
                globalStartIndex);

            m_Enumeration = sb.ToString();

        }
        /// <summary>
        /// Numbers only, without quotes: 36 and 1 give 36;1.
        /// </summary>
        public void AddEnumeration(int firstTube, int globalStartIndex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0};{1}",
                firstTube,
                globalStartIndex);

            m_Enumeration = sb.ToString();

        }
        /// <summary>
        /// Same joining as the array AddEnumeration but without a start index: {"A", "B"} gives
        /// "A:B".
        /// </summary>
        public void AddNames(string[] tubeNames)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\"");
            for (int i = 0; i < tubeNames.GetLength(0); i++)
            {
                sb.Append(tubeNames[i]);
                if (i < tubeNames.GetLength(0) - 1)
                {
                    sb.Append(":");
                }
            }
            sb.Append("\"");

            m_Names = sb.ToString();
        }
        /// <summary>
        /// "%p%" with 39 gives "%p%";39.
        /// </summary>
        public void AddNames(string pattern, int firstTube)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\"");
            sb.Append(pattern);
            sb.Append("\"");
            sb.Append(";");
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0}",
                firstTube);

            m_Names = sb.ToString();

        }
        /// <summary>
        /// Only the number is stored, so 1 gives 1.
        /// </summary>
        public void AddNames(int firstTube)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0}",
                firstTube);

            m_Names = sb.ToString();

        }
    }

    /// <summary>
    /// Stores the six arc values without checking them; they are read only when Description is
    /// built.
    /// </summary>
    class ArcTubeCollection : TubeCollection
    {
        int m_numberOfTubes;
        double m_xCenter;
        double m_yCenter;
        double m_radius;
        double m_degFirst;
        double m_degDelta;

        internal ArcTubeCollection(
            int    numberOfTubes, 
            double xCenter, 
            double yCenter, 
            double radius, 
            double degFirst, 
            double degDelta)
        {
            m_numberOfTubes = numberOfTubes;
            m_xCenter       = xCenter;
            m_yCenter       = yCenter;
            m_radius        = radius;
            m_degFirst      = degFirst;
            m_degDelta      = degDelta;
        }

        /// <summary>
        /// Example: new ArcTubeCollection(40, 17.75, 17.75, 17, 270, 9) with AddEnumeration("%p%",
        /// 1, 1) and AddNames("%p%", 1) renders
        /// arc{40;17.75;17.75;17;270;9;enum{"%p%";1;1};name{"%p%";1}}. No semicolon is added after
        /// the sixth number because the base text brings its own, and the base getter throws when
        /// neither block was set.
        /// </summary>
        public    override string Description 
        { 
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("arc");
                sb.Append("{");

                sb.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "{0};{1};{2};{3};{4};{5}",
                    m_numberOfTubes,
                    m_xCenter, m_yCenter,
                    m_radius,
                    m_degFirst,
                    m_degDelta);

                sb.Append(base.Description);

                sb.Append("}");

                return sb.ToString();
            }
        
        }

    }

    class LineTubeCollection : TubeCollection
    {
        int m_numberOfTubes;
        double m_xFirst;
        double m_yFirst;
        double m_xDelta;
        double m_yDelta;

        internal LineTubeCollection(
            int    numberOfTubes, 
            double xFirst, 
            double yFirst, 
            double xDelta, 
            double yDelta)
        {
            m_numberOfTubes = numberOfTubes;
            m_xFirst        = xFirst;
            m_yFirst        = yFirst;
            m_xDelta        = xDelta;
            m_yDelta        = yDelta;
        }

        /// <summary>
        /// Example: new LineTubeCollection(4, 9.5, 5, 0.5, 1.5) with AddEnumeration(36, 1) and
        /// AddNames(1) renders line{4;9.5;5;0.5;1.5;enum{36;1};name{1}}.
        /// </summary>
        public    override string Description 
        { 
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("line");
                sb.Append("{");

                sb.AppendFormat(
                    CultureInfo.InvariantCulture,
                "{0};{1};{2};{3};{4}",
                m_numberOfTubes,
                m_xFirst,
                m_yFirst,
                m_xDelta,
                m_yDelta);

                sb.Append(base.Description);

                sb.Append("}");

                return sb.ToString();
            }
        
        }

    }

    /// <summary>
    /// Unlike the other collections this one has no names block, and its enumeration text starts
    /// with the scheme name unless the scheme is None.
    /// </summary>
    class RectangularTubeCollection : IRectangularTubeCollection, IDescription
    {
        int m_numX;
        int m_numY;
        double m_xFirst;
        double m_yFirst;
        double m_xDelta;
        double m_yDelta;
        string m_Enumeration = null;
        /// <summary>
        /// Distortion.None means Description writes no distortion prefix.
        /// </summary>
        Distortion m_distortion = Distortion.None;

        internal RectangularTubeCollection(
            int numX, int numY, 
            double xFirst, double yFirst, 
            double xDelta, double yDelta)
        {
            m_numX   = numX;
            m_numY   = numY;
            m_xFirst = xFirst;
            m_yFirst = yFirst;
            m_xDelta = xDelta;
            m_yDelta = yDelta;
        }

        /// <summary>
        /// Here the semicolon after the six numbers is written directly and the enum block follows
        /// without one of its own. Example: (1, 2, 3, 4, 5, 6) with
        /// AddEnumeration(EnumerationScheme.byColumnsSnake, 1, 1) renders
        /// rect{1;2;3;4;5;6;enum{byColumnsSnake;1;1}}; after SetDistortion(Distortion.Octagonal) it
        /// starts rect{Octagonal;1;2;...
        /// </summary>
        public    virtual string Description 
        { 
            get
            {
                // Precondition: an AddEnumeration overload must have run before Description is
                // read.
                if (string.IsNullOrEmpty(m_Enumeration))
                {
                    throw new System.InvalidOperationException(
                        Properties.Resources.IRectTubeCollectionNodeMissing);
                }

                StringBuilder sb = new StringBuilder();
                sb.Append("rect");
                sb.Append("{");

                if (m_distortion != Distortion.None)
                {
                    sb.Append(m_distortion.ToString());
                    sb.Append(";");
                }

                sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0};{1};{2};{3};{4};{5}",
                m_numX,
                m_numY,
                m_xFirst,
                m_yFirst,
                m_xDelta,
                m_yDelta);
                sb.Append(";");

                if (!string.IsNullOrEmpty(m_Enumeration))
                {
                    sb.Append("enum");
                    sb.Append("{");
                    sb.Append(m_Enumeration);
                    sb.Append("}");
                }

                sb.Append("}");

                return sb.ToString();
            }
        
        }

        public void AddEnumeration(EnumerationScheme enumerationScheme,
            string[] tubeNames, int globalStartIndex)
        {
            StringBuilder sb = new StringBuilder();
            // A scheme other than None is written by its enum name with a semicolon: byColumns
            // with {"A", "B", "C", "D"} and 1 gives byColumns;"A:B:C:D";1.
            if (enumerationScheme != EnumerationScheme.None)
            {
                sb.Append(enumerationScheme.ToString());
                sb.Append(";");
            }
            sb.Append("\"");
            for (int i = 0; i < tubeNames.GetLength(0); i++)
            {
                sb.Append(tubeNames[i]);
                if (i < tubeNames.GetLength(0) - 1)
                {
                    sb.Append(":");
                }
            }
            sb.Append("\"");
            sb.Append(";");
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0}",
                globalStartIndex);

            m_Enumeration = sb.ToString();
        }
        public void AddEnumeration(EnumerationScheme enumerationScheme,
            string pattern, int firstTube, int globalStartIndex)
        {
            // Example: byRowsSnake with pattern "%p%", 1 and 1 gives byRowsSnake;"%p%";1;1.
            StringBuilder sb = new StringBuilder();
            if (enumerationScheme != EnumerationScheme.None)
            {
                sb.Append(enumerationScheme.ToString());
                sb.Append(";");
            }
            sb.Append("\"");
            sb.Append(pattern);
            sb.Append("\"");
            sb.Append(";");
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0};{1}",
                firstTube,
                globalStartIndex);

            m_Enumeration = sb.ToString();

        }
        public void AddEnumeration(EnumerationScheme enumerationScheme,
            int firstTube, int globalStartIndex)
        {
            // Example: byColumns with 151 and 151 gives byColumns;151;151.
            StringBuilder sb = new StringBuilder();
            if (enumerationScheme != EnumerationScheme.None)
            {
                sb.Append(enumerationScheme.ToString());
                sb.Append(";");
            }
            sb.AppendFormat(
                CultureInfo.InvariantCulture,
                "{0};{1}",
                firstTube,
                globalStartIndex);

            m_Enumeration = sb.ToString();

        }
        /// <summary>
        /// Only stored; the value takes effect when Description is read, and setting
        /// Distortion.None removes the prefix again.
        /// </summary>
        public void SetDistortion(Distortion distortion)
        {
            m_distortion = distortion;
        }

    }
}
