using System;

namespace CmHelpers.ConstraintController
{
  /// <summary>
  /// Transfers the failure message of the controller
  /// </summary>
  public class ConstraintFailedEventArgs : EventArgs
  {
    /// <summary>
    /// Creates a new ConstraintFailedEventArgs
    /// </summary>
    /// <param name="constraintFailedMessage">The failure message of the controller</param>
    public ConstraintFailedEventArgs(string constraintFailedMessage)
    {
      // Stored as given; null is accepted.
      ConstraintFailedMessage = constraintFailedMessage;
    }

    /// <summary>
    /// The failure message of the controller
    /// </summary>
    public string ConstraintFailedMessage { get; private set; }
  }
}
