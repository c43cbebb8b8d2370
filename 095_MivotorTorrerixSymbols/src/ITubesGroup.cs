/*
 * Places tubes in a group obtained from ITray.AddTubesGroup, either one at a time or as a line, an
 * arc or a rectangle of positions; the collections returned then name their tubes through
 * AddEnumeration and AddNames.
 */
using System;
namespace Mivotor.Torrerix.Symbols
{
	[System.CLSCompliant( true )]
    public interface ITubesGroup : IShapeInfo
	{
        ITube AddSingleTube(
					string tubePosition, 
					double xPos, double yPos); 

        ITube AddSingleTube(
					string tubePosition, 
					string logicalPosition,
					double xPos, double yPos); 

        ITubeCollection AddLine(
						Int32 numberOfTubes, 
						double xFirst, double yFirst, 
						double xDelta, double yDelta);

        ITubeCollection AddArc(
						Int32 numberOfTubes, 
						double xCenter, double yCenter,
						double radius, 
						double degFirst, double degDelta);

        IRectangularTubeCollection AddRectangle(
						Int32 numX, Int32 numY,
						double xFirst, double yFirst,
						double xDelta, double yDelta);
	}
}
