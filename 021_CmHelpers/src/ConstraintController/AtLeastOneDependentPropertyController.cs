/*
 * Runs when the trigger property's device ends preflight and checks the dependent properties
 * wherever the trigger property is assigned the given value, or any value if that value is null.
 * If no dependent was assigned, each dependent is reported as not set. If dependents with allowed
 * values were assigned, at least one of them must hold one of its allowed values. CheckConstraint
 * walks the program steps, keeping the latest trigger value and the latest value of each
 * dependent. It evaluates them at each sync step or once after the last step, depending on
 * ExecuteCheckOnEachTimeStep, and ReportAnyErrors turns the result into messages through
 * IncorrectValues and BuildErrorMessage.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

using Mivotor.Torrerix.Symbols;
using System.ComponentModel;

namespace CmHelpers.ConstraintController {
  /// <example>
  /// psp1.State = On
  /// psp2.Flow = [1.0, 2.0]
  /// multiConstraintController = AtLeastOneDependentPropertyController(psp1.State, On, psp2.Flow)
  /// ... must "check" that Flow is [1.0, 2.0] when psp1.State is On
  /// </example>
  public class AtLeastOneDependentPropertyController : AbstractConstraintController {
    /// <summary>
    /// Trigger property; its device's OnPreflightEnd drives the check.
    /// </summary>
    private IProperty m_Property;
    /// <summary>
    /// Trigger value; null means any assigned value triggers the check.
    /// </summary>
    private object m_PropertyValue;
    /// <summary>
    /// Maps each dependent property to its allowed values; a null array means the dependent only
    /// has to be assigned. The dictionary constructor stores the caller's instance, so later
    /// changes to it affect the checks.
    /// </summary>
    private Dictionary<IProperty, object[]> m_DependentPropertiesAndValues;
    /// <summary>
    /// 
    /// </summary>
    /// <param name="property"></param>
    /// <param name="propertyValue"></param>
    /// <param name="dependentProperties">may be null</param>
    public AtLeastOneDependentPropertyController(IProperty property,
                                       object propertyValue,
                                       IEnumerable<IProperty> dependentProperties) {
      Init(property, propertyValue, dependentProperties);
    }

    public AtLeastOneDependentPropertyController(IProperty property,
                                       object propertyValue,
                                       params IProperty[] dependentProperties) {
      Init(property, propertyValue, (IEnumerable<IProperty>)dependentProperties);
    }

    public AtLeastOneDependentPropertyController(IProperty property,
                                       object propertyValue,
                                       Dictionary<IProperty, object[]> dependentPropertiesAndValues) {
      Init(property, propertyValue, dependentPropertiesAndValues);
    }

    /// <summary>
    /// Execute the check once when the condition occurs for the first time. (default)
    /// Otherwise the check is executed on all steps following the one where we set the property
    /// </summary>
    public bool ExecuteCheckOnEachTimeStep { get; set; }

    #region Init methods
    /// <summary>
    /// Turns a plain list into presence-only dependents. A property listed twice makes
    /// Dictionary.Add throw ArgumentException.
    /// </summary>
    private void Init(IProperty property,
                                       object propertyValue,
                                       IEnumerable<IProperty> dependentProperties) {
      if (dependentProperties == null) {
        throw new ArgumentNullException("dependentProperties");
      }

      Dictionary<IProperty, object[]> dependentPropertiesAndValues = new Dictionary<IProperty, object[]>();
      foreach (IProperty dependentProperty in dependentProperties) {
        dependentPropertiesAndValues.Add(dependentProperty, null);
      }
      Init(property, propertyValue, dependentPropertiesAndValues);
    }

    private void Init(IProperty property,
                                       object propertyValue,
                                       Dictionary<IProperty, object[]> dependentPropertiesAndValues) {
      // The trigger value and every allowed dependent value must be int, enum, double or string,
      // the types GetValueFromPropertyStep and ParamValuesDiffer handle. Any other type throws
      // InvalidEnumArgumentException at construction instead of during preflight.
      if (property == null) throw new ArgumentNullException("property");
      if (dependentPropertiesAndValues == null) throw new ArgumentNullException("dependentPropertiesAndValues");
      // property value must be enum, int, double, string
      if (propertyValue != null && !(propertyValue is int) && !(propertyValue.GetType().IsEnum)
          && !(propertyValue is Double) && !(propertyValue is string)) {
        throw new InvalidEnumArgumentException(Properties.ConstraintMessages.UnsupportedEnumerationType);
      }
      m_Property = property;
      m_PropertyValue = propertyValue;
      m_DependentPropertiesAndValues = dependentPropertiesAndValues;
      foreach (Object[] dependentPropValues in m_DependentPropertiesAndValues.Values) {
        if (dependentPropValues != null) {
          foreach (Object dependentPropValue in dependentPropValues) {
            // dependent Property values must be enum, int, double, string
            if (!(dependentPropValue is int) && !(dependentPropValue.GetType().IsEnum) 
                && !(dependentPropValue is Double) && !(dependentPropValue is string)) {
              throw new InvalidEnumArgumentException(Properties.ConstraintMessages.UnsupportedEnumerationType);
            }
          }
        }
      }
      FailOnManualExecution = false; // this should be disabled in Manual mode, because only the set of steps within schedule 
      // may be considered
      FailOnSemanticCheck = true;//yes, we want to validate also state before ready was checked
      // Defaults to checking at every sync step; set it to false to check once after the last
      // step.
      ExecuteCheckOnEachTimeStep = true;
    }
    #endregion

    #region internal Implementation

    internal override void AttachToEvents() {
      if (m_Property != null) {
        m_Property.Device.OnPreflightEnd +=
          new Mivotor.Torrerix.Symbols.PreflightEventHandler(Device_OnPreflightEnd);
      }
    }

    internal override void DetachFromEvents() {
      if (m_Property != null) {
        m_Property.Device.OnPreflightEnd -=
          new Mivotor.Torrerix.Symbols.PreflightEventHandler(Device_OnPreflightEnd);
      }
    }

    /// <summary>
    /// Answers whether at least one of the controlled property has unexpected value
    /// </summary>
    private IProperty FirstIncorrectValue(Dictionary<IProperty, object> activeProperties, out object[] expectedValues) {
      expectedValues = null;
      foreach (KeyValuePair<IProperty, object[]> keyValuePair in m_DependentPropertiesAndValues) {
        object configValue;
        if (keyValuePair.Value != null
          && activeProperties.TryGetValue(keyValuePair.Key, out configValue)
          && configValue != null) {
          // compare values
          bool foundAMatch = false;
          foreach (Object propValue in keyValuePair.Value) {
            if (!ParamValuesDiffer(keyValuePair.Key, propValue, configValue)) {
              foundAMatch = true;
              break;
            }
          }
          if (!foundAMatch) {
            expectedValues = keyValuePair.Value;
            return keyValuePair.Key;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Only dependents that have allowed values and a recorded non-null value take part. The first
    /// of them that holds any allowed value empties the result and ends the loop, so one match
    /// satisfies the whole constraint; otherwise every dependent that took part is returned with
    /// its allowed values. Example: A allows [1,2] and holds 3, and B allows [5] and holds 5, which
    /// gives no errors; if B held 6, both A and B would be returned. Presence-only dependents never
    /// appear here.
    /// </summary>
    private Dictionary<IProperty, object[]> IncorrectValues(Dictionary<IProperty, object> activeProperties) {
      Dictionary<IProperty, object[]> incorrectValues = new Dictionary<IProperty, object[]>();
      foreach (KeyValuePair<IProperty, object[]> keyValuePair in m_DependentPropertiesAndValues) {
        object configValue;
        
        if (keyValuePair.Value != null
          && activeProperties.TryGetValue(keyValuePair.Key, out configValue)
          && configValue != null) {
          // compare values
          bool foundAMatch = false;
          foreach (Object propValue in keyValuePair.Value) {
            if (!ParamValuesDiffer(keyValuePair.Key, propValue, configValue)) {
              incorrectValues.Clear();// found that all property conditions are matching 
              return incorrectValues;
            }
          }
          if (!foundAMatch && !incorrectValues.ContainsKey(keyValuePair.Key)) {
            incorrectValues.Add(keyValuePair.Key, keyValuePair.Value);
          }
        }
      }
      return incorrectValues;
    }

    /// <summary>
    /// An empty set means no dependent was assigned, so each dependent gets its own not-set error.
    /// Otherwise only valued mismatches are reported, so when only presence-only dependents were
    /// assigned, no error results.
    /// </summary>
    private void ReportAnyErrors(Dictionary<IProperty, object> activeProperties) {
      // create errors for missing dependent properties
      if (activeProperties != null && activeProperties.Count == 0) {
        foreach (KeyValuePair<IProperty, object[]> keyValuePair in m_DependentPropertiesAndValues) {
          ReportError(m_Property.Device, BuildErrorMessage(keyValuePair.Key, null));
        }
      } else {
        // create errors for dependent properties with incorrect values
        foreach (KeyValuePair<IProperty, object[]> keyValuePair in IncorrectValues(activeProperties)) {
          ReportError(m_Property.Device, BuildErrorMessage(keyValuePair.Key, keyValuePair.Value));
        }
      }
    }

    /// <summary>
    /// Allowed values are joined with commas inside brackets using each value's ToString, for
    /// example ints 1 and 2 give [1,2]. A null array selects the not-set message, and a null
    /// trigger value selects the form that omits it. A null property yields an empty string.
    /// </summary>
    private string BuildErrorMessage(IProperty property, object[] expectedValues) {
      string message = String.Empty;
      if (property != null) {
        if (expectedValues != null) {
          StringBuilder valBuilder = new StringBuilder("[", (expectedValues.Length * 2) + 2);
          for (int i = 0; i < expectedValues.Length; i++) {
            valBuilder.Append(expectedValues[i]);
            if (i < expectedValues.Length - 1) valBuilder.Append(",");
          }
          valBuilder.Append("]");

          if (m_PropertyValue == null) {
            message = String.Format(CultureInfo.CurrentCulture,
              Properties.ConstraintMessages.ErrorDependentPropertyValueIncorrectWhatever,
              PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
              valBuilder,
              PreflightHelper.BuildQualifiedSymbolName(m_Property, m_Property.Device));
          } else {
            message = String.Format(CultureInfo.CurrentCulture,
              Properties.ConstraintMessages.ErrorDependentPropertyValueIncorrect,
              PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
              valBuilder,
              PreflightHelper.BuildQualifiedSymbolName(m_Property, m_Property.Device),
              m_PropertyValue);
          }
        } else {
          message = String.Format(CultureInfo.CurrentCulture,
            Properties.ConstraintMessages.ErrorDependentPropertyNotSet,
            PreflightHelper.BuildQualifiedSymbolName(property, property.Device),
            PreflightHelper.BuildQualifiedSymbolName(m_Property, m_Property.Device));
        }
      }
      return message;
    }

    private void Device_OnPreflightEnd(PreflightEventArgs args) {
      CheckConstraint(args.RunContext);
    }

    /// <summary>
    /// Validates the condition specified by inputs
    /// </summary>
    /// <param name="runContext"></param>
    private void CheckConstraint(IRunContext runContext) {
      if (ExecuteChecks(runContext)) {
        // configValue holds the latest trigger value read since the last reset, and
        // activeProperties holds the latest value of each assigned dependent. Both persist across
        // sync steps until a check fires.
        object configValue = null;
        Dictionary<IProperty, object> activeProperties = new Dictionary<IProperty, object>();

        foreach (object objStep in runContext.ProgramSteps) {
          ISyncStep syncStep = objStep as ISyncStep;
          IRampStep rampStep = objStep as IRampStep;
          IPropertyAssignmentStep propSetStep = objStep as IPropertyAssignmentStep;

          // A sync step fires a check only if the trigger was assigned and matches, and it then
          // clears both, so the next check needs the trigger assigned again. A non-firing sync
          // step changes nothing, and dependent values keep accumulating. Example: State=On,
          // Flow=3.0, then a sync step, with Flow allowing [1.0,2.0], reports one Flow error and
          // resets.
          if (syncStep != null && ExecuteCheckOnEachTimeStep && configValue != null) {
            // if we are already in the state we were checking for we should validate the condition on all future steps as well ...
            if ((m_PropertyValue == null) || !ParamValuesDiffer(m_Property, m_PropertyValue, configValue)) {
              ReportAnyErrors(activeProperties);
              activeProperties.Clear(); 
              configValue = null;
            }
          } else {
            // check properties of the time step
            IProgramStep pStep = null;
            IProperty targetProp = null;

            // A ramp step counts as an assignment to its start value's property and is read
            // through the ramp step itself.
            if (propSetStep != null) {
              targetProp = propSetStep.Property;
              pStep = propSetStep;
            } else if (rampStep != null) {
              targetProp = rampStep.StartValue.Property;
              pStep = rampStep;
            }

            if (targetProp != null && pStep != null) {
              if (targetProp == m_Property) {
                // Reads the trigger using m_PropertyValue as the type hint, so a null hint falls
                // back to string, then int, then double. There is no else here, so the same
                // property can also be recorded as a dependent below.
                configValue = GetValueFromPropertyStep(pStep, m_PropertyValue);
              }

              object[] dependentPropValues;
              // Every dependent is tracked. Presence-only dependents are stored without a value; for
              // the others the first allowed value fixes the type the step is read as. A later
              // assignment to the same property overwrites an earlier one.
              if (m_DependentPropertiesAndValues.TryGetValue(targetProp, out dependentPropValues)) {
                object dependentValue = (dependentPropValues != null && dependentPropValues.Length > 0)
                  ? GetValueFromPropertyStep(pStep, dependentPropValues[0]) : null;
                if (activeProperties.ContainsKey(targetProp)) {
                  activeProperties[targetProp] = dependentValue;
                } else {
                  activeProperties.Add(targetProp, dependentValue);
                }
              }
            }
          }
        }
        // In check-once mode, the final trigger and dependent values are evaluated a single time.
        // With the flag on, evaluation happens only at sync steps, so this block does nothing.
        if (!ExecuteCheckOnEachTimeStep && configValue != null) {
          if ((m_PropertyValue == null) || !ParamValuesDiffer(m_Property, m_PropertyValue, configValue)) {
            ReportAnyErrors(activeProperties);
          }
        }
      }
    }

    #endregion
  }
}
