/*
 * Builds six rack layouts one after another on a single RackLayoutDescriptionBuilder, calling
 * Reset after each, so that calls across the tray, tubes-group and tube-collection API run with
 * concrete numbers. The first tray is unnamed and gets an ellipsoid form and suppressed
 * visualisation. The middle layouts add trays named "CircleTray", "MultiGroupsTray",
 * "SeveralCircles" and "TwoSubTrays", with arcs, lines, rectangles and single tubes inside tubes
 * groups. The last layout sets tray-level rotation, border, fill colour and a position prefix. The
 * method returns nothing; its work is the calls themselves.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class RackLayoutDescriptionBuilderSelfTest
    {
        /// <summary>
        /// One builder instance serves all layouts; every AddTray after the first follows a Reset
        /// call, and one more Reset follows the last layout.
        /// </summary>
        internal static void SelfTest() 
        {
            RackLayoutDescriptionBuilder rackLayoutDescriptionBuilder1 = 
                new RackLayoutDescriptionBuilder();
            // The first tray passes string.Empty as its name, while every later tray gets a
            // non-empty name and the position 0, 0.
            ITray tray1 = rackLayoutDescriptionBuilder1.AddTray(
                string.Empty, 100, 200);
            tray1.    // add the shape of the required addressable area
                SetEllipsoidForm(10, 20, 30, 40);
            tray1.    // add the symbol in the tray to visualise that the
                SupressVisualisation(); // tray is not the current rack

            // create the next rack layout
            rackLayoutDescriptionBuilder1.Reset();

            // create layout "CircleTray"
            ITray ln1circleTray = rackLayoutDescriptionBuilder1.AddTray(
                "CircleTray", 0, 0);

            // This two-argument SetEllipsoidForm overload differs from the four-argument call on
            // the first tray.
            ln1circleTray.SetEllipsoidForm(37, 39);

            ITubesGroup ln1_1subTray = ln1circleTray.AddTubesGroup();
            ln1_1subTray.SetEllipsoidForm(2.5, 2.5);

            // The arc is built on the tubes group, not on the tray, and its enumeration and names
            // both use the pattern "%p%" starting at 1.
            ITubeCollection ln1_2arc = ln1_1subTray.AddArc(
                40, 17.75, 17.75, 17, 270, 9);

            ln1_2arc.
                AddEnumeration("%p%", 1, 1);
            ln1_2arc.
                AddNames("%p%", 1);

            // create the next rack layout
            rackLayoutDescriptionBuilder1.Reset();

            ITray ln2multiGroupsTray = rackLayoutDescriptionBuilder1.AddTray(
                "MultiGroupsTray", 0, 0);

            // The two arrays pair up by index into the corner points (0,0), (1,0), (1,1) and (0,1)
            // handed to SetPolygonForm.
            double[] arrx = { 0, 1, 1, 0 };
            double[] arry = { 0, 0, 1, 1 };
            ln2multiGroupsTray.SetPolygonForm(arrx, arry);

            //  sub tray 'Left'
            ITubesGroup ln2_1subTrayLeft = ln2multiGroupsTray.AddTubesGroup();
            ln2_1subTrayLeft.SetRectangularForm((double)2, (double)2,
                (double)13.5, (double)19);

            // Each rectangle gets its own enumeration scheme: the first is numbered by columns in
            // snake order, the second by rows in snake order, both starting at 1.
            IRectangularTubeCollection ln2_rect1 = ln2_1subTrayLeft.AddRectangle(1, 2, 3, 4, 5, 6);
            ln2_rect1.AddEnumeration(EnumerationScheme.byColumnsSnake, 1, 1);

            IRectangularTubeCollection ln2_rect2 = ln2_1subTrayLeft.AddRectangle(7, 8, 9, 10, 11, 12);
            ln2_rect2.AddEnumeration(EnumerationScheme.byRowsSnake, 1, 1);

            // Both AddSingleTube overloads are used, one taking a single name and one taking two
            // strings before the coordinates.
            ln2_1subTrayLeft.AddSingleTube("Waste", 8.3, 15.8);
            ln2_1subTrayLeft.AddSingleTube("Waste", "Waste3", 8.4, 15.9);

            // sub tray 'Right'
            ITubesGroup ln2_2subTrayRight = ln2multiGroupsTray.AddTubesGroup();

            ln2_2subTrayRight.SetRectangularForm((double)11.5, (double)17);

            IRectangularTubeCollection ln2_rect3 = ln2_2subTrayRight.
                AddRectangle(1, 2, 3.3, 4.4, 5.5, 6.6);
            // The four names A to D are passed as a string array to the array overload of
            // AddEnumeration with the byColumns scheme.
            string[] arrstr1 = { "A", "B", "C", "D" };
            ln2_rect3.
                AddEnumeration(EnumerationScheme.byColumns, arrstr1, 1);
            
            IRectangularTubeCollection ln2_rect4 = 
                ln2_2subTrayRight.AddRectangle(7, 8, 9.9, 10.1, 11.11, 12.12);
            ln2_rect4.
                AddEnumeration(EnumerationScheme.byRows, "%p%(%cy%%cx%)", 'w', 'w');

            ln2_rect4.
                SetDistortion(Distortion.Octagonal);

            ITubeCollection ln2_line1 = ln2_2subTrayRight.
                AddLine(4, 9.5, 5, 0.5, 1.5);
            ln2_line1.
                AddEnumeration(36, 1);
            ln2_line1.
                AddNames(1);

            // This arc uses a negative last argument, -10, where the other arcs use positive
            // values.
            ITubeCollection ln2_line2 = ln2_2subTrayRight.
                AddArc(34, 9, 9, 8.5, 74.5, -10);
            ln2_line2.
                AddEnumeration(
                new string[] { "A", "B" }, 1);
            ln2_line2.
                AddNames(new string[] { "A", "B" });


            // create the next rack layout
            rackLayoutDescriptionBuilder1.Reset();

            // create layout "SeveralCircles"
            ITray ln3SeveralCirclesTray = rackLayoutDescriptionBuilder1.AddTray(
                "SeveralCircles", 0, 0);
            
            ln3SeveralCirclesTray.SetEllipsoidForm(38, 38);

            ITubesGroup ln3_1subTray = ln3SeveralCirclesTray.AddTubesGroup();
            ln3_1subTray.SetEllipsoidForm(2.5, 2.5);

            // 360/40 is integer division in C# and gives 9; it divides evenly, so nothing is
            // truncated.
            ITubeCollection ln3_2arc = ln3_1subTray.AddArc(
                38, 17.75, 17.75, 17, 270, 360/40);

            ln3_2arc.
                AddEnumeration("%p%", 1, 1);
            ln3_2arc.
                AddNames("%p%", 1);

            // 2nd subarray

            ITubesGroup ln3_3subTray2 = ln3SeveralCirclesTray.AddTubesGroup();
            ln3_3subTray2.SetEllipsoidForm(2.5, 2.5);

            // The last argument of this 28-tube arc is the literal 12.857, while the other arcs in
            // this layout compute theirs from 360.
            ITubeCollection ln3_4arc2 = ln3_3subTray2.AddArc(
                28, 17.75, 17.75, 14, 270, 12.857);

            // The start numbers of the five arcs follow from the tube counts before them: 1 + 38 =
            // 39, 39 + 28 = 67, 67 + 20 = 87 and 87 + 16 = 103.
            ln3_4arc2.
                AddEnumeration("%p%", 39, 39);
            ln3_4arc2.
                AddNames("%p%", 39);

            // 3rd subarray

            ITubesGroup ln3_3subTray3 = ln3SeveralCirclesTray.AddTubesGroup();
            ln3_3subTray3.SetEllipsoidForm(2.5, 2.5);

            // 360/20 is integer division and gives 18 exactly.
            ITubeCollection ln3_4arc3 = ln3_3subTray3.AddArc(
                20, 17.75, 17.75, 11, 270, 360/20);

            ln3_4arc3.
                AddEnumeration("%p%", 67, 67);
            ln3_4arc3.
                AddNames("%p%", 67);

            // 4th subarray

            ITubesGroup ln3_3subTray4 = ln3SeveralCirclesTray.AddTubesGroup();
            ln3_3subTray4.SetEllipsoidForm(2.5, 2.5);

            // 360.0/16 is floating-point division and gives 22.5; written as 360/16 it would be
            // integer division and give 22.
            ITubeCollection ln3_4arc4 = ln3_3subTray4.AddArc(
                16, 17.75, 17.75, 8, 270, 360.0/16);

            ln3_4arc4.
                AddEnumeration("%p%", 87, 87);
            ln3_4arc4.
                AddNames("%p%", 87);


            // 5th subarray

            ITubesGroup ln3_3subTray5 = ln3SeveralCirclesTray.AddTubesGroup();
            ln3_3subTray5.SetEllipsoidForm(2.5, 2.5);

            // 360 / 8 is integer division and gives 45 exactly.
            ITubeCollection ln3_4arc5 = ln3_3subTray5.AddArc(
                8, 17.75, 17.75, 5, 270, 360 / 8);

            ln3_4arc5.
                AddEnumeration("%p%", 103, 103);
            ln3_4arc5.
                AddNames("%p%", 103);


            // create the next rack layout
            rackLayoutDescriptionBuilder1.Reset();

            ITray ln4TwoSubTraysTray = rackLayoutDescriptionBuilder1.AddTray(
                "TwoSubTrays", 0, 0);

            // Here the tray uses the four-argument SetRectangularForm, while the right sub tray of
            // the previous layout used the two-argument overload.
            ln4TwoSubTraysTray.SetRectangularForm(0, 0, 332.3, 250.5);

            ITubesGroup ln4subTrayRotated = ln4TwoSubTraysTray.AddTubesGroup();
            ln4subTrayRotated.SetEllipsoidForm(16.2, 16.2);

            IRectangularTubeCollection ln4_rect1 = ln4subTrayRotated.
                AddRectangle(8, 12, 177.1, 17, 18, 18);
            ln4_rect1.
                AddEnumeration(EnumerationScheme.byColumns, 1, 1);

            ITubesGroup lrn4_subTrayRotated2 = ln4TwoSubTraysTray.AddTubesGroup();
            lrn4_subTrayRotated2.SetEllipsoidForm(14.3, 14.3);

            // The enumeration of this second rectangle starts at 151 instead of 1.
            IRectangularTubeCollection lrn4_rect1a = lrn4_subTrayRotated2.
                AddRectangle(10, 15, 4, 6, 15.8, 15.9);
            lrn4_rect1a.
                AddEnumeration(EnumerationScheme.byColumns, 151, 151);


            rackLayoutDescriptionBuilder1.Reset();
            // This layout adds no tubes; it calls Rotate twice, once with only an angle and once
            // with an angle and two more numbers, then sets border style, fill colour and a
            // position prefix.
            ITray layout72 = rackLayoutDescriptionBuilder1.AddTray("CM 7.2", 0, 0);
            layout72.Rotate(180);
            layout72.Rotate(-180, 1.2, 3.4);
            layout72.SetBorderStyle(1.2, 3.4, 5.6, 7.8);
            layout72.SetFillColor(1.2, 3.4, 5.6);
            layout72.AddPositionPrefix("P");

            rackLayoutDescriptionBuilder1.Reset();
        }
    }
}
