/*
 * Binds a numeric method property to three radio buttons, each standing for one number in
 * m_RadioButtonValues. Index 0 is the upper button, 1 the lower and 2 the third. Initialize must
 * run before the control loads: it creates the editor component and step link for the property and
 * derives the default numbers 0, 1, 2 from the property's choice list. Between PageEnter and
 * PageValidationEvent the buttons' CheckedChanged handlers are wired, so checking a button writes
 * its number into the step value, and entering the page sets the buttons from the value already in
 * the method. Enabled and Visible changes reach the linked component only while DoUpdate allows
 * it.
 */
namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    public class RadioButtonPropertyWith3Buttons : UserControl, IInitPage, Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.ISupportEditorComponent
    {
        /// <summary>
        /// Link between m_Property and the method step, created in Initialize; it is null until
        /// then or when there is no property, and every read and write of the step value checks it
        /// first.
        /// </summary>
        private IStepLink m_SymbolStep;
        /// <summary>
        /// Caller handlers set by the Attach methods; each field holds one handler, so a later
        /// Attach call replaces the earlier one.
        /// </summary>
        private EventHandler m_UpperButtonChecked;
        private EventHandler m_LowerButtonChecked;
        private EventHandler m_ThirdButtonChecked;
        /// <summary>
        /// Number for each button by position: 0 upper, 1 lower, 2 third. It stays null until
        /// DefineRelationBetweenRadioButtonsAndPropertyValues succeeds, and while null no button
        /// change reaches the step and the buttons are cleared on page enter.
        /// </summary>
        private List<double> m_RadioButtonValues;
        private IEditorComponent m_EditorComp;
        private Mivotor.Torrerix.DDK.V2.Symbols.Client.IProperty m_Property;
        /// <summary>
        /// Lets VisibleChangedEvent pass hiding on to the component; Initialize sets it true,
        /// overriding an earlier HandleControllersAccordingToVisibility call.
        /// </summary>
        private bool m_HandleControllers;
        private string m_LabelText;
        private string m_ValueTextPropertyUpperRadioBtn;
        private string m_ValueTextPropertyLowerRadioBtn;
        private string m_ValueTextPropertyThirdRadioBtn;
        private bool m_TopDownOrdering;
        /// <summary>
        /// Starts false, so DoUpdate refuses all Enabled and Visible propagation until
        /// IsEmbeddedComponent(false) is called.
        /// </summary>
        private bool m_IsNotEmbedded;
        /// <summary>
        /// Set by Initialize and checked on Load, which throws while it is still false.
        /// </summary>
        private bool m_PageInitiliazeCalled;
        private IContainer components;
        private RadioButton LowerRadioButton;
        private Label laPropertyName;
        private RadioButton UpperRadioButton;
        private FlowLayoutPanel m_PanelFlowLayout;
        private FlowLayoutPanel m_RadioButtonFlowLayout;
        private RadioButton ThirdRadioButton;

        public RadioButtonPropertyWith3Buttons()
        {
            this.InitializeComponent();
            base.Load += new EventHandler(this.ControlledPropertyControl_Load);
        }

        /// <summary>
        /// Unlike the public constructor, this one neither checks the property nor applies the
        /// texts and ordering to the controls; SetupControl stores the same values and also applies
        /// them.
        /// </summary>
        internal RadioButtonPropertyWith3Buttons(Mivotor.Torrerix.DDK.V2.Symbols.Client.IProperty modeProperty, string labelText, string valueTextPropertyUpperRadioBtn, string valueTextPropertyLowerRadioBtn, string valueTextPropertyThirdRadioBtn, bool topDownOrdering) : this()
        {
            this.m_Property = modeProperty;
            this.m_LabelText = labelText;
            this.m_ValueTextPropertyUpperRadioBtn = valueTextPropertyUpperRadioBtn;
            this.m_ValueTextPropertyLowerRadioBtn = valueTextPropertyLowerRadioBtn;
            this.m_ValueTextPropertyThirdRadioBtn = valueTextPropertyThirdRadioBtn;
            this.m_TopDownOrdering = topDownOrdering;
        }

        /// <summary>
        /// Resolves symbolPathModeProperty below device and requires an INumericProperty; a null
        /// device or empty path throws ArgumentNullException, a missing or non-numeric child throws
        /// ArgumentException.
        /// </summary>
        public RadioButtonPropertyWith3Buttons(Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol device, string symbolPathModeProperty, string labelText, string valueTextPropertyUpperRadioBtn, string valueTextPropertyLowerRadioBtn, string valueTextPropertyThirdRadioBtn, bool topDownOrdering) : this()
        {
            CheckArgumentsNotNull(device, symbolPathModeProperty);
            Mivotor.Torrerix.DDK.V2.Symbols.Client.IProperty property = device.Child(symbolPathModeProperty) as Mivotor.Torrerix.DDK.V2.Symbols.Client.IProperty;
            CheckPropertyNotNullAndPropertyType<Mivotor.Torrerix.DDK.V2.Symbols.Client.INumericProperty>(property, symbolPathModeProperty);
            this.m_Property = property;
            this.m_LabelText = labelText;
            this.m_ValueTextPropertyUpperRadioBtn = valueTextPropertyUpperRadioBtn;
            this.m_ValueTextPropertyLowerRadioBtn = valueTextPropertyLowerRadioBtn;
            this.m_ValueTextPropertyThirdRadioBtn = valueTextPropertyThirdRadioBtn;
            this.m_TopDownOrdering = topDownOrdering;
            this.UpdateControl();
        }

        /// <summary>
        /// The handler runs before the step value is written and replaces any handler set earlier;
        /// it fires only while the wiring made in PageEnter is in place.
        /// </summary>
        public void AttachToUpperRadioButtonCheckedChanged(EventHandler handler)
        {
            this.m_UpperButtonChecked = handler;
        }

        public void AttachToLowerRadioButtonCheckedChanged(EventHandler handler)
        {
            this.m_LowerButtonChecked = handler;
        }

        public void AttachToThirdRadioButtonCheckedChanged(EventHandler handler)
        {
            this.m_ThirdButtonChecked = handler;
        }

        public void HandleControllersAccordingToVisibility(bool b)
        {
            this.m_HandleControllers = b;
        }

        /// <summary>
        /// Passing true turns DoUpdate off, and with it the Enabled and Visible propagation to the
        /// component.
        /// </summary>
        public void IsEmbeddedComponent(bool embedded)
        {
            this.m_IsNotEmbedded = !embedded;
        }

        /// <summary>
        /// The collection needs one value per radio button in m_RadioButtonFlowLayout, which is
        /// three; otherwise ArgumentException is thrown and the previous mapping is kept. The
        /// values are copied, so later changes to the caller's collection have no effect.
        /// </summary>
        public void DefineRelationBetweenRadioButtonsAndPropertyValues(ICollection<double> values)
        {
            if (this.m_RadioButtonFlowLayout.Controls.OfType<RadioButton>().Count<RadioButton>() != values.Count)
            {
                throw new ArgumentException("number of values does not correspond to amount of controls");
            }
            this.m_RadioButtonValues = new List<double>(values);
        }

        internal void SetupControl(Mivotor.Torrerix.DDK.V2.Symbols.Client.IProperty property, string labelText, string valueTextPropertyUpperRadioBtn, string valueTextPropertyLowerRadioBtn, string valueTextPropertyThirdRadioBtn, bool topDownOrdering)
        {
            this.m_Property = property;
            this.m_LabelText = labelText;
            this.m_ValueTextPropertyUpperRadioBtn = valueTextPropertyUpperRadioBtn;
            this.m_ValueTextPropertyLowerRadioBtn = valueTextPropertyLowerRadioBtn;
            this.m_ValueTextPropertyThirdRadioBtn = valueTextPropertyThirdRadioBtn;
            this.m_TopDownOrdering = topDownOrdering;
            this.UpdateControl();
        }

        internal bool IsUpperButtonSelected()
        {
            return this.UpperRadioButton.Checked;
        }

        internal bool IsLowerButtonSelected()
        {
            return this.LowerRadioButton.Checked;
        }

        internal bool IsThirdButtonSelected()
        {
            return this.ThirdRadioButton.Checked;
        }

        internal bool IsAnyRadioButtonSelected()
        {
            return (this.IsLowerButtonSelected() || this.IsUpperButtonSelected() || this.IsThirdButtonSelected());
        }

        /// <summary>
        /// Fires for every CheckedChanged, including a button becoming unchecked; UpdateStepValue
        /// reads the current button states rather than the sender, so either event writes the
        /// number of the button that is checked.
        /// </summary>
        private void UpperRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_UpperButtonChecked != null)
            {
                this.m_UpperButtonChecked(sender, e);
            }
            this.UpdateStepValue();
        }

        private void LowerRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_LowerButtonChecked != null)
            {
                this.m_LowerButtonChecked(sender, e);
            }
            this.UpdateStepValue();
        }

        private void ThirdRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_ThirdButtonChecked != null)
            {
                this.m_ThirdButtonChecked(sender, e);
            }
            this.UpdateStepValue();
        }

        /// <summary>
        /// Maps the checked button to its number and hands it to SetStepValue; example: values {5,
        /// 10, 20} with lower checked gives index 1 and writes 10, and the upper value 5 is written
        /// only when neither third nor lower is checked.
        /// </summary>
        private void UpdateStepValue()
        {
            if ((this.m_RadioButtonValues != null) && this.IsAnyRadioButtonSelected())
            {
                // Nothing is written when no button is checked.
                // Third wins over lower if both report checked.
                double stepValue = this.m_RadioButtonValues[0];
                if (this.IsThirdButtonSelected())
                {
                    stepValue = this.m_RadioButtonValues[2];
                }
                else if (this.IsLowerButtonSelected())
                {
                    stepValue = this.m_RadioButtonValues[1];
                }
                this.SetStepValue(stepValue);
            }
        }

        /// <summary>
        /// Wires the three CheckedChanged handlers and then loads the buttons from the method;
        /// because the handlers are already attached, checking a button here writes its number back
        /// to the step.
        /// </summary>
        internal void PageEnter(object sender, EventArgs e)
        {
            this.UpperRadioButton.CheckedChanged += new EventHandler(this.UpperRadioButton_CheckedChanged);
            this.LowerRadioButton.CheckedChanged += new EventHandler(this.LowerRadioButton_CheckedChanged);
            this.ThirdRadioButton.CheckedChanged += new EventHandler(this.ThirdRadioButton_CheckedChanged);
            this.UpdateAccordingToMethod();
        }

        private void VisibleChangedEvent(object sender, EventArgs e)
        {
            // Only hiding is passed on: the component is disabled when this control becomes
            // invisible, and becoming visible again leaves it as it is.
            if (this.m_HandleControllers && this.DoUpdate() && ((this.m_SymbolStep != null) && !base.Visible))
            {
                this.m_SymbolStep.Component.Enabled = new bool?(base.Visible);
            }
        }

        private void EnabledChangedEvent(object sender, EventArgs e)
        {
            // The component follows this control's Enabled state when DoUpdate allows it; the
            // buttons are then reloaded, which clears all three when disabled.
            if ((this.m_SymbolStep != null) && this.DoUpdate())
            {
                this.m_SymbolStep.Component.Enabled = new bool?(base.Enabled);
            }
            this.UpdateAccordingToMethod();
        }

        private void PageValidationEvent(object sender, PageValidationArgs e)
        {
            // Unwires the CheckedChanged handlers so later check changes no longer write to the
            // step, then writes the current selection one last time.
            this.UpperRadioButton.CheckedChanged -= new EventHandler(this.UpperRadioButton_CheckedChanged);
            this.LowerRadioButton.CheckedChanged -= new EventHandler(this.LowerRadioButton_CheckedChanged);
            this.ThirdRadioButton.CheckedChanged -= new EventHandler(this.ThirdRadioButton_CheckedChanged);
            if ((this.m_RadioButtonValues != null) && this.IsAnyRadioButtonSelected())
            {
                this.UpdateStepValue();
            }
        }

        private void ControlledPropertyControl_Load(object sender, EventArgs e)
        {
            if (!this.m_PageInitiliazeCalled)
            {
                throw new InvalidOperationException("IPage.Initialize must be called before load. Make sure that the control was created before calling IPage.Initialize of the parent component.");
            }
        }

        private void SetStepValue(double value)
        {
            // Writes only when a step link with a symbol value exists and the component is absent,
            // has no IsActive value, or is active.
            if (((this.m_SymbolStep != null) && (this.m_SymbolStep.PropertySymbolValue != null)) && (((this.m_SymbolStep.Component == null) || !this.m_SymbolStep.Component.IsActive.HasValue) || this.m_SymbolStep.Component.IsActive.Value))
            {
                INumericSymbolValue numericValue = this.m_SymbolStep.PropertySymbolValue as INumericSymbolValue;
                // A numeric value that already holds a number is set directly; an empty or
                // non-numeric value gets the number as text in the current culture, so 2.5 becomes
                // "2,5" under a culture with a decimal comma.
                if ((numericValue != null) && numericValue.Value.HasValue)
                {
                    numericValue.Value = new double?(value);
                }
                else
                {
                    this.m_SymbolStep.PropertySymbolValue.BindingValue = value.ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Builds the default mapping 0 to n-1 from the property's n choices. With three choices
        /// the buttons map to 0, 1, 2; any other count makes DefineRelation throw, the exception is
        /// caught, false is returned and the mapping stays unchanged. A null property or an empty
        /// choice list also returns false.
        /// </summary>
        private bool GetValuesFromProperty()
        {
            if (this.m_Property == null)
            {
                return false;
            }
            string[] choiceList = this.m_Property.GetChoiceList();
            if ((choiceList == null) || (choiceList.Length == 0))
            {
                return false;
            }
            double[] values = new double[choiceList.Length];
            for (int i = 0; i < choiceList.Length; i++)
            {
                values[i] = i;
            }
            try
            {
                this.DefineRelationBetweenRadioButtonsAndPropertyValues(values);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        internal static void CheckArgumentsNotNull(Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol device, string symbolPathNumericProperty)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (string.IsNullOrEmpty(symbolPathNumericProperty))
            {
                throw new ArgumentNullException("symbolPathNumericProperty");
            }
        }

        /// <summary>
        /// property must be non-null and of type T; the exception messages name the missing path or
        /// the required type.
        /// </summary>
        internal static void CheckPropertyNotNullAndPropertyType<T>(Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol property, string symbolPathNumericProperty) where T: Mivotor.Torrerix.DDK.V2.Symbols.Client.IProperty
        {
            if (property == null)
            {
                throw new ArgumentException(string.Format("Property with name {0} was not found.", symbolPathNumericProperty));
            }
            if (!(property is T))
            {
                throw new ArgumentException(string.Format("The property has not the required type: {0}", typeof(T).FullName));
            }
        }

        /// <summary>
        /// Copies the stored texts to the label and buttons and sets the flow: top-down stacks the
        /// buttons, otherwise they sit side by side.
        /// </summary>
        private void UpdateControl()
        {
            this.laPropertyName.Text = this.m_LabelText;
            this.UpperRadioButton.Text = this.m_ValueTextPropertyUpperRadioBtn;
            this.LowerRadioButton.Text = this.m_ValueTextPropertyLowerRadioBtn;
            this.ThirdRadioButton.Text = this.m_ValueTextPropertyThirdRadioBtn;
            if (this.m_TopDownOrdering)
            {
                this.m_RadioButtonFlowLayout.FlowDirection = FlowDirection.TopDown;
            }
            else
            {
                this.m_RadioButtonFlowLayout.FlowDirection = FlowDirection.LeftToRight;
            }
            this.m_RadioButtonFlowLayout.Refresh();
        }

        /// <summary>
        /// True only with an editor component, the not-embedded flag set, and the method either
        /// modified or in Editing mode.
        /// </summary>
        private bool DoUpdate()
        {
            return ((this.m_EditorComp != null) && (m_IsNotEmbedded && (this.m_EditorComp.EditMethod.Modified || (this.m_EditorComp.EditMethod.Mode == EditMode.Editing))));
        }

        /// <summary>
        /// Disabled: all buttons are cleared. Enabled with a connected step holding a numeric
        /// value: the value's position in m_RadioButtonValues picks the button. A missing number, a
        /// missing mapping or a value not in the mapping clears all buttons. Without a connected
        /// numeric step the buttons are left as they are.
        /// </summary>
        private void UpdateAccordingToMethod()
        {
            if (!base.Enabled)
            {
                this.LowerRadioButton.Checked = false;
                this.UpperRadioButton.Checked = false;
                this.ThirdRadioButton.Checked = false;
            }
            else if (((this.m_SymbolStep != null) && (this.m_SymbolStep.ConnectedStep != null)) && ((this.m_SymbolStep.PropertySymbolValue != null) && (this.m_SymbolStep.PropertySymbolValue is INumericSymbolValue)))
            {
                double? nullable = (this.m_SymbolStep.PropertySymbolValue as INumericSymbolValue).Value;
                if (nullable.HasValue && (this.m_RadioButtonValues != null))
                {
                    // IndexOf compares doubles exactly; example: with mapping {0, 1, 2}, value 1
                    // checks the lower button, while 1.5 gives -1 and clears all three.
                    int index = this.m_RadioButtonValues.IndexOf(nullable.Value);
                    switch (index)
                    {
                        case 0:
                            this.UpperRadioButton.Checked = true;
                            return;

                        case 1:
                            this.LowerRadioButton.Checked = true;
                            return;

                        case 2:
                            this.ThirdRadioButton.Checked = true;
                            return;
                    }
                    this.LowerRadioButton.Checked = false;
                    this.UpperRadioButton.Checked = false;
                    this.ThirdRadioButton.Checked = false;
                }
                else
                {
                    this.LowerRadioButton.Checked = false;
                    this.UpperRadioButton.Checked = false;
                    this.ThirdRadioButton.Checked = false;
                }
            }
        }

        /// <summary>
        /// With a property, the editor component is created and added to the page, its validation
        /// and enter events are wired, and a step link is made for the post-equilibration stage; a
        /// null component throws. The default mapping is derived last and replaces an earlier one
        /// only when the property has exactly three choices.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            this.m_PageInitiliazeCalled = true;
            this.m_HandleControllers = true;
            if (this.m_Property != null)
            {
                this.m_EditorComp = page.Component.CreateComponent(this.m_Property);
                if (this.m_EditorComp == null)
                {
                    throw new NullReferenceException("editorComponent");
                }
                page.Component.Children.Add(this.m_EditorComp);
                this.m_EditorComp.PageValidationEvent += new EventHandler<PageValidationArgs>(this.PageValidationEvent);
                this.m_EditorComp.PageEnterEvent += new EventHandler<PageEnterArgs>(this.PageEnter);
                this.m_SymbolStep = this.m_EditorComp.EditMethod.CreateStepLink(this.m_Property, m_EditorComp, SeparationMethodStage.PostEquilibration);
            }
            this.GetValuesFromProperty();
        }

        public IEditorComponent EditorComponent
        {
            get
            {
                return this.m_EditorComp;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label and the button flow panel sit in m_PanelFlowLayout; the three buttons share
        /// m_RadioButtonFlowLayout, which makes them one exclusive group and is what DefineRelation
        /// counts. EnabledChanged and VisibleChanged are wired here, CheckedChanged only in
        /// PageEnter.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RadioButtonPropertyWith3Buttons));
            this.LowerRadioButton = new RadioButton();
            this.laPropertyName = new Label();
            this.UpperRadioButton = new RadioButton();
            this.m_PanelFlowLayout = new FlowLayoutPanel();
            this.m_RadioButtonFlowLayout = new FlowLayoutPanel();
            this.ThirdRadioButton = new RadioButton();
            this.m_PanelFlowLayout.SuspendLayout();
            this.m_RadioButtonFlowLayout.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.LowerRadioButton, "LowerRadioButton");
            this.LowerRadioButton.Name = "LowerRadioButton";
            this.LowerRadioButton.TabStop = true;
            this.LowerRadioButton.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.laPropertyName, "laPropertyName");
            this.laPropertyName.Name = "laPropertyName";
            resources.ApplyResources(this.UpperRadioButton, "UpperRadioButton");
            this.UpperRadioButton.Name = "UpperRadioButton";
            this.UpperRadioButton.TabStop = true;
            this.UpperRadioButton.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.m_PanelFlowLayout, "m_PanelFlowLayout");
            this.m_PanelFlowLayout.Controls.Add(this.laPropertyName);
            this.m_PanelFlowLayout.Controls.Add(this.m_RadioButtonFlowLayout);
            this.m_PanelFlowLayout.Name = "m_PanelFlowLayout";
            resources.ApplyResources(this.m_RadioButtonFlowLayout, "m_RadioButtonFlowLayout");
            this.m_RadioButtonFlowLayout.Controls.Add(this.UpperRadioButton);
            this.m_RadioButtonFlowLayout.Controls.Add(this.LowerRadioButton);
            this.m_RadioButtonFlowLayout.Controls.Add(this.ThirdRadioButton);
            this.m_RadioButtonFlowLayout.Name = "m_RadioButtonFlowLayout";
            resources.ApplyResources(this.ThirdRadioButton, "ThirdRadioButton");
            this.ThirdRadioButton.Name = "ThirdRadioButton";
            this.ThirdRadioButton.TabStop = true;
            this.ThirdRadioButton.UseVisualStyleBackColor = true;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.m_PanelFlowLayout);
            base.Name = "RadioButtonPropertyWith3Buttons";
            base.EnabledChanged += new EventHandler(this.EnabledChangedEvent);
            base.VisibleChanged += new EventHandler(this.VisibleChangedEvent);
            this.m_PanelFlowLayout.ResumeLayout(false);
            this.m_PanelFlowLayout.PerformLayout();
            this.m_RadioButtonFlowLayout.ResumeLayout(false);
            this.m_RadioButtonFlowLayout.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
