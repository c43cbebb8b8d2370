using System;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.UserInterface.CommonControls.ObjectPicker;
using log4net;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  /// <summary>
  /// Maps between the SDK enum types and the internal ones by member name, and wraps internal calls
  /// so that only SDK exception types reach callers.
  /// </summary>
  internal static class UserInterfaceExtensions
  {
    private static readonly ILog s_Logger = LogManager.GetLogger(typeof(UserInterfaceExtensions));

    /// <exception cref="Interfaces.Data.DataException">User/Password cannot be authenticated to database.</exception>
    /// <exception cref="Interfaces.UserManagement.MissingPrivilegeException">Required privilege is missing.</exception>
    /// <exception cref="Interfaces.UserManagement.NotInAnyAccessGroupException">User is not in any access group.</exception>
    /// <exception cref="Interfaces.UserManagement.NotLoggedOnException">Valid logon user account required.</exception>
    /// <summary>
    ///   Wrapper that accepts a delegate, surrounded with try/catch blocks to transform any exception into a proper SDK one
    /// </summary>
    /// <param name="invoker"></param>
    internal static void PerformAction(Action invoker)
    {
      // Only these four internal exception types are translated. Each is logged and then rethrown
      // as its SDK counterpart, with the original as the inner exception. Any other exception
      // passes through unchanged.
      try
      {
        invoker();
      }
      catch (DataException e)
      {
        s_Logger.Error(e.Message, e);

        throw new Interfaces.Data.DataException(e.Message, e);
      }
      catch (MissingPrivilegeException e)
      {
        s_Logger.Error(e.Message, e);

        throw new Interfaces.UserManagement.MissingPrivilegeException(e.Message, e);
      }
      catch (NotInAnyAccessGroupException e)
      {
        s_Logger.Error(e.Message, e);

        throw new Interfaces.UserManagement.NotInAnyAccessGroupException(e.Message, e);
      }
      catch (NotLoggedOnException e)
      {
        s_Logger.Error(e.Message, e);

        throw new Interfaces.UserManagement.NotLoggedOnException(e.Message, e);
      }
    }

    /// <summary>
    /// Converts from the sdk pick mode to the internal pick mode.
    /// </summary>
    public static PickMode GetInternalMode(this Interfaces.UserInterface.ObjectPickerMode objectPickerMode)
    {
      // Cases match by member name, not numeric value, so the two enums may be numbered
      // differently. A member added to either enum needs a case here and in GetSdkMode, or it
      // falls to default and throws.
      switch (objectPickerMode)
      {
        case Interfaces.UserInterface.ObjectPickerMode.SimpleSelection:
          return PickMode.SimpleSelection;
        case Interfaces.UserInterface.ObjectPickerMode.BrowseMode:
          return PickMode.BrowseMode;
        case Interfaces.UserInterface.ObjectPickerMode.RestrictedBrowseMode:
          return PickMode.RestrictedBrowseMode;
        case Interfaces.UserInterface.ObjectPickerMode.Exploratory:
          return PickMode.Exploratory;
        default:
          throw new ArgumentOutOfRangeException("objectPickerMode");
      }
    }

    /// <summary>
    /// Converts from the internal pick mode to the sdk pick mode.
    /// </summary>
    public static Interfaces.UserInterface.ObjectPickerMode GetSdkMode(this PickMode internalPickerMode)
    {
      // This is the inverse of GetInternalMode, so both methods must list the same members.
      switch (internalPickerMode)
      {
        case PickMode.SimpleSelection:
          return Interfaces.UserInterface.ObjectPickerMode.SimpleSelection;
        case PickMode.BrowseMode:
          return Interfaces.UserInterface.ObjectPickerMode.BrowseMode;
        case PickMode.RestrictedBrowseMode:
          return Interfaces.UserInterface.ObjectPickerMode.RestrictedBrowseMode;
        case PickMode.Exploratory:
          return Interfaces.UserInterface.ObjectPickerMode.Exploratory;
        default:
          throw new ArgumentOutOfRangeException("internalPickerMode");
      }
    }

    /// <summary>
    /// Converts from the sdk pickers's view to the internal pickers's view.
    /// </summary>
    public static ObjectPickerView GetInternalView(this Interfaces.UserInterface.ObjectPickerView objectPickerView)
    {
      // As with the mode mapping, a view without a case throws ArgumentOutOfRangeException instead
      // of falling back to another view.
      switch (objectPickerView)
      {
        case Interfaces.UserInterface.ObjectPickerView.Tree:
          return ObjectPickerView.Tree;
        case Interfaces.UserInterface.ObjectPickerView.List:
          return ObjectPickerView.List;
        case Interfaces.UserInterface.ObjectPickerView.Details:
          return ObjectPickerView.Details;
        default:
          throw new ArgumentOutOfRangeException("objectPickerView");
      }
    }

    /// <summary>
    /// Converts from the internal pickers's view to the sdk pickers's view.
    /// </summary>
    public static Interfaces.UserInterface.ObjectPickerView GetSdkView(this ObjectPickerView internalPickerView)
    {
      // This is the inverse of GetInternalView, so both methods must list the same members.
      switch (internalPickerView)
      {
        case ObjectPickerView.Tree:
          return Interfaces.UserInterface.ObjectPickerView.Tree;
        case ObjectPickerView.List:
          return Interfaces.UserInterface.ObjectPickerView.List;
        case ObjectPickerView.Details:
          return Interfaces.UserInterface.ObjectPickerView.Details;
        default:
          throw new ArgumentOutOfRangeException("internalPickerView");
      }
    }
  }
}
