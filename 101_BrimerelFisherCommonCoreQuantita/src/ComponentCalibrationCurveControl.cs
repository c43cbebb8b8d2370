using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using BrimerelFisher.CommonCore.MassSpecPlot;
using BrimerelFisher.CommonCore.MassSpecPlot.Controls;
using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.Data;

namespace BrimerelFisher.CommonCore.QuantitationGraphics
{
	/// <summary>
	/// Shows a compound's calibration curve, with a corner heading made of the compound name, the
	/// regression equation, R², weighting and an optional RSD.
	/// </summary>
	public class ComponentCalibrationCurveControl : CalibrationCurvePlotControl
	{
		#region "Properties"

	    /// <summary>
	    /// Gets/sets the color of included symbols
	    /// </summary>
	    [Category("Graph-Properties")]
	    [Description("Color used for included symbols")]
	    public System.Drawing.Color IncludedSymbolColor
	    {
	        // The symbol colors are stored on the CalibrationCurve plot; each setter calls
	        // Invalidate so the change is redrawn.
	        get { return CalibrationCurve.IncludedSymbolColor; }
	        set
	        {
	            CalibrationCurve.IncludedSymbolColor = value;
	            Invalidate();
	        }
	    }

	    /// <summary>
	    /// Gets/sets the color of excluded symbols
	    /// </summary>
	    [Description("Color used for excluded symbols")]
	    [Category("Graph-Properties")]
	    public System.Drawing.Color ExcludedSymbolColor
	    {
	        get { return CalibrationCurve.ExcludedSymbolColor; }
	        set
	        {
	            CalibrationCurve.ExcludedSymbolColor = value;
	            Invalidate();
	        }
	    }

        /// <summary>
        /// Gets/sets the color of external included symbols and line
        /// </summary>
	    [Category("Graph-Properties")]
	    [Description("Color used for Readonly included symbols")]
	    public System.Drawing.Color ReadonlyIncludedSymbolColor
	    {
	        get { return CalibrationCurve.ReadOnlyIncludedSymbolColor; }
	        set
            {
	            CalibrationCurve.ReadOnlyIncludedSymbolColor = value;
	            Invalidate();
	        }
	    }

        /// <summary>
        /// Gets/sets the color of external excluded symbols
        /// </summary>
	    [Category("Graph-Properties")]
	    [Description("Color used for Readonly excluded symbols")]
	    public System.Drawing.Color ReadonlyExcludedSymbolColor
	    {
	        get { return CalibrationCurve.ReadOnlyExcludedSymbolColor; }
	        set
	        {
	            CalibrationCurve.ReadOnlyExcludedSymbolColor = value;
	            Invalidate();
	        }
	    }


		System.Drawing.Color _headingEquationColor;
		/// <summary>
		/// Gets/sets the color of the equation portion of the plot title text
		/// </summary>
		[Description("Color used for equation in the plot heading")]
		[Category("Graph-Properties")]
		public System.Drawing.Color HeadingEquationColor
		{
			get { return _headingEquationColor; }
			set
			{
				_headingEquationColor = value;
				Invalidate();
			}
		}

		System.Drawing.Color _headingNameColor;
		/// <summary>
		/// Gets/sets the color of the name portion of the plot title text
		/// </summary>
		[Category("Graph-Properties")]
		[Description("Color used for compound name in the plot heading")]
		public System.Drawing.Color HeadingNameColor
		{
			get { return _headingNameColor; }
			set
			{
				_headingNameColor = value;
				Invalidate();
			}
		}


		#endregion

        string _headingEquation;
        string _headingName;
        string _rsdString;

        public ComponentCalibrationCurveControl()
        {
            // The heading colors are set before InitializeComponent so the fields hold defaults
            // before any designer code runs; each setter also calls Invalidate.
            HeadingNameColor = System.Drawing.Color.Red;
            HeadingEquationColor = System.Drawing.Color.Black;
            InitializeComponent();
        }

        /// <summary>
        /// Creates the calibration curve and sets up the data
        /// </summary>
        /// <param name="calibrationCurveData">Structure containing calibration curve data</param>
        /// <param name="units">Type of compound response unit</param>
        /// <param name="name">Name to be displayed in the upper right plot area (corner or chart space)</param>
        /// <param name="regressionMethod">Indicates whether or not linear regression line is forced to fit
        /// through the x/y origin</param>
        /// <param name="weighting">Weighting used by the regression method</param>
        /// <param name="responseIsArea">if true, show Area or Area Ratio in Axis title</param>
        /// <param name="responseIsRatio">if true, show Area Ratio or Height Ratio in Axis title</param>
        /// <param name="rsdValue">RSD value</param>
        public void CreateCalibrationCurve(CalibrationCurveData calibrationCurveData, string units,
            string name, RegressionMethod regressionMethod, Weighting weighting,
            bool responseIsArea, bool responseIsRatio, double rsdValue)
        {
            // Passes showRsd as true, so the heading gets a third line with the RSD.
            CreateCalibrationCurve(calibrationCurveData, units, name,
                regressionMethod, weighting, responseIsArea, responseIsRatio, true, rsdValue);
        }


