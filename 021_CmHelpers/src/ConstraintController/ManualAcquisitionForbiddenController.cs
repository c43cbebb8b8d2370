using System;
using System.Collections.Generic;
using System.Globalization;

using Mivotor.Torrerix.Symbols;

using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
  /// <summary>
  /// A controller which controls forbidden manual acquisition.
  /// Acquisitions is forbidden if the AcquisitionOnComand in one of the channels is executed manually.
  /// </summary>
  /// <example>
  /// This sample shows how to use the ManualAcquisitionForbiddenController
  /// <code>
  /// IProperty MyProperty = ...
  /// ManualAcquisitionForbiddenController isactive = new ManualAcquisitionForbiddenController(MyProperty.Device.Chanels);
  /// </code>
  /// </example>
  public class ManualAcquisitionForbiddenController : AbstractConstraintController
  {
    // List of all channels of the controlled device
    private IList<IChannel> m_Channels;

    /// <summary>
    /// Creates a ManualAcquisitionForbiddenController
    /// </summary>
    /// <param name="channels">An enummeration of all channels of the controlled device</param>
    public ManualAcquisitionForbiddenController(IEnumerable<IChannel> channels)
    {
      // The channels are copied into a list at construction.
      Init(channels);
    }

    /// <summary>
    /// Creates a ManualAcquisitionForbiddenController
    /// </summary>
    /// <param name="channels">All channels of the controlled device</param>
    public ManualAcquisitionForbiddenController(params IChannel[] channels)
    {
      Init(channels);
    }

    /// <summary>
    /// Allows manual acquisition if only the MonitorCommand is executed. The default value is false.
    /// </summary>
    public bool AllowMonitorBaseline
    {
      get;
      set;
    }


    private void Init(IEnumerable<IChannel> channels)
    {
      m_Channels = new List<IChannel>(channels);
    }

    internal override void AttachToEvents()
    {
      // An empty channel list leaves the controller without any subscription.
      if (m_Channels.Count > 0)
      {
        foreach (IChannel channel in m_Channels)
        {
          // Each channel's acquisition command triggers the check when it is preflighted.
          channel.AcquisitionOnCommand.OnPreflightCommand += AcquisitionCommand_OnPreflightCommand;
        }
      }
    }

    internal override void DetachFromEvents()
    {
      if (m_Channels.Count > 0)
      {
        foreach (IChannel channel in m_Channels)
        {
          channel.AcquisitionOnCommand.OnPreflightCommand -= AcquisitionCommand_OnPreflightCommand;
        }
      }
    }

    private void AcquisitionCommand_OnPreflightCommand(CommandEventArgs args)
    {
      CheckConstraint(args);
    }

    private void CheckConstraint(CommandEventArgs args)
    {
      if (ExecuteChecks(args.RunContext))
      {
        // Program runs are not affected; only manual execution is checked.
        if (args.RunContext.IsManual)
        {
          // A manual sample run always fails; outside a sample run it fails unless
          // AllowMonitorBaseline is set.
          if (args.RunContext.IsSample || !AllowMonitorBaseline)
          {
            string msg = String.Format(CultureInfo.CurrentCulture, ConstraintMessages.ErrorManaulExecutionOfCommandProperty,
              PreflightHelper.BuildQualifiedSymbolName(args.Command, args.Command.Device));
            ReportError(args.Command.Device, msg);
          }
        }
      }
    }
  }
}
