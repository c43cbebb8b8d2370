/*
 * Builds text descriptions of shapes and tubes in a brace-and-semicolon notation. ShapeInfo keeps
 * one form string, and each Set...Form call replaces it. Tube builds its description from its
 * constructor data each time Description is read. All numbers use the invariant culture, so
 * decimals always use a point whatever the machine's locale.
 */
namespace Mivotor.Torrerix.DDK.Implementation
{

	/// <summary>
	/// Shape class to store shape related data.
	/// </summary>
	internal class ShapeInfo: Mivotor.Torrerix.Symbols.IShapeInfo
	{
		/// <summary>
		/// Holds the last form that was set and stays null until one of the Set...Form methods
		/// runs.
		/// </summary>
		private string m_formString;

		internal ShapeInfo()
		{
		}

		public virtual string Description
		{
			get
			{
				// Appending a null m_formString adds nothing, so before any Set...Form call the
				// description is an empty string.
				System.Text.StringBuilder description = new System.Text.StringBuilder();
				description.Append(m_formString);				
				return description.ToString();
			}
		}

		public void SetEllipsoidForm(double left, double top, double right, double bottom)
		{
			// Doubled braces are literal braces in string.Format, so (0, 0, 10, 5) gives
			// "form{elli;0;0;10;5}".
			m_formString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "form{{elli;{0};{1};{2};{3}}}", left, top, right, bottom);
		}

		/// <summary>		
		/// Create a full size Oval with origin at (0, 0)
		/// </summary>
		public void SetEllipsoidForm(double right, double bottom)
		{
			m_formString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "form{{elli;{0};{1}}}", right, bottom);
		}

		/// <summary>
		/// Set as a polygon
		/// </summary>
		/// <param name="x">an array of X coordinate</param>
		/// <param name="y">an array of Y coordinate</param>
		public void SetPolygonForm(double[] x, double[] y)
		{
			// Both arrays must be non-null and hold the same number of points; a count mismatch
			// throws before m_formString is touched, so the previous form survives.
			if (x.GetLength(0) != y.GetLength(0))
			{
				throw new System.ArgumentException(Mivotor.Torrerix.DDK.Implementation.Properties.Resources.PolygonEqualPoints);
			}

			System.Text.StringBuilder description = new System.Text.StringBuilder();
			description.Append("form");
			description.Append("{");
			description.Append("poly");
			description.Append(";");
			// The point count comes first, then each x;y pair: x = {0, 10} and y = {0, 5} give
			// "form{poly;2;0;0;10;5}".
			description.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", x.GetLength(0)));
			for(int i = 0; i < x.GetLength(0); i++)
			{
				description.Append(";");
				description.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1}", x[i], y[i]));
			}
			description.Append("}");

			m_formString = description.ToString();
		}

		public void SetRectangularForm(double left, double top, double right, double bottom)
		{
			m_formString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "form{{rect;{0};{1};{2};{3}}}", left, top, right, bottom);
		}

		/// <summary>
		/// Create a full rect with origin at (0, 0)
		/// </summary>
		public void SetRectangularForm(double right, double bottom)
		{
			m_formString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "form{{rect;{0};{1}}}", right, bottom);
		}
	}

	/// <summary>
	/// Tube class to store tube related data
	/// </summary>
	internal class Tube: Mivotor.Torrerix.Symbols.ITube, Mivotor.Torrerix.Symbols.IDescription
	{
		private string m_tubePosition;
		private string m_logicalPosition;
		private double m_xPos;
		private double m_yPos;

		internal Tube(string tubePosition, double xPos, double yPos)
		{
			m_tubePosition = tubePosition;
			m_xPos = xPos;
			m_yPos = yPos;
		}

		internal Tube(string tubePosition, string logicalPosition, double xPos, double yPos)
		{
			m_tubePosition = tubePosition;
			m_logicalPosition = logicalPosition;
			m_xPos = xPos;
			m_yPos = yPos;
		}

		public virtual string Description
		{
			get
			{
				System.Text.StringBuilder description = new System.Text.StringBuilder();
				description.Append("tube");
				description.Append("{");
				description.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\"", m_tubePosition);
				// The logical position is written only when it is non-empty; Tube("A1", 1.5, 2)
				// gives tube{"A1";pos{1.5;2}} with no second quoted field.
				if (!string.IsNullOrEmpty(m_logicalPosition))
				{
					description.Append(";");
					description.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\"", m_logicalPosition);
				}
				description.Append(";");
				description.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "pos{{{0};{1}}}", m_xPos, m_yPos);
				description.Append("}");
				return description.ToString();
			}
		}
	}
}
