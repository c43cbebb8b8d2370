using System;
using System.Windows.Forms;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    /// <summary>
    /// Provides interface for maintenance helper methods.
    /// </summary>
    public interface IMaintenanceControl
    {
        /// <summary>
        /// Returns the instrument status.
        /// </summary>
        /// <returns>The HermesStatus.</returns>
        HermesStatus GetStatus();
        /// <summary>
        /// Starts the column cooldown.
        /// </summary>
        /// <param name="maintenance">The maintenance info object.</param>
        /// <returns>Returns true on success, false otherwise.</returns>
        bool StartCooldown(MaintenanceCool maintenance);
        /// <summary>
        /// Stops the column cooldown.
        /// </summary>
        /// <returns>Returns true on success, false otherwise.</returns>
        bool StopCooldown();
        /// <summary>
        /// Gets the maintenance cooldown parameters.
        /// </summary>
        /// <returns>The maintenance parameters.</returns>
        MaintenanceCool GetMaintenanceCoolInfo();
        /// <summary>
        /// Gets the maintenance record.
        /// </summary>
        /// <returns>The maintenance record.</returns>
        MaintenanceEntry[] GetMaintenanceRecord();
        /// <summary>
        /// Sets a maintenance done time to the specified maintenance item.
        /// </summary>
        /// <param name="item">The maintenance item.</param>
        /// <returns>True on success, false otherwise.</returns>
        bool SetMaintenanceItem(MaintenanceItem item);
        /// <summary>
        /// Appends a user defined maintenance item to the instrument record.
        /// </summary>
        /// <param name="text">Text of the maintenance item to append.</param>
        /// <returns>True on success, false otherwise.</returns>
        bool AppendCustomMaintenanceItem(string text);
        /// <summary>
        /// Deletes a maintenance date from the instrument record.
        /// </summary>
        /// <param name="item">The maintenance item to delete.</param>
        /// <returns>True on success, false otherwise.</returns>
        bool DeleteMaintenanceItem(MaintenanceItem item);
        /// <summary>
        /// Deletes a user defined maintenance item from the instrument record.
        /// </summary>
        /// <param name="index">Index of the maintenance item to be deleted.</param>
        /// <returns>True on success, false otherwise.</returns>
        bool DeleteCustomMaintenanceItem(int index);
        /// <summary>
        /// Clears all maintenance records.
        /// </summary>
        /// <returns>True on success, false otherwise.</returns>
        bool ClearMaintenanceRecord();
    }
}