        /// <summary>
        /// Creates the calibration curve and sets up the data
        /// </summary>
        /// <param name="calibrationCurveData">Structure containing calibration curve data</param>
        /// <param name="units">Type of compound response unit</param>
        /// <param name="name">Name to be displayed in the upper right plot area (corner or chart space)</param>
        /// <param name="regressionMethod">Indicates whether or not linear regression line is forced to fit
        /// through the x/y origin</param>
        /// <param name="weighting">Weighting used by the regression method</param>
        /// <param name="responseIsArea">if true, show Area or Area Ratio in Axis title</param>
        /// <param name="responseIsRatio">if true, show Area Ratio or Height Ratio in Axis title</param>
        public void CreateCalibrationCurve(CalibrationCurveData calibrationCurveData, string units, 
            string name, RegressionMethod regressionMethod, Weighting weighting,
            bool responseIsArea, bool responseIsRatio)
        {
            // Without an RSD value the heading has only name and equation, and the 0.0 passed as
            // RSD is never displayed.
            CreateCalibrationCurve(calibrationCurveData, units, name,
                regressionMethod, weighting, responseIsArea, responseIsRatio, false, 0.0);
        }

        /// <summary>
        /// Creates the calibration curve and sets up the data
        /// </summary>
        /// <param name="calibrationCurveData">Structure containing calibration curve data</param>
        /// <param name="units">Type of compound response unit</param>
        /// <param name="name">Name to be displayed in the upper right plot area (corner or chart space)</param>
        /// <param name="regressionMethod">Indicates whether or not linear regression line is forced to fit
        /// through the x/y origin</param>
        /// <param name="weighting">Weighting used by the regression method</param>
        /// <param name="responseIsArea">if true, show Area or Area Ratio in Axis title</param>
        /// <param name="responseIsRatio">if true, show Area Ratio or Height Ratio in Axis title</param>
        /// <param name="showRsd">If true, RSD value will be included in the title and rsdValue will be displayed</param>
        /// <param name="rsdValue">RSD value</param>
        internal void CreateCalibrationCurve(CalibrationCurveData calibrationCurveData, string units, 
            string name, RegressionMethod regressionMethod, Weighting weighting,
            bool responseIsArea, bool responseIsRatio, bool showRsd, double rsdValue)
        {
            // A null data set leaves the control unchanged rather than clearing it.
            if (calibrationCurveData == null)
            {
                return;
            }

            List<CalibrationCurvePoint> allData = calibrationCurveData.Points;
            List<CalibrationCurvePoint> includedData = calibrationCurveData.Included;
            List<CalibrationCurvePoint> excludedData = calibrationCurveData.Excluded;
            // external standard data may be null
            List<CalibrationCurvePoint> externalIncludedData = calibrationCurveData.ExternalIncluded;
            List<CalibrationCurvePoint> externalExcludedData = calibrationCurveData.ExternalExcluded;

            // The three main lists are required; if any is null nothing is plotted and the
            // previous curve and heading stay as they were.
            if ((allData == null) || (includedData == null) || (excludedData == null))
            {
                return;
            }

            int pointCount = allData.Count;
            // XYPoint is assigned through array elements, which only works because the elements
            // are values stored in the array; all points, included or excluded, form this series.
            XYPoint[] allCurvePoints = new XYPoint[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                allCurvePoints[i].X = allData[i].Amount;
                allCurvePoints[i].Y = allData[i].Response;
            }

            NamedPoint[] includedPoints = CreateCalibrationPoints(includedData);
            NamedPoint[] excludedPoints = CreateCalibrationPoints(excludedData);
            // External standard lists may be null; CreateCalibrationPoints turns null into an
            // empty array so AddData always receives arrays.
            NamedPoint[] externalIncludedPoints = CreateCalibrationPoints(externalIncludedData);
            NamedPoint[] externalExcludedPoints = CreateCalibrationPoints(externalExcludedData);

            CalibrationCurvePlot calibrationCurve = CalibrationCurve;

            string axisTitleTemplate;
            // Stays empty; it is passed as the extra label for both axes.
            string axisLabel = string.Empty;

            if (responseIsArea)
            {
                if (responseIsRatio)
                {
                    // Area Ratio
                    axisTitleTemplate = Properties.Resources.AreaRatio;
                }
                else
                {
                    // Area
                    axisTitleTemplate = Properties.Resources.Area;
                }
            }
            else	// height
            {
                if (responseIsRatio)
                {
                    // Height Ratio
                    axisTitleTemplate = Properties.Resources.HeightRatio;
                }
                else
                {
                    // Height
                    axisTitleTemplate = Properties.Resources.Height;
                }
            }

            // The same template is used for both the X and Y axis title, and the extra labels are
            // empty.
            calibrationCurve.SetAxesLabels(units, axisTitleTemplate, axisTitleTemplate, axisLabel, axisLabel);
            // The curve data is sized to the full point count before AddData, so these two calls
            // must stay in this order.
            calibrationCurve.InitializeCurveData(allCurvePoints.Length);

            calibrationCurve.AddData(allCurvePoints, includedPoints, excludedPoints,
                externalIncludedPoints, externalExcludedPoints);

            calibrationCurve.SetBorderAttributes(true, UnselectedBorderColor, true);

            // The data range is computed after the data is added, so it covers every point set
            // including the external ones.
            calibrationCurve.InitializeDataRange();

            calibrationCurve.SetOrnamentation(string.Empty, string.Empty, units, axisTitleTemplate);
            calibrationCurve.IsInternalStandard = calibrationCurveData.IsInternalStandard;

            Invalidate();

            _headingName = name;
            // if rsquared is negative, the cal curve is not available

            StringBuilder sb = new StringBuilder(calibrationCurveData.Equation);

            // A negative R² marks the curve as unavailable, so the R² part is left out of the
            // heading and only the equation text remains.
            if (calibrationCurveData.RSquared >= 0)
            {
                sb.Append(Properties.Resources.RSquaredTitle);
                // "F4" gives four decimals, so an R² of 0.998765 shows as 0.9988.
                sb.Append(calibrationCurveData.RSquared.ToString("F4"));
            }

            // Weighting is shown only for the Forced and Unforced regression methods; any other
            // method leaves it out of the heading.
            if ((regressionMethod == RegressionMethod.Forced) || (regressionMethod == RegressionMethod.Unforced))
            {
                sb.Append(Properties.Resources.WeightingTitle);
                string weightingString = BrimerelFisher.CommonCore.Data.EnumFormat.ToString(weighting);
                sb.Append(weightingString);
            }

            _headingEquation = sb.ToString();

            TextBlock textBlock;
            // The line count passed to TextBlock must cover every line index used by the fill
            // method: two lines (0 and 1) for name and equation, three when the RSD is added on
            // line 2.
            if (showRsd)
            {
                //Title + Name + RSD
                textBlock = new TextBlock(60f, 3, Font);
            }
            else
            {
                //Title + Display Name
                textBlock = new TextBlock(60f, 2, Font);
            }
            SetHeading(HeadingManager.HeaderPosition.Corner, textBlock, false, false);
            ResetScaling();

            if (showRsd)
            {
                // "F1" gives one decimal, so an RSD of 3.456 shows as 3.5.
                _rsdString = Properties.Resources.RsdTitle + rsdValue.ToString("F1");
                // The heading is filled only when the TextBlock invokes LateCreate, so the
                // delegate reads _headingEquation, _headingName and _rsdString at that time; those
                // fields must be set before this point, and a later call to CreateCalibrationCurve
                // changes what the heading shows.
                textBlock.LateCreate = FillHeadingWithRsd;
            }
            else
            {
                textBlock.LateCreate = FillHeading;
            }

            
        }

