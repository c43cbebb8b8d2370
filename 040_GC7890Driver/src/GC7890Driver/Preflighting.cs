using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.Symbols;
using Mivotor.ChromatogramGenerator;
using GC7890Driver.Properties;
using GC7890Sequencer;
using GC7890Toolbox;
using GC7890Helper;

namespace GC7890Driver
{
  /// <summary>
  /// Static preflight rules for the driver. Each check reports through AuditMessage and keeps
  /// going, so one method can collect several errors in a single preflight pass.
  /// </summary>
  static class Preflighting
  {
    #region - - - - Device Independ - - - -

    /// <summary>
    /// Checks the time contrains and audits messages if violated.
    /// </summary>
    internal static void TimeConstraints(MainDevice device, PreflightEventArgs pgmContext)
    {
      //Check if all Steps are >= 0
      if (!Array.TrueForAll(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps),
        delegate(IProgramStep step) { return step.Retention.Initial || (step.Retention.Minutes >= 0); }))
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.MainResources.ERR_TIME_BELOW_ZERO);
      }

      bool injectFound = false;
      double? prevInject = null;

      //Check if there is a time 0 was Used
      if (!Array.Exists(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps),
        delegate(IProgramStep step) { return step.Retention.Initial || (step.Retention.Minutes == 0); }))
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.MainResources.ERR_NO_ZERO_TIME);
      }

      //Check if all inject commands are on the same minutes
      //If a property is assigned after the inject command an error audit message is raised
      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
        IBroadcastStep broadcast = step as IBroadcastStep;
        
        //Check Time conistancy of inject commands
        if (IsInjectBroadcast(step))
        {
          injectFound = true;
          // Injects at 0 are allowed. Each distinct nonzero inject time is reported once, because
          // prevInject remembers the last time that was reported.
          if (broadcast.Retention.Minutes != 0)
          {
            if (broadcast.Retention.Minutes != prevInject)
            {
              device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
                Properties.MainResources.ERR_INJECT_COMMAND, broadcast.Retention.Minutes));
              prevInject = broadcast.Retention.Minutes;
            }
          }
        }

        //Check constraints for property assignment
        if (injectFound)
        {
          //Only the Volume and GC Events should be assignable after the inject -> check it
          if (assignment != null &&
            ((BaseCmSymbol.HasBaseCmSymbol(assignment.Property) &&
             BaseCmSymbol.GetBaseCmSymbol(assignment.Property).SemanticType != BaseCmSymbol.semanticType.EVENT) ||
            !BaseCmSymbol.HasBaseCmSymbol(assignment.Property)) &&
            assignment.Property.Name != "Volume" && assignment.Property.Name != "Position")
          {
            device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
              Properties.MainResources.ERR_ASSIGNMENT_AFTER_INJECT,
              BuildQualifiedSymbolName(assignment.Property, device.DdkDevicePointer)));
          }
        }
        else
        {
          // Before the inject, assignments at 0 min or in the initial section are always allowed.
          if (assignment != null && assignment.Retention.Minutes > 0)
          {
            //Only the Volume should be assignable in the middle of a method -> check it
            if ((BaseCmSymbol.HasBaseCmSymbol(assignment.Property) &&
              BaseCmSymbol.GetBaseCmSymbol(assignment.Property).SemanticType != BaseCmSymbol.semanticType.EVENT) ||
              !BaseCmSymbol.HasBaseCmSymbol(assignment.Property))
            {
              if (assignment.Property.Name != "Volume" && assignment.Property.Name != "Position")
              {
                device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
                  Properties.MainResources.ERR_ASSIGNMENT_AFTER_ZERO,
                  BuildQualifiedSymbolName(assignment.Property, device.DdkDevicePointer)));
              }
            }
          }
        }
      }

      //Check if it is not longer then in the config  set time
      double maxPgmTime = device.DeviceManager.OvenDevice.Config.ExtendedConfiguration.MaxEquilibrationTime;
      // The program length is limited by the oven's MaxEquilibrationTime. A program with no timed
      // part is exempt.
      if (pgmContext.RunContext.ProgramTime.Minutes > maxPgmTime && !pgmContext.RunContext.ProgramTime.Initial)
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
          Properties.MainResources.ERR_PGM_TO_LONG, maxPgmTime));
      }

      //Check if a empty sample program
      if (pgmContext.RunContext.IsSample && pgmContext.RunContext.ProgramTime.Initial)
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.MainResources.ERR_SAMPLE_PGM_TO_SHORT);
      }

      //Check if a sample program on shared instruments is too short
      if (pgmContext.RunContext.IsSample && device.Config.ExtendedConfiguration.FrontInstrument !=
        device.Config.ExtendedConfiguration.BackInstrument && pgmContext.RunContext.ProgramTime.Minutes < 0.02)
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
          Properties.MainResources.ERR_SHARED_SAMPLE_PGM_TO_SHORT, 0.02));
      }
    }

    /// <summary>
    /// Checks the Hold and Continue contraints and audits messages if violated.
    /// </summary>
    internal static void HoldContinueConstraints(MainDevice device, PreflightEventArgs pgmContext)
    {
      double? prevHold = null; //previous Hold time
      int hold = 0; //Num of Hold commands with Time 0

      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        IBroadcastStep broadcast = step as IBroadcastStep;
        if (broadcast != null && broadcast.Broadcast == Broadcast.Hold)
        {
          if (pgmContext.RunContext.IsManual)
          {
            device.DdkDevicePointer.AuditMessage(AuditLevel.Error,
              Properties.MainResources.ERR_MANUAL_HOLD_NOT_ALLOWED);
            // In a manual run, one audit is enough, so the loop stops at the first Hold.
            break;
          }

          // Holds at nonzero times are reported once per distinct time. Holds at 0 are counted,
          // and only one is allowed.
          if (broadcast.Retention.Minutes != 0)
          {
            if (broadcast.Retention.Minutes != prevHold)
            {
              device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
                Properties.MainResources.ERR_HOLD_NOT_ALLOWED, broadcast.Retention.Minutes));
              prevHold = broadcast.Retention.Minutes;
            }
          }
          else
          {
            hold++;
          }
        }
      }
      if (hold > 1)
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.MainResources.ERR_NO_ADDITIONAL_HOLD_ALLOWED);
      }

      if (Array.Exists(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps), delegate(IProgramStep step)
        {
          IBroadcastStep b = step as IBroadcastStep;
          // Continue is allowed only at 0 min or in the initial section.
          return b != null && b.Broadcast == Broadcast.Continue && b.Retention.Minutes != 0 && !b.Retention.Initial;
        }))
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.MainResources.ERR_CONTINUE_NOT_ALLOWD);
      }
    }

    /// <summary>
    /// Checks the Flow function contraints and audits messages if violated.
    /// </summary>
    internal static void FlowConstraints(MainDevice device, PreflightEventArgs pgmContext)
    {
      // Despite the name, this holds the last StopFlow time that was reported, so that each
      // distinct time is reported once.
      double? prevHold = null;
      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        IBroadcastStep broadcast = step as IBroadcastStep;
        if (broadcast != null && broadcast.Broadcast == Broadcast.StopFlow && broadcast.Retention.Minutes != 0)
        {
          if (broadcast.Retention.Minutes != prevHold)
          {
            device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
              Properties.MainResources.ERR_STOP_FLOW_NOT_ALLOWED, broadcast.Retention.Minutes));
            prevHold = broadcast.Retention.Minutes;
          }
        }
      }
    }

    /// <summary>
    /// Checks the Ramp contraints and audits messages if violated.
    /// </summary>
    internal static void RampConstraints(MainDevice device, PreflightEventArgs pgmContext)
    {
      //Check Ramps in manual mode
      if (Array.Exists(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps),
        delegate(IProgramStep step) { return (step as IRampStep != null) && pgmContext.RunContext.IsManual; }))
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.MainResources.ERR_MANUAL_RAMPS_NOT_ALLOWED);
      }

      //Ramps that change the value before the inject are not allowed
      if (HasInjectBroadcast(pgmContext))
      {
        bool injectFound = false;
        Dictionary<IProperty, uint> rampedProperties = new Dictionary<IProperty, uint>();
        foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
        {
          IRampStep ramp = step as IRampStep;
          // The flag is set before the ramp test, so a ramp at the same step as the inject is
          // already counted as after the inject.
          injectFound = injectFound || IsInjectBroadcast(step);
          if (ramp != null && !injectFound)
          {
            //check if ramp changes value
            double? startValue = (ramp.StartValue as IDoublePropertyValue).Value;
            double? endValue = (ramp.EndValue as IDoublePropertyValue).Value;
            if (startValue != endValue)
            {
              // Each property is reported only once. Later ramps on the same property are just
              // counted.
              if (rampedProperties.ContainsKey(ramp.StartValue.Property))
              {
                ++rampedProperties[ramp.StartValue.Property];
              }
              else
              {
                device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
                  Properties.MainResources.ERR_RATE_BEFORE_INJECT,
                  BuildQualifiedSymbolName(ramp.StartValue.Property, device.DdkDevicePointer)));
                rampedProperties.Add(ramp.StartValue.Property, 1);
              }
            }
          }
        }
      }

      //check if ramps use initial value and end value a retention time of 0
      Dictionary<IProperty, RetentionTime> lastRetentions = new Dictionary<IProperty, RetentionTime>();
      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        IRampStep ramp = step as IRampStep;
        if (ramp != null && !lastRetentions.ContainsKey(ramp.StartValue.Property))
        {
          lastRetentions.Add(ramp.StartValue.Property, ramp.Retention);
        }
      }
      foreach (KeyValuePair<IProperty, RetentionTime> retention in lastRetentions)
      {
        if (retention.Value.Minutes > 0)
        {
          device.DdkDevicePointer.AuditMessage(AuditLevel.Error,
            String.Format(Properties.MainResources.ERR_RAMP_WITHOUT_ZERO_TIME,
            BuildQualifiedSymbolName(retention.Key, device.DdkDevicePointer)));
        }
      }
    }

    /// <summary>
    /// Checks the Ramp contraints and audits messages if violated.
    /// </summary>
    internal static void RampConstraints(IDevice device, PreflightEventArgs pgmContext, CmDoubleSymbol rampedSymbol)
    {
      CmRampTranslator translator = new CmRampTranslator(rampedSymbol.RampTranslator);
      
      //Check ramp counts and ramp rate
      if (translator.SetUpRamp(pgmContext))
      {
        // RampCounts and MaxRate are only valid after SetUpRamp has succeeded. If it returns
        // false, both checks are skipped.
        if (translator.RampCounts > translator.MaxRampNo)
        {
          device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_TO_MANY_RAMP_STEPS, 
            BuildQualifiedSymbolName(rampedSymbol.DoubleProperty, device), translator.MaxRampNo));
        }

        if (!translator.CheckRampRate(pgmContext))
        {
          device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_RAMP_RATE_TO_HIGH,
            BuildQualifiedSymbolName(rampedSymbol.DoubleProperty, device), translator.MaxRate,
            rampedSymbol.DoubleProperty.DataType.Unit));
        }
      }
    }

    /// <summary>
    /// Skans all commands for Property Assignments and checks how often a property was assigned.
    /// </summary>
    /// <param name="device"></param>
    /// <param name="pgmContext"></param>
    internal static void PropertyAssignmentConstraints(MainDevice device, PreflightEventArgs pgmContext)
    {
      Dictionary<IProperty, uint> counter = new Dictionary<IProperty, uint>();

      //check if at least one value is set twice -> raise warning
      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
        if (assignment != null)
        {
          if (counter.ContainsKey(assignment.Property))
          {
            // The warning fires only on the second assignment of a property, so three assignments
            // still give one message.
            if (counter[assignment.Property] == 1)
            {
              // Events are exempt because they are meant to be assigned repeatedly.
              if ((BaseCmSymbol.HasBaseCmSymbol(assignment.Property) &&
                BaseCmSymbol.GetBaseCmSymbol(assignment.Property).SemanticType != BaseCmSymbol.semanticType.EVENT) ||
              !BaseCmSymbol.HasBaseCmSymbol(assignment.Property))
              {
                device.DdkDevicePointer.AuditMessage(AuditLevel.Message, String.Format(
                  Properties.MainResources.ERR_DUPLICATE_ASSIGNMENT,
                  BuildQualifiedSymbolName(assignment.Property, device.DdkDevicePointer)));
              }
            }
            ++counter[assignment.Property];
          }
          else
          {
            counter.Add(assignment.Property, 1);
          }
        }
      }

      //check if at least one value is not set to a value -> raise error
      counter.Clear();
      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
        if (assignment != null)
        {
          IIntPropertyValue intValue = assignment.Value as IIntPropertyValue;
          IDoublePropertyValue doubleValue = assignment.Value as IDoublePropertyValue;
          IStringPropertyValue stringValue = assignment.Value as IStringPropertyValue;
          // An int or double without a value counts as empty, and so does a null or empty string.
          // Values of any other type pass as set.
          if ((intValue == null || intValue.Value.HasValue) &&
            (doubleValue == null || doubleValue.Value.HasValue) &&
            (stringValue == null || !String.IsNullOrEmpty(stringValue.Value)))
          {
            continue;
          }

          if (!counter.ContainsKey(assignment.Property))
          {
            device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
              Properties.MainResources.ERR_NULL_ASSIGNMENT,
              BuildQualifiedSymbolName(assignment.Property, device.DdkDevicePointer)));
            counter.Add(assignment.Property, 1);
          }
          else
          {
            ++counter[assignment.Property];
          }
        }
      }
    }

    /// <summary>
    /// Skans all created events
    /// </summary>
    /// <param name="device"></param>
    /// <param name="pgmContext"></param>
    internal static void GCEventAssignmentConstraints(MainDevice device, PreflightEventArgs pgmContext)
    {
      Dictionary<IProperty, uint> counter = new Dictionary<IProperty, uint>();
      bool programStarted = false;

      //check if at least one value is set twice -> raise warning
      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        IBroadcastStep broadcast = step as IBroadcastStep;
        if (broadcast != null)
        {
          programStarted = programStarted || (broadcast.Broadcast == Broadcast.StartAcqAndRun ||
            broadcast.Broadcast == Broadcast.StartAcq);
        }
        // Only the initialization block is checked: steps at 0 or in the initial section before
        // acquisition starts.
        if (step.Retention.Minutes  > 0 || programStarted)
        {
          break;
        }

        IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
        if (assignment != null)
        {
          if (counter.ContainsKey(assignment.Property))
          {
            if (counter[assignment.Property] == 1)
            {
              device.DdkDevicePointer.AuditMessage(AuditLevel.Message, String.Format(
                Properties.MainResources.ERR_DUPLICATE_EVENT_INITIALIZATION,
                BuildQualifiedSymbolName(assignment.Property, device.DdkDevicePointer)));
            }
            ++counter[assignment.Property];
          }
          else if (BaseCmSymbol.HasBaseCmSymbol(assignment.Property) &&
            BaseCmSymbol.GetBaseCmSymbol(assignment.Property).SemanticType == BaseCmSymbol.semanticType.EVENT)
          {
            counter.Add(assignment.Property, 1);
          }
        }
      }

      int numOfGCEvents = 0;
      programStarted = false;

      //check if to many events are created
      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        IBroadcastStep broadcast = step as IBroadcastStep;
        if (broadcast != null)
        {
          programStarted = programStarted || (broadcast.Broadcast == Broadcast.StartAcqAndRun ||
            broadcast.Broadcast == Broadcast.StartAcq);
        }

        IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
        if (assignment != null && BaseCmSymbol.HasBaseCmSymbol(assignment.Property) &&
            BaseCmSymbol.GetBaseCmSymbol(assignment.Property).SemanticType == BaseCmSymbol.semanticType.EVENT)
        {
          // Events that carry an assignment qualifier count only once the run has started or at
          // times after 0. Events without a qualifier always count.
          if (BaseCmSymbol.GetBaseCmSymbol(assignment.Property).HasAssignmentQualifierer)
          {
            if (programStarted || assignment.Retention.Minutes > 0)
            {
              ++numOfGCEvents;
            }
          }
          else
          {
            ++numOfGCEvents;
          }
        }
      }

      int maxEvents = DeviceManager.GetDeviceManager.GCEventManager.MaxEvents;
      if (numOfGCEvents > maxEvents)
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, String.Format(
          Resources.ERR_TOO_MANY_GC_EVENTS, DeviceManager.GetDeviceManager.GCEventManager.MaxEvents));
      }
    }

    /// <summary>
    /// Checks that the property is not present
    /// </summary>
    internal static void NotPresentConstraints(IDevice device, PreflightEventArgs pgmContext, IProperty property)
    {
      if (IsUsed(pgmContext.RunContext, property))
      {
        device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_PROPERTY_NOT_ALLOWED,
          BuildQualifiedSymbolName(property, device)));
      }
    }

    /// <summary>
    /// Checks for different control and set point commands and temperature and time program parameter.
    /// If a Control is off but a setpoint or Program is given an warning is raised.
    /// If more the one setpoint is given an warning is raised
    /// If no setpoint is assigned an information is prompted
    ///
    /// How it works:
    /// If the ControlProperty was used (not null assigned), the property is not null AND the ControlPropert
    /// was set to non zero -> the property is allowed to be used.
    /// Control 0, setpoint assigned ->error, report
    /// Control 1, setpoint null (not assigned) -> not report
    /// Control 1, setpoint set -> no report
    /// Control null, setpoint null -> not report
    /// Control null, setpoint set -> report
    /// </summary>
    internal static void ControlSetpointConstraints(IDevice device, PreflightEventArgs pgmContext,
      IIntProperty onOffCrtl, IProperty setpoint)
    {
      if (IsUsed(pgmContext.RunContext, setpoint))
      {
        // If the control is not assigned in the program, nothing is reported, even when the device
        // is currently off.
        int? value = GetValue(pgmContext.RunContext, onOffCrtl);

        if (value != null && value == 0)
        {
          device.AuditMessage(AuditLevel.Message, String.Format(Resources.MSG_CTRL_OFF_BUT_ASSIGNED,
            BuildQualifiedSymbolName(setpoint, device), BuildQualifiedSymbolName(onOffCrtl, device)));
        }
      }
    }

    /// <summary>
    /// Checks if more then one of the properties has been set in the pogram. If at least two properties
    /// are active an error dialog is prompted
    /// </summary>
    internal static void ExclusiveSetpointConstraint(IDevice device, PreflightEventArgs pgmContext,
      List<IProperty> properties)
    {
      List<IProperty> isUsed = properties.FindAll(delegate(IProperty property)
      {
        return IsUsed(pgmContext.RunContext, property);
      });

      if (isUsed.Count > 1)
      {
        StringBuilder names = new StringBuilder();
        foreach (IProperty property in isUsed)
        {
          names.Append(BuildQualifiedSymbolName(property, device) +
            CultureInfo.CurrentCulture.TextInfo.ListSeparator);
        }
        // The trailing list separator left by the loop is trimmed off.
        string numbers = names.ToString().TrimEnd(CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray());
        device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_USE_EXCLUSIVE, numbers));
      }
    }

    /// <summary>
    /// Checks if all preliminary conditions are present, what should never be necessary.
    /// Since this symbols are not allowed to be changed after the device was created, the tests should.
    /// Never raise errors.
    /// </summary>
    internal static void PreliminaryChecks(MainDevice device, PreflightEventArgs pgmContext)
    {
      //Check if Method is empty
      if (pgmContext.RunContext.ProgramTime.Minutes <= 0 && !pgmContext.RunContext.IsManual)
      {
        device.DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.MainResources.ERR_PGM_TO_SHORT);
      }
    }

    /// <summary>
    /// Checks if the property can only be set in manual mode - if automatic mode an error audit message is raised
    /// </summary>
    internal static void OnlySettableInManualMode(IDevice device, PreflightEventArgs pgmContext,
      IDoubleProperty property)
    {
      if (!pgmContext.RunContext.IsManual && Array.Exists(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps),
        delegate(IProgramStep step)
        {
          IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
          return assignment != null && assignment.Property == property &&
            Math.Abs(((assignment.Value as IDoublePropertyValue).Value ?? 0) - (property.Value ?? 0)) >=
            Math.Pow(10, -property.DataType.Digits) * 0.5;
        }))
      {
        device.AuditMessage(AuditLevel.Error, String.Format(
          Resources.ERR_VALUE_CHANGE_NOT_ALLOWED, BuildQualifiedSymbolName(property, device)));
      }
    }

    /// <summary>
    /// Checks if the property can only be set in manual mode - if automatic mode an error audit message is raised
    /// </summary>
    internal static void OnlySettableInManualMode(IDevice device, PreflightEventArgs pgmContext,
      IIntProperty property)
    {
      if (!pgmContext.RunContext.IsManual && Array.Exists(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps),
        delegate(IProgramStep step)
        {
          IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
          if (assignment != null && assignment.Property == property)
          {
            // The value is assumed to be an int. Any other type gives a null reference here.
            return (assignment.Value as IIntPropertyValue).Value != property.Value;
          }
          return false;
        }))
      {
        device.AuditMessage(AuditLevel.Error, String.Format(
          Resources.ERR_VALUE_CHANGE_NOT_ALLOWED, BuildQualifiedSymbolName(property, device)));
      }
    }

    /// <summary>
    /// Checks if the command is used in manual mode -> warning
    /// </summary>
    internal static void OnlySettableInAutomaticMode(IDevice device, PreflightEventArgs pgmContext,
      ICommand command)
    {
      if (pgmContext.RunContext.IsManual && IsUsed(pgmContext.RunContext, command))
      {
        device.AuditMessage(AuditLevel.Error, String.Format(
          Resources.ERR_MANUAL_CMD, BuildQualifiedSymbolName(command, device)));
      }
    }
    
    /// <summary>
    /// Checks if the property is used while the mode is not one of the valid modes.
    /// </summary>
    internal static void SetOnlyInCertainModes(IDevice device, PreflightEventArgs pgmContext,
      IProperty property, IIntProperty mode, params int[] validModesIndex)
    {
      if (IsUsed(pgmContext.RunContext, property))
      {
        // If the mode is not assigned, the device's current mode is used, and an unset mode counts
        // as 0.
        int? modeValue = GetValue(pgmContext.RunContext, mode) ?? mode.Value.GetValueOrDefault();
        INamedInt[] namedModes = new INamedInt[validModesIndex.Length];
        ITypeInt modeValueType = mode.ValueType as ITypeInt;

        for (int i = 0; i < namedModes.Length; i++)
        {
          namedModes[i] = modeValueType.NamedValues[GetNamedValueIndex(modeValueType.NamedValues, validModesIndex[i])];
        }

        if (!Array.Exists(namedModes, delegate(INamedInt item) { return item.Value == modeValue.Value; }))
        {
          StringBuilder names = new StringBuilder();
          foreach (INamedInt item in namedModes)
          {
            names.Append(item.Name + CultureInfo.CurrentCulture.TextInfo.ListSeparator);
          }
          string s = names.ToString().TrimEnd(CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray());
          device.AuditMessage(AuditLevel.Message, String.Format(Resources.WARN_WRONG_MODE,
            BuildQualifiedSymbolName(property, device), mode.Name, s));
        }
      }
    }

    /// <summary>
    /// Checks if the prop1 and prop2 have not the same value. If they have an error
    /// should be raised.
    /// </summary>
    internal static void CheckNotTheSameValue(IDevice device, PreflightEventArgs pgmContext,
      IIntProperty prop1, IIntProperty prop2)
    {
      int? value1 = GetValue(pgmContext.RunContext, prop1);
      int? value2 = GetValue(pgmContext.RunContext, prop2);

      // If a property is not assigned, its current device value is used. An unset device value
      // counts as 0.
      if (value1 == null) { value1 = prop1.Value.GetValueOrDefault(); }
      if (value2 == null) { value2 = prop2.Value.GetValueOrDefault(); }

      //18105624 Exception: 0 and 27 are allowed to be equal
      if (value1.Value == value2.Value && value1.Value != 0 && value1.Value != 27)
      {
        device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_SAME_VALUES,
          BuildQualifiedSymbolName(prop1, device), BuildQualifiedSymbolName(prop2, device)));
      }
    }

    /// <summary>
    /// Checks if the a on off property should be assigned. If not an error should
    /// result
    /// </summary>
    internal static void CheckOnlySettableIfConnected(IDevice device, PreflightEventArgs pgmContext,
      IProperty property, bool connected)
    {
      if (!connected && IsUsed(pgmContext.RunContext, property))
      {
        device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_ASSIGMENT_WITHOUT_INLET_CONNECTION,
          BuildQualifiedSymbolName(property, device)));
      }
    }

    /// <summary>
    /// Checks if the value has the same range as the source value has.
    /// </summary>
    internal static bool CheckDependentRange(IDevice device, PreflightEventArgs pgmContext,
      IDoubleProperty dependent, IDoubleProperty source, IDevice main)
    {
      bool result = true; //initial value

      if (IsUsed(pgmContext.RunContext, dependent))
      {
        double? dependentsValue = GetValue(pgmContext.RunContext, dependent);

        if (dependentsValue != null)
        {
          // A missing limit on the source becomes 0, so an open range on the source rejects any
          // nonzero value.
          double min = source.DataType.Minimum ?? 0;
          double max = source.DataType.Maximum ?? 0;

          if (dependentsValue.Value < min || dependentsValue.Value > max)
          {
            device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_OUT_OF_RANGE,
              new Object[] {
                BuildQualifiedSymbolName(dependent, device),
                BuildQualifiedSymbolName(source, main),
                min, max, source.DataType.Unit }));
            result = false;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// If a command is present the port should be switched on otherwise an warning is audited.
    /// </summary>
    internal static void CheckSwitchedOnIfCommandPresent(IDevice device, PreflightEventArgs pgmContext,
      IIntProperty property, ICommand command)
    {
      //Check if TCD is off -> Warning
      if (IsUsed(pgmContext.RunContext, command) && GetPgmOrActualValue(pgmContext.RunContext, property) == 0)
      {
        device.AuditMessage(AuditLevel.Message, String.Format(Properties.DetectorResources.WARN_ACQON_BUT_DETECTOR_OFF,
          BuildQualifiedSymbolName(property, device)));
      }
    }

    /// <summary>
    /// Checks that the dependent value and its ramps do not exceed the limit.
    /// </summary>
    internal static bool CheckEqualOrLower(IDevice device, PreflightEventArgs pgmContext,
      IDoubleProperty dependent, IDoubleProperty limit)
    {
      bool result = true;
      if (IsUsed(pgmContext.RunContext, dependent))
      {
        // The limit comes from the program, or from the device when the program does not assign
        // it.
        double limitVal = GetPgmOrActualValue(pgmContext.RunContext, limit);
        double? value = GetValue(pgmContext.RunContext, dependent);

        if (value != null && value.Value > limitVal)
        {
          device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_VALUE_RANGE,
            BuildQualifiedSymbolName(dependent, device), BuildQualifiedSymbolName(limit, device)));
          result = false;
        }

        //Chack if ramps exceed limit
        List<double[]> shown = new List<double[]>();
        foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
        {
          IRampStep ramp = step as IRampStep;
          if (ramp != null && ramp.StartValue.Property == dependent)
          {
            IDoublePropertyValue startValue = ramp.StartValue as IDoublePropertyValue;
            IDoublePropertyValue endValue = ramp.EndValue as IDoublePropertyValue;
            // A missing ramp value counts as 0.
            if (startValue.Value.GetValueOrDefault() > limitVal || endValue.Value.GetValueOrDefault() > limitVal)
            {
              result = false;
              if (shown.Count == 0)
              {
                shown.Add(new double[] {ramp.Retention.Minutes, ramp.Retention.Minutes + ramp.Duration.Minutes});
              }
              else if (Math.Abs(shown[shown.Count - 1][1] - ramp.Retention.Minutes) < Double.Epsilon * 10)
              {
                shown[shown.Count - 1][1] = ramp.Retention.Minutes + ramp.Duration.Minutes;
              }
              else
              {
                shown.Add(new double[]{ramp.Retention.Minutes, ramp.Retention.Minutes + ramp.Duration.Minutes});
              }
            }
          }
        }
        foreach (double[] retention in shown)
        {
          device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_RAMP_RANGE,
            new Object[]{BuildQualifiedSymbolName(dependent, device), BuildQualifiedSymbolName(limit, device),
                retention[0], retention[1]}));
        }
      }
      return result;
    }

    /// <summary>
    /// Checks that the dependent value and its ramps are higher than the limit.
    /// </summary>
    internal static bool CheckHigher(IDevice device, PreflightEventArgs pgmContext,
      IDoubleProperty dependent, IDoubleProperty limit)
    {
      bool result = true;
      if (IsUsed(pgmContext.RunContext, dependent))
      {
        double limitVal = GetPgmOrActualValue(pgmContext.RunContext, limit);
        double? value = GetValue(pgmContext.RunContext, dependent);

        // Equal to the limit also fails, because the value has to be strictly higher.
        if (value != null && value.Value <= limitVal)
        {
          device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_VALUE_NOT_HIGHER,
            BuildQualifiedSymbolName(dependent, device), BuildQualifiedSymbolName(limit, device)));
          result = false;
        }

        //Chack if ramps exceed limit
        List<double[]> shown = new List<double[]>();
        foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
        {
          IRampStep ramp = step as IRampStep;
          if (ramp != null && ramp.StartValue.Property == dependent)
          {
            IDoublePropertyValue startValue = ramp.StartValue as IDoublePropertyValue;
            IDoublePropertyValue endValue = ramp.EndValue as IDoublePropertyValue;
            if (startValue.Value.GetValueOrDefault() <= limitVal || endValue.Value.GetValueOrDefault() <= limitVal)
            {
              result = false;
              if (shown.Count == 0)
              {
                shown.Add(new double[] { ramp.Retention.Minutes, ramp.Retention.Minutes + ramp.Duration.Minutes });
              }
              else if (Math.Abs(shown[shown.Count - 1][1] - ramp.Retention.Minutes) < Double.Epsilon * 10)
              {
                shown[shown.Count - 1][1] = ramp.Retention.Minutes + ramp.Duration.Minutes;
              }
              else
              {
                shown.Add(new double[] { ramp.Retention.Minutes, ramp.Retention.Minutes + ramp.Duration.Minutes });
              }
            }
          }
        }
        foreach (double[] retention in shown)
        {
          device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_RAMP_NOT_HIGHER,
            new Object[] { BuildQualifiedSymbolName(dependent, device), BuildQualifiedSymbolName(limit, device), 
                retention[0], retention[1] }));
        }
      }
      return result;
    }

    /// <summary>
    /// Checks different automation commands for flame dependencies if a hydrogen Input is chosen.
    /// -Flame off
    /// -Range Auto
    /// -Ignite
    /// -Flame Out Detector Off
    /// </summary>
    /// <param name="device">The flame detector device.</param>
    /// <param name="pgmContext">Promams context.</param>
    /// <param name="doNotUse">The command or property that should not used if the table indicates it.</param>
    /// <param name="useInstead">The command or propert that should be used instead.</param>
    /// <param name="additionalMsg">Additional msg that can be added.</param>
    internal static void UseInstead(IDevice device, PreflightEventArgs pgmContext,
      IProperty doNotUse, IProperty useInstead, string additionalMsg)
    {
      if (IsUsed(pgmContext.RunContext, doNotUse))
      {
        device.AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_DO_NOT_USE, additionalMsg,
          BuildQualifiedSymbolName(doNotUse, device), BuildQualifiedSymbolName(useInstead, device)));
      }
    }
    
    /// <summary>
    /// Contrains to protect the column. If Column Oven is OFF and it was turned on, a warining is raised.
    /// </summary>
    internal static void ProtectColumnContrains(IDevice device, PreflightEventArgs pgmContext,
      IDoubleProperty property, IIntProperty ovenTempCtrl, IDoubleProperty ovenTempNom)
    {
      // The oven may be hot if its control is on in the program or on the device, or if a nominal
      // temperature is set.
      if (OvenCouldBeHot(pgmContext.RunContext, ovenTempCtrl, ovenTempNom))
      {
        foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
        {
          IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
          if (assignment != null && assignment.Property == property)
          {
            IDoublePropertyValue value = assignment.Value as IDoublePropertyValue;
            if (value.Value != null && value.Value.Value == 0)
            {
              device.AuditMessage(AuditLevel.Message, String.Format(
                Properties.ColumnResources.WARN_COLUMN_DAMAGE_PROPERTY_ZERO,
                BuildQualifiedSymbolName(property, device)));
              // The warning is given once at most, for the first zero assignment or ramp value
              // found.
              return;
            }
          }

          IRampStep ramp = step as IRampStep;
          if (ramp != null)
          {
            IDoublePropertyValue start = ramp.StartValue as IDoublePropertyValue;
            if (start.Property == property)
            {
              if (start.Value != null && start.Value.Value == 0)
              {
                device.AuditMessage(AuditLevel.Message, String.Format(
                  Properties.ColumnResources.WARN_COLUMN_DAMAGE_PROPERTY_ZERO,
                  BuildQualifiedSymbolName(property, device)));
                return;
              }
            }

            IDoublePropertyValue end = ramp.EndValue as IDoublePropertyValue;
            if (end.Property == property)
            {
              if (end.Value != null && end.Value.Value == 0)
              {
                device.AuditMessage(AuditLevel.Message, String.Format(
                  Properties.ColumnResources.WARN_COLUMN_DAMAGE_PROPERTY_ZERO,
                  BuildQualifiedSymbolName(property, device)));
                return;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Contrains to protect the column. If Column Oven is OFF and it was turned on, a warining is raised.
    /// </summary>
    internal static void ProtectColumnContrains(IDevice device, PreflightEventArgs pgmContext,
      IIntProperty property, IIntProperty ovenTempCtrl, IDoubleProperty ovenTempNom)
    {
      int? value = GetValue(pgmContext.RunContext, property);

      if (value != null && value.Value == 0 && OvenCouldBeHot(pgmContext.RunContext, ovenTempCtrl, ovenTempNom))
      {
        device.AuditMessage(AuditLevel.Message, String.Format(
          Properties.ColumnResources.WARN_COLUMN_DAMAGE_CTRL_OFF, property.Name));
      }
    }

    /// <summary>
    /// Asks if the oven could be hot.
    /// </summary>
    private static bool OvenCouldBeHot(IRunContext context, IIntProperty ovenTempCtrl, IDoubleProperty ovenTempNom)
    {
      // Only a control value of 1 counts as on.
      return GetPgmOrActualValue(context, ovenTempCtrl) == 1 || IsUsed(context, ovenTempNom);
    }

    /// <summary>
    /// If the oven temperature is set but the flow is off an warning should prompted 
    /// </summary>
    internal static void ProtectColumnContrainsOven(IDevice device, PreflightEventArgs pgmContext,
      IDoubleProperty property, List<ColumnDevice> columns)
    {
      if (IsUsed(pgmContext.RunContext, property))
      {
        List<IDevice> columnWithoutFlow = new List<IDevice>();
        foreach (ColumnDevice column in columns)
        {
          // A column is reported only when its flow is off now and the program does not set flow
          // or pressure for it.
          if (column.ActualFlowIsOff() && !column.FlowOrPressureAreSet(pgmContext))
          {
            columnWithoutFlow.Add(column.DdkDevicePointer);
          }
        }

        foreach (IDevice item in columnWithoutFlow)
        {
          device.AuditMessage(AuditLevel.Message, String.Format(Properties.OvenResources.WARN_COLUMN_DAMAGE_TEMP_SET,
            BuildQualifiedSymbolName(property, device), item.Name));
        }
      }
    }

    /// <summary>
    /// If the oven is switched on but the flow is off an warning should prompted 
    /// </summary>
    internal static void ProtectColumnContrainsOven(IDevice device, PreflightEventArgs pgmContext,
      IIntProperty property, List<ColumnDevice> columns)
    {
      int? value = GetValue(pgmContext.RunContext, property);
      // Only switching the oven on (value 1) triggers the check. Leaving it unassigned does not.
      if (value != null && value.Value == 1)
      {
        List<IDevice> columnWithoutFlow = new List<IDevice>();
        foreach (ColumnDevice column in columns)
        {
          if (column.ActualFlowIsOff() && !column.FlowOrPressureAreSet(pgmContext))
          {
            columnWithoutFlow.Add(column.DdkDevicePointer);
          }
        }

        foreach (IDevice item in columnWithoutFlow)
        {
          device.AuditMessage(AuditLevel.Message, String.Format(Properties.OvenResources.WARN_COLUMN_DAMAGE_TEMP_ON,
            property.Name, item.Name));
        }
      }
    }

    #endregion

    #region - - - - Connect/Disconnect - - - -

    /// <summary>
    /// Checks if the device is ready for downloading a method to the module.
    /// If the module is in "Not Ready" audit message is raised.
    /// </summary>
    /// <param name="pgmContext">Program context</param>
    /// <returns>True if download is allowed.</returns>
    internal static bool IsReadyForMethodDownload(MainDevice device, PreflightEventArgs pgmContext)
    {
      bool result = true;

      // If empty pgm return true.
      if (!IsEmptyPGM(pgmContext))
      {
        if (DownloadNotAllowed(device.DeviceManager.StatusManager, pgmContext))
        {
          device.DdkDevicePointer.AuditMessage(AuditLevel.Warning, MainResources.ERR_GC_NOT_IDLE);
          result = false;
        }
      }

      return result;
    }

    /// <summary>
    /// Checks for errors if an disconnect is issued.
    /// </summary>
    internal static void DisconnectCheck(MainDevice device, PreflightEventArgs pgmContext)
    {
      if (Array.Exists(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps),
        delegate(IProgramStep step)
        {
          if (step is ICommandStep)
          {
            // A Disconnect command, or setting Connected to 0, counts as a disconnect.
            return ((step as ICommandStep).Command).Name == "Disconnect";
          }
          if (step is IPropertyAssignmentStep)
          {
            if (((step as IPropertyAssignmentStep).Property).Name == "Connected")
            {
              IIntPropertyValue v = (step as IPropertyAssignmentStep).Value as IIntPropertyValue;
              return v != null && v.Value.HasValue && v.Value.Value == 0;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }))
      {
        if (pgmContext.RunContext.IsManual)
        {
          StatusManager m = device.DeviceManager.StatusManager;

          // A manual disconnect needs both the GC and the sampler to be idle.
          if (m.GetGCStatus().RunState != RunStateEnum.Idle ||
              m.GetGCStatus().ALS.RunState != ALSStatusRunState.Idle)
          {
            device.DdkDevicePointer.AuditMessage(AuditLevel.Error, MainResources.ERR_MANUAL_DISCONNECT_NOT_ALLOWED);
          }
        }
      }
    }

    #endregion

    #region - - - - Sequence Preflight functions - - - -

    internal static bool CompareSharable(IIntProperty property, CompareProgramEventHandlerArgs context)
    {
      int? a = GetValue(context.RunContext(1), property);
      int? b = GetValue(context.RunContext(2), property);
      // Sharing needs the property to be 1 in the first program and the same in the second. If the
      // first is unassigned or anything other than 1, this returns false whatever the second
      // holds.
      return a.GetValueOrDefault(0) == 1 ? a == b : false;
    }

    internal static bool CompareSharable(Dictionary<ISymbol, IParameter[]> symbols, CompareProgramEventHandlerArgs args)
    {
      List<IProgramStep> stepsA = GetProgramSteps(symbols, args.RunContext(1));
      List<IProgramStep> stepsB = GetProgramSteps(symbols, args.RunContext(2));

      //If count if different no need to search for difference in values
      bool equal = stepsA.Count == stepsB.Count;

      if (equal)
      {
        // Both lists are sorted with the same comparer so that the comparison does not depend on
        // step order. Steps at the same time and of the same type are ordered by hash code, so
        // equal symbols line up.
        stepsA.Sort(Sorter);
        stepsB.Sort(Sorter);

        List<IProgramStep>.Enumerator enumA = stepsA.GetEnumerator();
        List<IProgramStep>.Enumerator enumB = stepsB.GetEnumerator();

        while (enumA.MoveNext())
        {
          // The counts are already known to be equal, so enumB always has an element here.
          enumB.MoveNext();
          equal = equal && IsEqual(symbols, enumA.Current, enumB.Current);
          if (!equal)
          {
            break;
          }
        }
      }

      return equal;
    }

    /// <summary>
    /// Checks if to programs steps are equal.
    /// </summary>
    private static bool IsEqual(
      Dictionary<ISymbol, IParameter[]> symbols, IProgramStep stepA, IProgramStep stepB)
    {
      // Times are compared in hundredths of a second, not as double minutes, which avoids floating
      // point mismatches.
      bool equal = stepA.Retention.HundredthSeconds == stepB.Retention.HundredthSeconds;

      if (equal && stepA.GetType() == stepB.GetType())
      {
        IPropertyAssignmentStep assignA = stepA as IPropertyAssignmentStep;
        IRampStep rampA = stepA as IRampStep;
        ICommandStep commandA = stepA as ICommandStep;

        if (assignA != null)
        {
          IPropertyAssignmentStep assignB = stepB as IPropertyAssignmentStep;
          if (assignA.Property == assignB.Property)
          {
            equal = ValueEqual(assignA.Value, assignB.Value);
          }
          else
          {
            equal = false;
          }
        }
        else if (rampA != null)
        {
          IRampStep rampB = stepB as IRampStep;
          if (rampA.StartValue.Property == rampB.StartValue.Property)
          {
            equal = rampA.Duration.HundredthSeconds == rampB.Duration.HundredthSeconds &&
              ValueEqual(rampA.StartValue, rampB.StartValue) && ValueEqual(rampA.EndValue, rampB.EndValue);
          }
          else
          {
            equal = false;
          }
        }
        else if (commandA != null)
        {
          ICommandStep commandB = stepB as ICommandStep;
          if (commandA.Command == commandB.Command)
          {
            equal = commandA.Retention.HundredthSeconds == commandB.Retention.HundredthSeconds;
            // The symbols dictionary has to contain every command that GetProgramSteps let
            // through. That holds because the same dictionary filtered the steps.
            IParameter[] parameters = symbols[commandA.Command];
            if (parameters != null)
            {
              foreach (IParameter param in parameters)
              {
                equal = equal && ParameterEqual(commandA.ParameterValue(param), commandB.ParameterValue(param));
              }
            }
          }
          else
          {
            equal = false;
          }
        }
      }
      else
      {
        equal = false;
      }

      return equal;
    }

    /// <summary>
    /// Checks if to parameters values are equal, contained in different program steps.
    /// </summary>
    private static bool ParameterEqual(IParameterValue paramA, IParameterValue paramB)
    {
      bool result;
      if (paramA == null && paramB == null)
      {
        result = true;
      }
      else if (paramA == null && paramB != null || paramA != null && paramB == null)
      {
        result = false;
      }
      else
      {
        IIntParameterValue intValue = paramA as IIntParameterValue;
        IDoubleParameterValue doubleValue = paramA as IDoubleParameterValue;
        IStringParameterValue stringValue = paramA as IStringParameterValue;
        if (intValue != null)
        {
          // The casts assume that both values have the same concrete type. When they differ, the
          // cast gives null and the comparison throws.
          result = intValue.Value == (paramB as IIntParameterValue).Value;
        }
        else if (doubleValue != null)
        {
          result = doubleValue.Value == (paramB as IDoubleParameterValue).Value;
        }
        else if (stringValue != null)
        {
          result = stringValue.Value == (paramB as IStringParameterValue).Value;
        }
        else
        {
          // Any parameter value type other than int, double or string stops the comparison with an
          // exception rather than counting as unequal.
          throw new Exception(String.Format("Comparision for {0} not implemented", paramA.GetType().ToString()));
        }
      }
      return result;
    }

    /// <summary>
    /// Checks if 2 property values are equal. Do not use ValueEquals since is also checks
    /// for the type
    /// </summary>
    private static bool ValueEqual(IPropertyValue valueA, IPropertyValue valueB)
    {
      bool result;
      IIntPropertyValue intValue = valueA as IIntPropertyValue;
      IDoublePropertyValue doubleValue = valueA as IDoublePropertyValue;
      IStringPropertyValue stringValue = valueA as IStringPropertyValue;
      if (intValue != null)
      {
        // The same type assumption applies as in ParameterEqual. When the value types differ, the
        // cast gives null and the comparison throws.
        result = intValue.Value == (valueB as IIntPropertyValue).Value;
      }
      else if (doubleValue != null)
      {
        result = doubleValue.Value == (valueB as IDoublePropertyValue).Value;
      }
      else if (stringValue != null)
      {
        result = stringValue.Value == (valueB as IStringPropertyValue).Value;
      }
      else
      {
        throw new Exception(String.Format("Comparision for {0} not implemented", valueA.GetType().ToString()));
      }
      return result;
    }

    /// <summary>
    /// Builds a list of program steps that were found inside the symbol list.
    /// </summary>
    /// <param name="symbols">Symbol list</param>
    /// <param name="iRunContext">Program context</param>
    private static List<IProgramStep> GetProgramSteps(
      Dictionary<ISymbol, IParameter[]> symbols, IRunContext iRunContext)
    {
      List<IProgramStep> result = new List<IProgramStep>();

      foreach (IProgramStep step in iRunContext.ProgramSteps)
      {
        IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
        IRampStep ramp = step as IRampStep;
        ICommandStep command = step as ICommandStep;

        // Only steps on the given symbols are kept. For a ramp, the start property decides.
        if (assignment != null && symbols.ContainsKey(assignment.Property))
        {
          result.Add(step);
        }
        else if (ramp != null && symbols.ContainsKey(ramp.StartValue.Property))
        {
          result.Add(step);
        }
        else if (command != null && symbols.ContainsKey(command.Command))
        {
          result.Add(step);
        }
      }

      return result;
    }

    /// <summary>
    /// Sorts that different unordered program steps are ordered first by retention
    /// and then by the type of the program step
    /// </summary>
    private static int Sorter(IProgramStep stepA, IProgramStep stepB)
    {
      int order;
      if (stepA.Retention.HundredthSeconds == stepB.Retention.HundredthSeconds)
      {
        if (stepA.GetType() == stepB.GetType())
        {
          // Hash codes are only a tie-breaker to get a stable order between the two lists. Two
          // different symbols with the same hash could still sort differently in each list.
          order = GetPropertyHashCode(stepA).CompareTo(GetPropertyHashCode(stepB));
        }
        else
        {
          order = ProgramStepOrder(stepA).CompareTo(ProgramStepOrder(stepB));
        }
      }
      else
      {
        order = stepA.Retention.HundredthSeconds.CompareTo(stepB.Retention.HundredthSeconds);
      }
      return order;
    }

    /// <summary>
    /// Determines the program step order on the type of program step
    /// </summary>
    private static int ProgramStepOrder(IProgramStep step)
    {
      // Assignments sort before ramps, and ramps before commands. Any other step type gets 10 and
      // sorts last.
      int order = 10;
      if (step as IPropertyAssignmentStep != null)
      {
        order = -1;
      }
      else if (step as IRampStep != null)
      {
        order = 0;
      }
      else if (step as ICommandStep != null)
      {
        order = 1;
      }
      return order;
    }

    /// <summary>
    /// Used to sort list of prgram step.
    /// </summary>
    private static int GetPropertyHashCode(IProgramStep step)
    {
      int? hashCode = null;
      IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
      IRampStep ramp = step as IRampStep;
      ICommandStep command = step as ICommandStep;

      if (assignment != null)
      {
        hashCode = assignment.Property.GetHashCode();
      }
      else if (ramp != null)
      {
        hashCode = ramp.StartValue.Property.GetHashCode();
      }
      else if (command != null)
      {
        hashCode = command.Command.GetHashCode();
      }
      // Step types that are not an assignment, ramp or command get 0.
      return hashCode.GetValueOrDefault();
    }

    /// <summary>
    /// Checks if one of the command is used in one of the
    /// </summary>
    public static bool IsUsedAtLeastInOnePGM(CompareProgramEventHandlerArgs args, List<ICommand> commands)
    {
      // Returns true if either program uses any of the listed commands.
      return commands.Exists(delegate(ICommand item) { return IsUsed(args.RunContext(1), item); }) ||
        commands.Exists(delegate(ICommand item) { return IsUsed(args.RunContext(2), item); });
    }

    #endregion

    #region - - - - Extracting Information - - - -

    /// <summary>
    /// Convert IProgramSteps to IProgramStep[] for easy use of Array search functions
    /// </summary>
    private static IProgramStep[] ConvertPgmSteps(IProgramSteps steps)
    {
      IProgramStep[] programSteps = new IProgramStep[steps.Count];
      for (int i = 0; i < steps.Count; ++i)
      {
        // The steps are copied into an array so that the Array.Exists and TrueForAll predicates
        // can be used.
        programSteps[i] = (IProgramStep)steps[i];
      }
      return programSteps;
    }

    /// <summary>
    /// Builds a qualified symbol name.
    /// </summary>
    internal static string BuildQualifiedSymbolName(ISymbol property, ISymbol stopSymbol)
    {
      StringBuilder qualifiedName = new StringBuilder();
      qualifiedName.Append(property.Name);
      ISymbol owner = property.Owner;
      // The walk up the owners stops at stopSymbol, so names are given relative to the device. The
      // cap of 100 levels guards against a cyclic owner chain.
      for (int i = 0; owner != null && owner != stopSymbol && i < 100; owner = owner.Owner, ++i)
      {
        qualifiedName.Insert(0, owner.Name + ".");
      }
      return qualifiedName.ToString();
    }

    /// <summary>
    /// If the pgm contain only connect, disconnect commands and communikation constraints.
    /// </summary>
    internal static bool IsOnlyConnectDisconnect(PreflightEventArgs pgmContext)
    {
      // Starts at false so that an empty program does not count as connect/disconnect-only.
      bool result = false;
      foreach (IProgramStep step in pgmContext.RunContext.ProgramSteps)
      {
        // Any broadcast or ramp means the program does more than connect or disconnect.
        if (step as IBroadcastStep != null || step as IRampStep != null)
        {
          result = false;
          break;
        }
        else if (step as ICommandStep != null)
        {
          if ((step as ICommandStep).Command.Name == "Connect" ||
              (step as ICommandStep).Command.Name == "Disconnect")
          {
            result = true;
          }
          else
          {
            result = false;
            break;
          }
        }
        else if (step as IPropertyAssignmentStep != null)
        {
          if ((step as IPropertyAssignmentStep).Property.Name == "Connected")
          {
            result = true;
          }
          else
          {
            result = false;
            break;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Cheks if the pgm is empty
    /// </summary>
    /// <param name="pgmContext">Run context</param>
    internal static bool IsEmptyPGM(PreflightEventArgs pgmContext)
    {
      // Counts only the four known step types. A program made only of other step kinds is treated
      // as empty.
      return !Array.Exists(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps),
        delegate(IProgramStep step)
        {
          return step as IBroadcastStep != null || step as IRampStep != null || step as ICommandStep != null ||
            step as IPropertyAssignmentStep != null;
        });
    }

    /// <summary>
    /// Checks if command is a inject broadcast command.
    /// </summary>
    private static bool IsInjectBroadcast(IProgramStep step)
    {
      bool isInject = false;
      IBroadcastStep broadcast = step as IBroadcastStep;
      if (broadcast != null)
      {
        isInject = broadcast.Broadcast == global::Mivotor.Torrerix.Symbols.Broadcast.StartAcq ||
          broadcast.Broadcast == global::Mivotor.Torrerix.Symbols.Broadcast.StartAcqAndRun;

      }
      return isInject;
    }

    /// <summary>
    /// Cehks of the program has a inject broadcast command
    /// </summary>
    private static bool HasInjectBroadcast(PreflightEventArgs pgmContext)
    {
      return Array.Exists(ConvertPgmSteps(pgmContext.RunContext.ProgramSteps),
        delegate(IProgramStep step)
        {
          bool isInject = false;
          IBroadcastStep broadcast = step as IBroadcastStep;
          if (broadcast != null)
          {
            isInject = broadcast.Broadcast == global::Mivotor.Torrerix.Symbols.Broadcast.StartAcq ||
              broadcast.Broadcast == global::Mivotor.Torrerix.Symbols.Broadcast.StartAcqAndRun;

          }
          return isInject;
        });
    }

    /// <summary>
    /// Iterates through all commands and returns the last values assign for the property and run context.
    /// If no value is assigned, null is returned.
    /// </summary>
    internal static double? GetValue(IRunContext runContext, IDoubleProperty property)
    {
      double? value = null;
      foreach (IProgramStep iProgramStep in runContext.ProgramSteps)
      {
        IPropertyAssignmentStep step = iProgramStep as IPropertyAssignmentStep;
        if (step != null && step.Property == property)
        {
          // The last assignment in step order wins. A null value in a later assignment overwrites
          // an earlier non-null one.
          value = (step.Value as IDoublePropertyValue).Value;
        }
      }
      return value;
    }

    /// <summary>
    /// Iterates through all commands and returns the last values assign for the property and run context.
    /// If no value is assigned, null is returned.
    /// </summary>
    internal static int? GetValue(IRunContext runContext, IIntProperty property)
    {
      int? value = null;
      foreach (IProgramStep iProgramStep in runContext.ProgramSteps)
      {
        IPropertyAssignmentStep step = iProgramStep as IPropertyAssignmentStep;
        if (step != null && step.Property == property)
        {
          value = (step.Value as IIntPropertyValue).Value;
        }
      }
      return value;
    }

    /// <summary>
    /// Checks if the command has been used. If it was assigned the value is returned. If no value is assigned
    /// the current value if the device is returned
    /// </summary>
    internal static int GetPgmOrActualValue(IRunContext runContext, IIntProperty property)
    {
      int? value = GetValue(runContext, property);
      if (value == null)
      {
        value = property.Value.GetValueOrDefault();
      }
      return value.Value;
    }

    /// <summary>
    /// Checks if the command has been used. If it was assigned the value is returned. If no value is assigned
    /// the current value if the device is returned
    /// </summary>
    internal static double GetPgmOrActualValue(IRunContext runContext, IDoubleProperty property)
    {
      double? value = GetValue(runContext, property);
      if (value == null)
      {
        value = property.Value.GetValueOrDefault();
      }
      return value.Value;
    }

    /// <summary>
    /// Checks if a parameter value is set to a certain value which is defined in the XML.
    /// </summary>
    internal static bool IsCommandParameterValueAssigned(
      IRunContext pgmContext, ICommand command, string parameter, int desiredValue)
    {
      bool result = false;
      foreach (IProgramStep iProgramStep in pgmContext.ProgramSteps)
      {
        ICommandStep step = iProgramStep as ICommandStep;
        if (step != null && step.Command == command)
        {
          IParameter param = step.Command.FindParameter(parameter);
          if (param != null)
          {
            IParameterValue value = step.ParameterValue(param);
            if (value != null)
            {
              IIntParameterValue intValue = value as IIntParameterValue;
              if (intValue != null && intValue.Value != null)
              {
                // The last matching command step decides the result. Steps whose parameter is
                // missing or null leave the earlier result as it was.
                result = intValue.Value == desiredValue;
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Checks if an property was used at least one time. Both assignments and rams are checked.
    /// </summary>
    internal static bool IsUsed(IRunContext pgmContext, IProperty property)
    {
      return Array.Exists(ConvertPgmSteps(pgmContext.ProgramSteps),
        delegate(IProgramStep step)
        {
          IPropertyAssignmentStep assignment = step as IPropertyAssignmentStep;
          IRampStep ramp = step as IRampStep;
          // A ramp counts as use through its start value's property. Ramps assume that the start
          // and end refer to the same property.
          return assignment != null && assignment.Property == property || ramp != null && ramp.StartValue.Property == property;
        });
    }

    /// <summary>
    /// Checks if a command was used at least one time.
    /// </summary>
    internal static bool IsUsed(IRunContext pgmContext, ICommand command)
    {
      return Array.Exists(ConvertPgmSteps(pgmContext.ProgramSteps),
        delegate(IProgramStep item) { return IsUsed(item, command); });
    }

    /// <summary>
    /// Checks if a certain command is used.
    /// </summary>
    internal static bool IsUsed(IProgramStep step, ICommand command)
    {
      ICommandStep cmd = step as ICommandStep;
      return cmd != null && cmd.Command == command;
    }

    /// <summary>
    /// Checks if a broadcast command is in the pgm.
    /// </summary>
    internal static bool IsUsed(IRunContext pgmContext, Mivotor.Torrerix.Symbols.Broadcast type)
    {
      return Array.Exists(ConvertPgmSteps(pgmContext.ProgramSteps),
        delegate(IProgramStep step)
        {
          IBroadcastStep cmd = step as IBroadcastStep;
          return cmd != null && cmd.Broadcast == type;
        });
    }

    /// <summary>
    /// Fills a chromatogram object given a and information
    /// </summary>
    private static bool FillRamp(PreflightEventArgs pgmContext, IDoubleProperty property, Chromatogram ramp)
    {
      int numOfRamps = 0;

      double? value = GetValue(pgmContext.RunContext, property);
      if (value != null)
      {
        // A plain assignment takes precedence over ramps. It is modelled as one flat ramp that
        // runs for the whole program time.
        ramp.Add(new Ramp(TimeSpan.FromMinutes(pgmContext.RunContext.ProgramTime.Minutes), value.Value, value.Value));
        ++numOfRamps;
      }
      else
      {
        foreach (IProgramStep iProgramStep in pgmContext.RunContext.ProgramSteps)
        {
          IRampStep step = iProgramStep as IRampStep;
          if (step != null && step.StartValue.Property == property)
          {
            IDoublePropertyValue start = step.StartValue as IDoublePropertyValue;
            IDoublePropertyValue end = step.EndValue as IDoublePropertyValue;

            ramp.Add(new Ramp(TimeSpan.FromMinutes(step.Duration.Minutes),
              start.Value ?? 0, end.Value ?? 0));

            ++numOfRamps;
          }
        }
      }
      return numOfRamps > 0;
    }

    /// <summary>
    /// Finds all the probe times for the two properties
    /// </summary>
    private static double[] FindProbeTimes(PreflightEventArgs pgmContext, IDoubleProperty first, IDoubleProperty second)
    {
      List<double> times = new List<double>();

      //The method could start off with a ramp
      times.Add(0);
      foreach (IProgramStep iProgramStep in pgmContext.RunContext.ProgramSteps)
      {
        double? time = null;
        IRampStep ramp = iProgramStep as IRampStep;

        if (ramp != null)
        {
          if (ramp.StartValue.Property == first || ramp.StartValue.Property == second)
          {
            time = ramp.Retention.Minutes;
          }
        }

        if (time != null)
        {
          AddNotPreviouslySet(times, time.Value);
        }
      }
      // The program end is added last. For example, ramps at 0, 2 and 2 with an end of 5 give the
      // times [0, 2, 5].
      AddNotPreviouslySet(times, pgmContext.RunContext.ProgramTime.Minutes);

      return times.ToArray();
    }

    private static void AddNotPreviouslySet(List<double> list, double value)
    {
      // Only the last entry is compared, so a time is skipped only when it repeats the one just
      // before it. Times that come back later in the list are added again.
      if (list[list.Count - 1] != value)
      {
        list.Add(value);
      }
    }

    private static int GetNamedValueIndex(INamedIntList namedList, int searchValue)
    {
      int index = 0;
      bool found = false;
      foreach (INamedInt item in namedList)
      {
        if (item.Value == searchValue)
        {
          found = true;
          break;
        }
        ++index;
      }
      if (!found)
      {
        // Throws when one of the valid mode values is not among the named values of the mode type.
        // A caller passing a bad index makes the preflight throw instead of audit.
        throw new System.Exception("GetNamedValueIndex: Index not found.");
      }
      return index;
    }

    /// <summary>
    /// Returns always the retention time. If a initial time is present a 0 is returned.
    /// </summary>
    /// <param name="retention">retention times</param>
    public static double GetPositiveRetentionTime(RetentionTime retention)
    {
      double retTime;
      // Any negative minutes, including the initial marker, are clamped to 0.
      if (retention.Minutes >= 0)
      {
        retTime = retention.Minutes;
      }
      else
      {
        retTime = 0;
      }

      return retTime;
    }

    /// <summary>
    /// Checks if the method can be downloaded depending on the operation mode.
    /// </summary>
    public static bool DownloadNotAllowed(StatusManager status, PreflightEventArgs pgmContext)
    {
      // In manual mode the GC has to be idle. In automatic mode NotReady is also accepted.
      return pgmContext.RunContext.IsManual
        ? status.GetGCStatus().RunState != RunStateEnum.Idle
        : status.GetGCStatus().RunState != RunStateEnum.Idle &&
        status.GetGCStatus().RunState != RunStateEnum.NotReady;
    }

    #endregion
  }
}
