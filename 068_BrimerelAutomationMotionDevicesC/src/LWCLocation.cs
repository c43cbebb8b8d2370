namespace Brimerel.Automation.Motion.Devices.ChargerCommon
{
    using System;
    using System.ComponentModel;
    using Brimerel.Automation.Motion.Devices.LightweightControllerClient;

    /// <summary>
    /// This class provides access to the LWC controller's location data in the form most
    /// convenient for applications.
    /// </summary>
    public class LWCLocation
    {
        #region Constants

        /// <summary>
        /// The maximum number of axes supported by this version of the LightweightController
        /// protocol.
        /// </summary>
        public const int MaximumNumberOfAxes = 4;
        #endregion

        #region Fields
        /// <summary>
        /// Always four slots, matching the protocol's four-axis location format whatever the
        /// device's axis count.
        /// </summary>
        private float[] axis = new float[MaximumNumberOfAxes];
        private string name;
        private LightweightController.LocationFlags flags;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the LWCLocation class.
        /// </summary>
        public LWCLocation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the LWCLocation class
        /// </summary>
        /// <param name="old">An instance of a LWCLocation object to copy from</param>
        public LWCLocation(LWCLocation old)
        {
            if (old == null)
            {
                throw new ArgumentNullException("old");
            }

            this.name = old.name;
            this.flags = old.flags;
            // Copies the values, so the new instance does not share its axis array with the
            // source.
            Array.Copy(old.axis, this.axis, old.axis.Length);
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the location, as known to the LWCLocationDB.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the the bitmap flags indicating various attributes of the location.
        /// For the values of individual bits, see the LightweightController.LocationFlags
        /// enumeration.
        /// </summary>
        public LightweightController.LocationFlags Flags { get { return this.flags; } set { this.flags = value; } }

        /// <summary>
        /// Gets or sets the value of an axis position in this location.
        /// </summary>
        /// <param name="n">The index of the axis in question.</param>
        /// <returns>
        /// The position to which the specified axis will be moved when the location is used
        /// in a move command, measured in metres (for linear axes) or revolutions (for
        /// rotary axes). Meaningless if the HasAxis attribute for this axis is false.
        /// </returns>
        public float this[int n]
        {
            // No range check: n outside 0 to 3 throws IndexOutOfRangeException.
            get { return this.axis[n]; }
            set { this.axis[n] = value; }
        }

        /// <summary>
        /// Gets or sets the horizontal position of this location.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0.0)]
        public float Axis0 { get { return this[0]; } set { this[0] = value; } }

        /// <summary>
        /// Gets or sets the vertical position of this location.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0.0)]
        public float Axis1 { get { return this[1]; } set { this[1] = value; } }

        /// <summary>
        /// Gets or sets the forward/backward position of this location.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0.0)]
        public float Axis2 { get { return this[2]; } set { this[2] = value; } }

        /// <summary>
        /// Gets or sets the gripper position of this location.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0.0)]
        public float Axis3 { get { return this[3]; } set { this[3] = value; } }
        #endregion
    }
}
