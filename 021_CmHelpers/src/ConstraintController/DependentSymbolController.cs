using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Mivotor.Torrerix.Symbols;

using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
  /// <summary>
  /// This controller ensures that a set of symbols (properties or commands, the dependent symbols) is active, when another 
  /// symbol (the master symbol) is active  
  /// </summary>
  public class DependentSymbolController : AbstractConstraintController
  {
    /// <summary>
    /// The master symbol whose presence in a step group makes the dependents required.
    /// </summary>
    private ISymbol m_Master;
    /// <summary>
    /// Symbols that must appear wherever the master appears; order decides which missing one is
    /// reported first.
    /// </summary>
    private List<ISymbol> m_Dependents;
    /// <summary>
    /// Dependent properties mapped to the values they are compared against; empty unless the
    /// dictionary constructor is used.
    /// </summary>
    private IDictionary<IProperty, object[]> m_DependentPropertiesWithValue;

    /// <summary>
    /// Creates a new DependentSymbolController
    /// </summary>
    /// <param name="master">The master symbol</param>
    /// <param name="dependents">A symbol or a set of symbols, which will be controlled for the case the master symbol is changed</param>
    public DependentSymbolController(ISymbol master, params ISymbol[] dependents)
    {
      // The params array is copied, so later changes to the caller's array do not affect the
      // controller.
      Init(master, new List<ISymbol>(dependents));
    }

    /// <summary>
    /// Creates a new DependentSymbolController
    /// </summary>
    /// <param name="master">The master symbol</param>
    /// <param name="dependents">An enummeration of symbols, which will be controlled for the case the master symbol is changed</param>
    public DependentSymbolController(ISymbol master, IEnumerable<ISymbol> dependents)
    {
      // The enumeration is read once here; a lazy sequence is evaluated at construction time.
      Init(master, new List<ISymbol>(dependents));
    }

    /// <summary>
    /// Creates a new DependentSymbolController
    /// </summary>
    /// <param name="master">The master symbol</param>
    /// <param name="dependents">A set of symbols (as IProperty), which will be controlled for the case the master symbol is changed, each symbol with a set of possible values</param>
    public DependentSymbolController(ISymbol master, IDictionary<IProperty, object[]> dependents)
    {
      if (master == null)
        throw new ArgumentNullException("master");

      if (dependents == null)
        throw new ArgumentNullException("dependents");

      m_Master = master;
      m_Dependents = new List<ISymbol>();
      // The caller's dictionary is kept by reference, so later changes to it change what is
      // checked.
      m_DependentPropertiesWithValue = dependents;

      // Null keys and repeated keys are skipped, so the dependent list stays free of nulls and
      // duplicates.
      foreach (var item in dependents)
      {
        if (item.Key != null && !m_Dependents.Contains(item.Key))
          m_Dependents.Add(item.Key);
      }

      // Same defaults as Init, since this constructor does not call it.
      FailOnManualExecution = false;
      FailOnSemanticCheck = true;
      ExecuteCheckOnEachTimeStep = true;
    }

    /// <summary>
    /// If true the checks are executed on each set of program steps (between the synchosteps). The default value is true.
    /// 
    /// For example how many sets of program steps exist: 
    /// 
    /// 0.0 Min Pr_A = 1
    /// 1.0 Min Pr_A = 2  Pr_A = 3
    /// 2.0 Min Pr_A = 4
    /// 3.0 Min STOP
    /// 
    ///  4 sets exist.
    /// </summary>
    public bool ExecuteCheckOnEachTimeStep
    {
      get;
      set;
    }

    /// <summary>
    /// If not set, an errormessage depending on the type of the symbols will be created.
    /// Expectiosn of the format:
    /// The message should contain exactly two {0} placeholders. The first placeholder is used for the symbols which
    /// are not set, the second placeholder is used for the dependet master symbol.
    /// </summary>
    public string CustomErrorMessage
    {
      get;
      set;
    }

    /// <summary>
    /// Shared by the list constructors; the value map stays empty, so only presence is checked.
    /// </summary>
    private void Init(ISymbol master, List<ISymbol> dependents)
    {
      if (master == null)
        throw new ArgumentNullException("master");

      if (dependents == null)
        throw new ArgumentNullException("dependents");

      m_Master = master;
      m_Dependents = dependents;
      m_DependentPropertiesWithValue = new Dictionary<IProperty, object[]>();

      FailOnManualExecution = false;
      FailOnSemanticCheck = true;
      ExecuteCheckOnEachTimeStep = true;
    }

    /// <summary>
    /// Derived from the master on every access; null when the master is neither property nor
    /// command, which disables events and reporting.
    /// </summary>
    private IDevice Device
    {
      get
      {
        IProperty eProp = m_Master as IProperty;
        if (eProp != null)
          return eProp.Device;

        ICommand eCom = m_Master as ICommand;
        if (eCom != null)
          return eCom.Device;

        return null;
      }
    }

    internal override void AttachToEvents()
    {
      // With no device there is nothing to subscribe to, so the controller never runs.
      if (Device != null)
        Device.OnPreflightEnd += Device_OnPreflightEnd;
    }

    internal override void DetachFromEvents()
    {
      if (Device != null)
        Device.OnPreflightEnd -= Device_OnPreflightEnd;
    }

    /// <summary>
    /// Returns the first dependent, in list order, that was not seen in the step group, or null
    /// when all are present.
    /// </summary>
    protected internal ISymbol FirstInactiveSymbol(List<ISymbol> activeSymbols)
    {
      foreach (var dependent in m_Dependents)
      {
        if (activeSymbols.Find(elem => (elem == dependent)) == null)
          return dependent;
      }
      return null;
    }

    /// <summary>
    /// Returns the first mapped property that is missing or whose assigned value matches no
    /// entry of its value array; null when all pass.
    /// </summary>
    protected internal ISymbol FirstInactiveSymbol(Dictionary<IProperty, IPropertyValue> activeSymbolsWithValue)
    {
      foreach (var dependentProperty in m_DependentPropertiesWithValue)
      {
        //if the symbol in dependent is not behind any of the active symbols, error
        if (!activeSymbolsWithValue.ContainsKey(dependentProperty.Key))
          return dependentProperty.Key;

        // check if value is sane
        IPropertyValue dependentValue = activeSymbolsWithValue[dependentProperty.Key];
        // Only double and int values are compared; other value kinds and values without a number
        // pass as present.
        IDoublePropertyValue dependentNumDoubleValue = dependentValue as IDoublePropertyValue;
        IIntPropertyValue dependentNumIntValue = dependentValue as IIntPropertyValue;

        // An empty value array means only presence is checked.
        bool anyValueMatches = false;
        bool anyValueDiffers = false;
        foreach (var valueSet in dependentProperty.Value)
        {
          // in the case that the used property assignment contains an explicit unit
          // convert the double or int to the unit in the array of the double or then its an string
          // compare the converted values with the values of the array
          if (dependentNumDoubleValue != null)
          {
            if (dependentNumDoubleValue.Value.HasValue)
            {
              if (ParamValuesDiffer(dependentProperty.Key, valueSet, dependentNumDoubleValue.Value.Value))
                anyValueDiffers = true;
              else
                anyValueMatches = true;
            }
          }
          if (dependentNumIntValue != null)
          {
            if (dependentNumIntValue.Value.HasValue)
            {
              if (ParamValuesDiffer(dependentProperty.Key, valueSet, dependentNumIntValue.Value.Value))
                anyValueDiffers = true;
              else
                anyValueMatches = true;
            }
          }
        }
        if (anyValueDiffers && !anyValueMatches)
          return dependentProperty.Key;
      }
      return null;
    }

    /// <summary>
    /// Reports at most one error per call; a missing symbol is found before a wrong value.
    /// </summary>
    protected internal void ReportAnyErrors(List<ISymbol> activeSymbols, Dictionary<IProperty, IPropertyValue> activeSymbolsWithValue)
    {
      //check for not set symbols
      ISymbol notActiveSymbol = FirstInactiveSymbol(activeSymbols);
      // The value check runs only when every dependent is present.
      if (notActiveSymbol == null)
        notActiveSymbol = FirstInactiveSymbol(activeSymbolsWithValue);

      if (notActiveSymbol != null && Device != null)
        ReportError(Device, BuildErrorMessage(notActiveSymbol));
    }

    protected internal string BuildErrorMessage(ISymbol symbol)
    {
      string errorMsg = String.Empty;

      IProperty notActiveProperty = symbol as IProperty;
      ICommand notActiveCommand = symbol as ICommand;
      // A custom message replaces both built-in texts; argument 0 is the dependent, argument 1 the
      // master.
      if (!String.IsNullOrEmpty(CustomErrorMessage))
      {
        errorMsg = String.Format(CultureInfo.CurrentCulture, CustomErrorMessage,
          PreflightHelper.BuildQualifiedSymbolName(symbol, Device),
          PreflightHelper.BuildQualifiedSymbolName(m_Master, Device));
        return errorMsg;
      }

      if (notActiveProperty != null)
        errorMsg = String.Format(CultureInfo.CurrentCulture, ConstraintMessages.ErrorDependentPropertyNotSet,
          PreflightHelper.BuildQualifiedSymbolName(symbol, Device),
          PreflightHelper.BuildQualifiedSymbolName(m_Master, Device));
      else if (notActiveCommand != null)
        errorMsg = String.Format(CultureInfo.CurrentCulture, ConstraintMessages.ErrorDependentCommandNotExecuted,
          PreflightHelper.BuildQualifiedSymbolName(symbol, Device),
          PreflightHelper.BuildQualifiedSymbolName(m_Master, Device));

      // Empty when the symbol is neither property nor command.
      return errorMsg;
    }

    private void Device_OnPreflightEnd(PreflightEventArgs args)
    {
      CheckConstraint(args.RunContext);
    }

    /// <summary>
    /// Collects the symbols of each step group and checks the dependents only for groups where the
    /// master occurs.
    /// </summary>
    private void CheckConstraint(IRunContext runContext)
    {
      if (ExecuteChecks(runContext))
      {
        bool masterFound = false;

        // a list which finds out whether the dependent is active by unique symbols, e.g. a simple command
        List<ISymbol> activeSymbols = new List<ISymbol>();

        // a dictionary to check whether the dependent is active by unique symbols, e.g. a valve position
        // here the dependent and its value (the symbol of the property assignment step) are important
        Dictionary<IProperty, IPropertyValue> activeSymbolsWithValue = new Dictionary<IProperty, IPropertyValue>();

        // does not look into the correct order of the program steps, 
        // just checks for the needed steps, overwrites duplicated steps
        foreach (IProgramStep step in runContext.ProgramSteps)
        {
          // Sync steps invoke the mentioned check
          if (step is ISyncStep && ExecuteCheckOnEachTimeStep)
          {
            // Example: "0.0 Min Master=1, Dep=2" then a sync step reports nothing; a group with
            // the master but no Dep reports Dep.
            if (masterFound)
              ReportAnyErrors(activeSymbols, activeSymbolsWithValue);
            // clear all collections, to collect data for next step
            activeSymbols.Clear();
            // Both collections and the flag are reset so each group is judged on its own steps.
            activeSymbolsWithValue.Clear();
            masterFound = false;
            // do not process further
            continue;
          }

          IPropertyAssignmentStep propertyStep = step as IPropertyAssignmentStep;
          IRampStep rampStep = step as IRampStep;
          ICommandStep commandStep = step as ICommandStep;

          if (propertyStep != null)
          {
            if (propertyStep.Property == m_Master)
              masterFound = true;
            // is property part of dependent property? yes -> collect
            if (m_Dependents.Find(elem => (elem == propertyStep.Property)) != null)
            {
              activeSymbols.Add(propertyStep.Property);
              // A later assignment of the same property replaces the earlier value, so only the
              // last value in a group is compared.
              if (activeSymbolsWithValue.ContainsKey(propertyStep.Property))
                activeSymbolsWithValue[propertyStep.Property] = propertyStep.Value;
              else
                activeSymbolsWithValue.Add(propertyStep.Property, propertyStep.Value);
            }
          }
          else if (rampStep != null)
          {
            // A ramp counts by its start value only.
            if (rampStep.StartValue.Property == m_Master)
              masterFound = true;
            // is start value of ramp (= assignment) part of dependent property? yes -> collect
            if (m_Dependents.Find(elem => (elem == rampStep.StartValue.Property)) != null)
            {
              activeSymbols.Add(rampStep.StartValue.Property);
              if (activeSymbolsWithValue.ContainsKey(rampStep.StartValue.Property))
                activeSymbolsWithValue[rampStep.StartValue.Property] = rampStep.StartValue;
              else
                activeSymbolsWithValue.Add(rampStep.StartValue.Property, rampStep.StartValue);
            }
          }
          else if (commandStep != null)
          {
            if (commandStep.Command == m_Master)
              masterFound = true;
            // is command part of dependent commands? yes -> collect
            if (m_Dependents.Find(elem => (elem == commandStep.Command)) != null)
              activeSymbols.Add(commandStep.Command);
          }
        }

        // if sync steps are not checked, check it after the program steps
        if (!ExecuteCheckOnEachTimeStep)
        {
          if (masterFound)
            ReportAnyErrors(activeSymbols, activeSymbolsWithValue);
        }
      }
    }
  }
}