        /// <summary>
        /// The name goes on line 0 and the equation on line 1, whatever order the Add calls are
        /// made in.
        /// </summary>
        void FillHeading(TextBlock heading)
        {
            heading.ClearMessages();
            heading.Add(_headingEquation, -1002.0, 1, HeadingEquationColor, true);
            heading.Add(_headingName, -1002.0, 0, HeadingNameColor, true);
        }
        void FillHeadingWithRsd(TextBlock heading)
        {
            heading.ClearMessages();
            heading.Add(_headingEquation, -1002.0, 1, HeadingEquationColor, true);
            heading.Add(_headingName, -1002.0, 0, HeadingNameColor, true);
            // The RSD line uses the equation color; it has no color setting of its own.
            heading.Add(_rsdString, -1002.0, 2, HeadingEquationColor, true);
        }

        void DesignerHeading(TextBlock heading)
        {
            heading.ClearMessages();
            heading.Add("Regression Equation", -1002.0, 1, HeadingEquationColor, true);
            heading.Add("Compound Name", -1002.0, 0, HeadingNameColor, true);
        }

        /// <summary>
        /// Gives the designer a two-line placeholder heading, set before the base class builds the
        /// rest of the sample plot.
        /// </summary>
        protected override void CreateDesignerData()
        {
            TextBlock textBlock;

            textBlock = new TextBlock(60f, 2, Font);
            textBlock.LateCreate = DesignerHeading;

            SetHeading(HeadingManager.HeaderPosition.Corner, textBlock, false, false);

            // Call base class version to get the rest of the curve plot inititalized
            base.CreateDesignerData();
        }

        /// <summary>
        /// Copies amount to X and response to Y, keeping Key and PeakKey so each plotted point can
        /// be traced back to its source. Returns an empty array for a null list.
        /// </summary>
        static NamedPoint[] CreateCalibrationPoints(List<CalibrationCurvePoint> points)
        {
            if (points == null)
            {
                return new NamedPoint[0];
            }
            int pointCount = points.Count;
            NamedPoint[] namedPoints = new NamedPoint[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                namedPoints[i].X = points[i].Amount;
                namedPoints[i].Y = points[i].Response;
                namedPoints[i].Key = points[i].Key;
                namedPoints[i].PeakKey = points[i].PeakKey;
            }
            return namedPoints;
        }

        /// <summary>
        /// Disposes the designer container before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion


	}
}
