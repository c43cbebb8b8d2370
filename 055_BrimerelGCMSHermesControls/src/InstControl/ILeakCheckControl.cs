using System.Windows.Forms;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    /// <summary>
    /// Leak checks are addressed per inlet, so every call takes the inlet location and a front and
    /// back inlet can be driven separately.
    /// </summary>
    public interface ILeakCheckControl
    {
        /// <summary>
        /// Starts the leak_check procedure.
        /// </summary>
        /// <param name="location">Specifies the inlet location.</param>
        /// <returns>Returns true on success, false otherwise.</returns>
        bool StartLeakCheck(InletLocation location);

        /// <summary>
        /// Stops the leak_check procedure.
        /// </summary>
        /// <param name="location">Specifies the inlet location.</param>
        /// <returns>Returns true on success, false otherwise.</returns>
        bool StopLeakCheck(InletLocation location);

        /// <summary>
        /// Gets the leak_check procedure parameters.
        /// </summary>
        /// <param name="location">Specifies the inlet location.</param>
        /// <returns>The leak_check procedure parameters.</returns>
        LeakCheckParams GetLeakCheckParams(InletLocation location);

        /// <summary>
        /// Sends the leak_check procedure parameters.
        /// </summary>
        /// <param name="location">Specifies the inlet location.</param>
        /// <param name="info">The parameters.</param>
        /// <returns>Returns true on success, false otherwise.</returns>
        bool SendLeakCheckParams(InletLocation location, LeakCheckParams info);

        /// <summary>
        /// It retrieves the leak_check procedure status.
        /// </summary>
        /// <param name="location">Specifies the inlet location.</param>
        /// <returns>The leak_check procedure status.</returns>
        LeakCheckRunStatus GetLeakCheckRunStatus(InletLocation location);
    }
}
