using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// This controller provides the ability of checking the relation between two properties.
    /// It supports 2 different type of relations.
    /// 
    /// 1. Property A &lt; Property B
    /// 2. Property A &lt;= Property B
    /// 
    /// Using both properties, all comparisons can be expressed.
    /// </summary>
    public class BinaryConstraintController : AbstractConstraintController
    {
        /// <summary>
        /// Left side of the constraint. Its device is the only one whose preflight end triggers the
        /// check, and errors are reported against that device.
        /// </summary>
        readonly IProperty m_FirstProperty;
        readonly IProperty m_SecondProperty;
        BinaryConstraint m_Constraint;
        /// <summary>
        /// Multiplies the first value to bring it into the second property's unit. It stays 1 when
        /// both units are equal.
        /// </summary>
        double m_ConversionFactor = 1;
        readonly bool m_HandleIntProperties;
        /// <summary>
        /// Precision passed to the double comparison. It is the larger of the two properties' digit
        /// counts, after the first has been adjusted for the conversion factor.
        /// </summary>
        int m_Digits = 0;

        /// <summary>
        /// Holds both properties, in order first then second, so preflight can collect the program
        /// steps that touch either of them.
        /// </summary>
        readonly List<IProperty> m_PropertyList;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="constraint">Constraint that shall be checked.</param>
        BinaryConstraintController( BinaryConstraint constraint )
        {
            m_Constraint = constraint;
            // The list is created before the null check, so every public constructor can add to it
            // after chaining here.
            m_PropertyList = new List<IProperty>( 2 );

            if ( constraint == null )
            {
                throw new ArgumentNullException( "constraint" );
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="first">Property that shall be on the left side of the constraint.</param>
        /// <param name="second">Property that shall be on the right side of the constraint.</param>
        /// <param name="constraint">Constraint that shall be checked.</param>
        /// <remarks>The input properties have to have the same units if they are not of type IntProperty. In this case no unit check will be performed.</remarks>
        public BinaryConstraintController( IIntProperty first, IIntProperty second, BinaryConstraint constraint )
            : this( constraint )
        {
            if ( first == null )
            {
                throw new ArgumentNullException( "first" );
            }

            if ( second == null )
            {
                throw new ArgumentNullException( "second" );
            }

            m_FirstProperty = first;
            m_SecondProperty = second;
            // Selects the int or the double check path in Device_OnPreflightEnd. The path is fixed
            // by which public constructor was used.
            m_HandleIntProperties = true;

            // Runs after both fields are assigned, because CheckInput reads them to work out the
            // units, the conversion factor and the digits.
            CheckInput();

            m_PropertyList.Add( first );
            m_PropertyList.Add( second );
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="first">Property that shall be on the left side of the constraint.</param>
        /// <param name="second">Property that shall be on the right side of the constraint.</param>
        /// <param name="constraint">Constraint that shall be checked.</param>
        /// <remarks>The input properties have to have the same units if they are not of type IntProperty. In this case no unit check will be performed.</remarks>
        public BinaryConstraintController( IDoubleProperty first, IDoubleProperty second, BinaryConstraint constraint )
            : this( constraint )
        {
            if ( first == null )
            {
                throw new ArgumentNullException( "first" );
            }

            if ( second == null )
            {
                throw new ArgumentNullException( "second" );
            }

            m_FirstProperty = first;
            m_SecondProperty = second;
            m_HandleIntProperties = false;

            // Runs after both fields are assigned, because CheckInput reads them to work out the
            // units, the conversion factor and the digits.
            CheckInput();

            m_PropertyList.Add( first );
            m_PropertyList.Add( second );

        }

        /// <summary>
        /// Determines if the constraint shall be checked on each progrm step.
        /// If not set, then the constraint will be checked only once before
        /// each run.
        /// </summary>
        public bool ExecuteCheckOnEachTimeStep
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the constraint that shall be checked.
        /// This has to be an instance of the class BinaryConstraint.
        /// </summary>
        internal BinaryConstraint Constraint
        {
            get
            {
                return m_Constraint;
            }
            set
            {
                m_Constraint = value;
            }
        }

        internal override void AttachToEvents()
        {
            if ( m_FirstProperty != null )
            {
                m_FirstProperty.Device.OnPreflightEnd += Device_OnPreflightEnd;
            }
        }

        internal override void DetachFromEvents()
        {
            if ( m_FirstProperty != null )
            {
                m_FirstProperty.Device.OnPreflightEnd -= Device_OnPreflightEnd;
            }
        }

        void CheckInput()
        {
            if ( m_FirstProperty is IStringProperty )
            {
                throw new ArgumentException( "string properties are not allowed" );
            }

            if ( m_SecondProperty is IStringProperty )
            {
                throw new ArgumentException( "string properties are not allowed" );
            }

            // check if units are compatible
            UnitConversion.PhysUnitEnum unit1 = PropertyHelpers.GetUnit( m_FirstProperty );
            UnitConversion.PhysUnitEnum unit2 = PropertyHelpers.GetUnit( m_SecondProperty );
            if ( unit1 != unit2 )
            {
                if ( UnitConversionEx.PhysUnitIsConvertible( unit1, unit2 ) )
                {
                    // Converts 1.0 from unit1 into unit2, and the result is later multiplied onto
                    // the first value.
                    m_ConversionFactor = UnitConversionEx.PhysUnitConvert( unit1, unit2, 1.0 );
                }
                else
                {
                    throw new ArgumentException( "both properties must have units which are convertible" );
                }
            }

            int digits1 = PropertyHelpers.GetDigits( m_FirstProperty );
            if ( m_ConversionFactor != 1 )
            {
                // Removes one digit of precision per power of ten in the factor. For example, a
                // factor of 1000 gives floor(log10(1000)) = 3, so 4 digits become 1. A factor of
                // 0.001 gives -3, so 4 digits become 7.
                digits1 -= ( int )Math.Floor( Math.Log10( m_ConversionFactor ) );
            }

            int digits2 = PropertyHelpers.GetDigits( m_SecondProperty );

            m_Digits = Math.Max( digits1, digits2 );
        }

        void Device_OnPreflightEnd( PreflightEventArgs args )
        {
            if ( m_HandleIntProperties )
            {
                CheckIntConstraint( args.RunContext );
            }
            else
            {
                CheckDoubleConstraint( args.RunContext );
            }
        }

        void CheckDoubleConstraint( IRunContext runContext )
        {
            if ( !ExecuteChecks( runContext ) )
            {
                return;
            }

            if ( m_Constraint == null )
            {
                return;
            }

            var localSteps = PreflightHelper.GetSystemAndPropertiesSteps( runContext, m_PropertyList );
            if ( localSteps == null )
            {
                return;
            }

            List<IProgramStep> steps = new List<IProgramStep>( localSteps );

            double? firstVal = null;
            double? secondVal = null;
            // Ready and pre-exec checks start from the properties' current values, so a step that
            // changes only one side is still compared against the other side's live value. Other
            // checks start with no value and compare only once both sides have been assigned in
            // the program.
            if ( runContext.IsReadyCheck || runContext.IsPreExecCheck )
            {
                firstVal = ( m_FirstProperty as IDoubleProperty ).Value;
                secondVal = ( m_SecondProperty as IDoubleProperty ).Value;
            }

            foreach ( IProgramStep step in steps )
            {
                bool execute = false;
                // In per-step mode a sync step triggers a comparison of the current values.
                if ( step is ISyncStep )
                {
                    execute = ExecuteCheckOnEachTimeStep;
                    if ( execute && ExecuteCheckForDoubles( firstVal, secondVal ) )
                    {
                        secondVal = null;
                        firstVal = null;
                    }
                }
                else if ( step is IPropertyAssignmentStep )
                {
                    IPropertyAssignmentStep propStep = step as IPropertyAssignmentStep;
                    if ( propStep.Property == m_FirstProperty )
                    {
                        firstVal = PreflightHelper.GetDoubleValueFromPropertyStep( propStep );
                        if ( !ExecuteCheckOnEachTimeStep )
                        {
                            execute = true;
                        }
                    }
                    else if ( propStep.Property == m_SecondProperty )
                    {
                        secondVal = PreflightHelper.GetDoubleValueFromPropertyStep( propStep );
                        if ( !ExecuteCheckOnEachTimeStep )
                        {
                            execute = true;
                        }
                    }

                    // In per-step mode assignments only update the values. The check and the reset
                    // happen for every assignment only when execute is set, which happens only in
                    // the once-per-run mode.
                    if ( !execute )
                    {
                        continue;
                    }

                    bool constraintViolated = ExecuteCheckForDoubles( firstVal, secondVal );
                    if ( ExecuteCheckOnEachTimeStep )
                    {
                        // Per-step mode clears both values after each comparison, so the next
                        // comparison needs fresh assignments on both sides.
                        secondVal = null;
                        firstVal = null;
                    }
                    else if ( constraintViolated /* can only be reached, if ExecuteCheckOnEachTimeStep == false*/ )
                    {
                        //all remaining steps will also violate the constraint
                        //so no need to go on
                        return;
                    }
                }
                else if ( step is IRampStep )
                {
                    bool checkExecuted = false;

                    IRampStep ramp = step as IRampStep;
                    // A ramp is handled as two assignments, its start value and then its end
                    // value, and each can be compared separately.
                    if ( ramp.StartValue.Property == m_FirstProperty )
                    {
                        firstVal = PreflightHelper.GetDoubleValueFromPropertyValue( ramp.StartValue );
                        if ( !ExecuteCheckOnEachTimeStep )
                        {
                            execute = true;
                        }
                    }
                    else if ( ramp.StartValue.Property == m_SecondProperty )
                    {
                        secondVal = PreflightHelper.GetDoubleValueFromPropertyValue( ramp.StartValue );
                        if ( !ExecuteCheckOnEachTimeStep )
                        {
                            execute = true;
                        }
                    }

                    if ( execute )
                    {
                        checkExecuted = ExecuteCheckForDoubles( firstVal, secondVal );
                        if ( ExecuteCheckOnEachTimeStep )
                        {
                            secondVal = null;
                            firstVal = null;
                        }
                        else if ( checkExecuted )
                        {
                            //all remaining steps will also violate the constraint
                            //so no need to go on
                            return;
                        }
                    }

                    if ( ramp.EndValue.Property == m_FirstProperty )
                    {
                        firstVal = PreflightHelper.GetDoubleValueFromPropertyValue( ramp.EndValue );
                        if ( !ExecuteCheckOnEachTimeStep )
                        {
                            execute = true;
                        }
                    }
                    else if ( ramp.EndValue.Property == m_SecondProperty )
                    {
                        secondVal = PreflightHelper.GetDoubleValueFromPropertyValue( ramp.EndValue );
                        if ( !ExecuteCheckOnEachTimeStep )
                        {
                            execute = true;
                        }
                    }

                    // The end value is compared after the start value has been compared.
                    if ( execute )
                    {
                        checkExecuted = ExecuteCheckForDoubles( firstVal, secondVal );
                        if ( ExecuteCheckOnEachTimeStep )
                        {
                            secondVal = null;
                            firstVal = null;
                        }
                        else if ( checkExecuted )
                        {
                            //all remaining steps will also violate the constraint
                            //so no need to go on
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when an error was reported. Either value missing, or either value out
        /// of its property's range, means no check and false.
        /// </summary>
        bool ExecuteCheckForDoubles( double? firstVal, double? secondVal )
        {
            if ( firstVal.HasValue && secondVal.HasValue )
            {
                if ( PreflightHelper.IsValueInPropertyRange( m_FirstProperty as IDoubleProperty, firstVal.Value )
                    && PreflightHelper.IsValueInPropertyRange( m_SecondProperty as IDoubleProperty, secondVal.Value ) )
                {
                    // Only the first value is converted, so the constraint compares both sides in
                    // the second property's unit at m_Digits precision.
                    if ( !m_Constraint.CheckConstraint( firstVal.Value * m_ConversionFactor, secondVal.Value, m_Digits ) )
                    {
                        ReportError( m_FirstProperty.Device, m_Constraint.ErrorMessage );
                        return true;
                    }
                }
            }

            return false;
        }

        void CheckIntConstraint( IRunContext runContext )
        {
            if ( !ExecuteChecks( runContext ) )
            {
                return;
            }

            var localSteps = PreflightHelper.GetSystemAndPropertiesSteps( runContext, m_PropertyList );
            if ( localSteps == null )
            {
                return;
            }

            List<IProgramStep> steps = new List<IProgramStep>( localSteps );

            int? firstVal = null;
            int? secondVal = null;
            if ( runContext.IsReadyCheck || runContext.IsPreExecCheck )
            {
                firstVal = ( m_FirstProperty as IIntProperty ).Value;
                secondVal = ( m_SecondProperty as IIntProperty ).Value;
            }

            foreach ( IProgramStep step in steps )
            {
                bool execute = false;
                if ( step is ISyncStep )
                {
                    execute = ExecuteCheckOnEachTimeStep;
                }
                // this check must not be "else if", because we could sync /before/ the property but after it's properties steps
                if ( step is IPropertyAssignmentStep )
                {

                    IPropertyAssignmentStep propStep = step as IPropertyAssignmentStep;
                    if ( propStep.Property == m_FirstProperty )
                    {
                        firstVal = PreflightHelper.GetIntValueFromPropertyStep( propStep );
                        if ( !ExecuteCheckOnEachTimeStep )
                        {
                            execute = true;
                        }
                    }

                    // Not "else if", so an assignment whose property is both the first and the
                    // second updates both values.
                    if ( propStep.Property == m_SecondProperty )
                    {
                        secondVal = PreflightHelper.GetIntValueFromPropertyStep( propStep );
                        if ( !ExecuteCheckOnEachTimeStep )
                        {
                            execute = true;
                        }
                    }
                }

                if ( execute )
                {
                    if ( firstVal.HasValue && secondVal.HasValue )
                    {
                        if ( PreflightHelper.IsValueInPropertyRange( m_FirstProperty as IIntProperty, firstVal.Value )
                            && PreflightHelper.IsValueInPropertyRange( m_SecondProperty as IIntProperty, secondVal.Value ) )
                        {
                            if ( !m_Constraint.CheckConstraint(
                                Convert.ToInt32( firstVal.Value * m_ConversionFactor ), secondVal.Value ) )
                            {
                                ReportError( m_FirstProperty.Device, m_Constraint.ErrorMessage );
                                // Values are reset only after a violation. Unlike the double path
                                // there is no early return, so every violating step is reported.
                                if ( ExecuteCheckOnEachTimeStep )
                                {
                                    secondVal = null;
                                    firstVal = null;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
