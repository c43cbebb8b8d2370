using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    /// <summary>
    /// Common interface for controlling column identification and evaluation
    /// </summary>
    public interface IColumnEvalControl
    {
        /// <summary>
        /// Determines if the instrument has a front inlet
        /// </summary>
        bool HasFrontInlet { get; }

        /// <summary>
        /// Determines if the instrument has a back inlet
        /// </summary>
        bool HasBackInlet { get; }

        /// <summary>
        /// Determines if the instrument has an aux carrier 1 module
        /// </summary>
        bool HasAuxCarrierModule1 { get; }

        /// <summary>
        /// Determines if the instrument has an aux carrier 2 module
        /// </summary>
        bool HasAuxCarrierModule2 { get; }

        /// <summary>
        /// Request the current column evaluation parameters from the GC.
        /// </summary>
        /// <param name="location">Inlet to work with</param>
        /// <returns>The column eval parameters (null if error occured)</returns>
        ColumnInfo GetColumnInfo(InletLocation location);

        /// <summary>
        /// Sends the current parameter settings to the GC for the specified inlet.
        /// </summary>
        /// <param name="location">Inlet to work with</param>
        /// <returns>Success or failure</returns>
        bool SendColumnInfo(InletLocation location, ColumnInfo info);

        /// <summary>
        /// Starts a column evaluation at the specified inlet.
        /// </summary>
        /// <param name="location">Inlet to work with</param>
        /// <returns>False if there was an error.</returns>
        bool StartColumnEval(InletLocation location);

        /// <summary>
        /// Stops a column evaluation at the specified inlet.
        /// </summary>
        /// <param name="location">Inlet to work with</param>
        bool StopColumnEval(InletLocation location);

        /// <summary>
        /// Sends a measured flow value to the GC for the specified inlet.
        /// </summary>
        /// <param name="location">Inlet to work with</param>
        /// <param name="flow">Measured flow to enter into the column evaluation equations</param>
        bool SendMeasuredFlow(InletLocation location, VolumeFlow flow);

        /// <summary>
        /// Gets the status of a running column evaluation for the specified inlet.
        /// </summary>
        /// <param name="location">Inlet to work with</param>
        /// <returns>The column eval results (null if error occured)</returns>
        /// <remarks>You should call this method about twice a second as long
        /// as the status indicates a column eval is running</remarks>
        ColumnEvalStatus GetColumnEvalStatus(InletLocation location);
    }
}
