using System;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
  /// <summary>
  /// Raised when the robot created, changed or removed an activity description.
  /// </summary>
  public class ActivityEventArgs : EventArgs
  {
    public ActivityEventArgs(IActivityDescriptionData modifiedActivity, ActivityChangedType changedType)
    {
      this.ModifiedActivity = modifiedActivity;
      this.ChangedType = changedType;
    }

    public IActivityDescriptionData ModifiedActivity { get; private set; }
    public ActivityChangedType ChangedType { get; private set; }
  }
}
