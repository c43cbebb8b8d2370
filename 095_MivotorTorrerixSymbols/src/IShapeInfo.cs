/*
 * Sets the outline of a rack layout element as a rectangle, an ellipse or a polygon; ITray and
 * ITubesGroup both inherit these setters.
 */
namespace Mivotor.Torrerix.Symbols
{
	[System.CLSCompliant( true )]
	public interface IShapeInfo
	{
		void SetRectangularForm(double right, double bottom);
		void SetRectangularForm(double left, double top, double right, double bottom);
		void SetEllipsoidForm(double right, double bottom);
		void SetEllipsoidForm(double left, double top, double right, double bottom);
		void SetPolygonForm( double[] x, double[] y );
	}
}
