namespace GC7890Config
{
    partial class GC7890ConfigGui
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GC7890ConfigGui));
            this.labelDeviceName = new System.Windows.Forms.Label();
            this.labelDeviceIP = new System.Windows.Forms.Label();
            this.labelDetectorFile = new System.Windows.Forms.Label();
            this.textBoxDeviceName = new System.Windows.Forms.TextBox();
            this.textBoxIPAddress = new System.Windows.Forms.TextBox();
            this.textBoxDetectorFile = new System.Windows.Forms.TextBox();
            this.checkBoxVirtualMode = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonRetrieveConfig = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.tabControlGC7890 = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.comboBoxSinkIP = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageALS = new System.Windows.Forms.TabPage();
            this.groupBoxBackInjecktor = new System.Windows.Forms.GroupBox();
            this.comboBoxBackInjectorType = new System.Windows.Forms.ComboBox();
            this.textBoxBackInjectorName = new System.Windows.Forms.TextBox();
            this.labelBackInjectorType = new System.Windows.Forms.Label();
            this.labelBackInjector = new System.Windows.Forms.Label();
            this.checkBoxBackInjectorInstalled = new System.Windows.Forms.CheckBox();
            this.groupBoxFrontInjector = new System.Windows.Forms.GroupBox();
            this.comboBoxFrontInjectorType = new System.Windows.Forms.ComboBox();
            this.textBoxFrontInjectorName = new System.Windows.Forms.TextBox();
            this.labelFrontInjectorType = new System.Windows.Forms.Label();
            this.labelFrontInjector = new System.Windows.Forms.Label();
            this.checkBoxFrontInjectorInstalled = new System.Windows.Forms.CheckBox();
            this.textBoxALSName = new System.Windows.Forms.TextBox();
            this.labelALS = new System.Windows.Forms.Label();
            this.checkBoxBCRInstalled = new System.Windows.Forms.CheckBox();
            this.checkBoxTrayInstalled = new System.Windows.Forms.CheckBox();
            this.tabPageOption = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.comboBoxPressureUnit = new System.Windows.Forms.ComboBox();
            this.labelPressureUnit = new System.Windows.Forms.Label();
            this.tabPageFrontInlet = new System.Windows.Forms.TabPage();
            this.frontInletControl = new GC7890Config.InletControl();
            this.tabPageBackInlet = new System.Windows.Forms.TabPage();
            this.backInletControl = new GC7890Config.InletControl();
            this.tabPageOven = new System.Windows.Forms.TabPage();
            this.ovenControl = new GC7890Config.OvenControl();
            this.tabPageColumn = new System.Windows.Forms.TabPage();
            this.columnControl = new GC7890Config.ColumnControl();
            this.tabPageFrontDetector = new System.Windows.Forms.TabPage();
            this.frontDetectorControl = new GC7890Config.DetectorControl();
            this.tabPageBackDetector = new System.Windows.Forms.TabPage();
            this.backDetectorControl = new GC7890Config.DetectorControl();
            this.tabPageAux1Detector = new System.Windows.Forms.TabPage();
            this.aux1DetectorControl = new GC7890Config.DetectorControl();
            this.tabPageAux2Detector = new System.Windows.Forms.TabPage();
            this.aux2DetectorControl = new GC7890Config.DetectorControl();
            this.tabPageAuxPressure = new System.Windows.Forms.TabPage();
            this.auxPressureControl = new GC7890Config.AuxPressureControl();
            this.tabPageValve = new System.Windows.Forms.TabPage();
            this.valveControl = new GC7890Config.ValveControl();
            this.tabPageTimebase = new System.Windows.Forms.TabPage();
            this.timebaseControl = new GC7890Config.TimebaseControl();
            this.buttonSerializeGC = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.tabControlGC7890.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tabPageALS.SuspendLayout();
            this.groupBoxBackInjecktor.SuspendLayout();
            this.groupBoxFrontInjector.SuspendLayout();
            this.tabPageOption.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPageFrontInlet.SuspendLayout();
            this.tabPageBackInlet.SuspendLayout();
            this.tabPageOven.SuspendLayout();
            this.tabPageColumn.SuspendLayout();
            this.tabPageFrontDetector.SuspendLayout();
            this.tabPageBackDetector.SuspendLayout();
            this.tabPageAux1Detector.SuspendLayout();
            this.tabPageAux2Detector.SuspendLayout();
            this.tabPageAuxPressure.SuspendLayout();
            this.tabPageValve.SuspendLayout();
            this.tabPageTimebase.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDeviceName
            // 
            resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
            this.labelDeviceName.Name = "labelDeviceName";
            // 
            // labelDeviceIP
            // 
            resources.ApplyResources(this.labelDeviceIP, "labelDeviceIP");
            this.labelDeviceIP.Name = "labelDeviceIP";
            // 
            // labelDetectorFile
            // 
            resources.ApplyResources(this.labelDetectorFile, "labelDetectorFile");
            this.labelDetectorFile.Name = "labelDetectorFile";
            // 
            // textBoxDeviceName
            // 
            resources.ApplyResources(this.textBoxDeviceName, "textBoxDeviceName");
            this.textBoxDeviceName.Name = "textBoxDeviceName";
            this.textBoxDeviceName.Validating += new System.ComponentModel.CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // textBoxIPAddress
            // 
            resources.ApplyResources(this.textBoxIPAddress, "textBoxIPAddress");
            this.textBoxIPAddress.Name = "textBoxIPAddress";
            this.textBoxIPAddress.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxIPAddress_Validating);
            // 
            // textBoxDetectorFile
            // 
            resources.ApplyResources(this.textBoxDetectorFile, "textBoxDetectorFile");
            this.textBoxDetectorFile.Name = "textBoxDetectorFile";
            // 
            // checkBoxVirtualMode
            // 
            resources.ApplyResources(this.checkBoxVirtualMode, "checkBoxVirtualMode");
            this.checkBoxVirtualMode.Name = "checkBoxVirtualMode";
            this.checkBoxVirtualMode.UseVisualStyleBackColor = true;
            this.checkBoxVirtualMode.CheckedChanged += new System.EventHandler(this.checkBoxVirtualMode_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxVirtualMode);
            this.groupBox1.Controls.Add(this.textBoxDetectorFile);
            this.groupBox1.Controls.Add(this.labelDetectorFile);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonRetrieveConfig
            // 
            this.buttonRetrieveConfig.CausesValidation = false;
            resources.ApplyResources(this.buttonRetrieveConfig, "buttonRetrieveConfig");
            this.buttonRetrieveConfig.Name = "buttonRetrieveConfig";
            this.buttonRetrieveConfig.UseVisualStyleBackColor = true;
            this.buttonRetrieveConfig.Click += new System.EventHandler(this.buttonRetrieveConfig_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            this.buttonHelp.CausesValidation = false;
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // tabControlGC7890
            // 
            this.tabControlGC7890.Controls.Add(this.tabPageGeneral);
            this.tabControlGC7890.Controls.Add(this.tabPageALS);
            this.tabControlGC7890.Controls.Add(this.tabPageOption);
            this.tabControlGC7890.Controls.Add(this.tabPageFrontInlet);
            this.tabControlGC7890.Controls.Add(this.tabPageBackInlet);
            this.tabControlGC7890.Controls.Add(this.tabPageOven);
            this.tabControlGC7890.Controls.Add(this.tabPageColumn);
            this.tabControlGC7890.Controls.Add(this.tabPageFrontDetector);
            this.tabControlGC7890.Controls.Add(this.tabPageBackDetector);
            this.tabControlGC7890.Controls.Add(this.tabPageAux1Detector);
            this.tabControlGC7890.Controls.Add(this.tabPageAux2Detector);
            this.tabControlGC7890.Controls.Add(this.tabPageAuxPressure);
            this.tabControlGC7890.Controls.Add(this.tabPageValve);
            this.tabControlGC7890.Controls.Add(this.tabPageTimebase);
            resources.ApplyResources(this.tabControlGC7890, "tabControlGC7890");
            this.tabControlGC7890.Multiline = true;
            this.tabControlGC7890.Name = "tabControlGC7890";
            this.tabControlGC7890.SelectedIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.comboBoxSinkIP);
            this.tabPageGeneral.Controls.Add(this.label1);
            this.tabPageGeneral.Controls.Add(this.textBoxIPAddress);
            this.tabPageGeneral.Controls.Add(this.textBoxDeviceName);
            this.tabPageGeneral.Controls.Add(this.labelDeviceName);
            this.tabPageGeneral.Controls.Add(this.labelDeviceIP);
            this.tabPageGeneral.Controls.Add(this.groupBox1);
            this.tabPageGeneral.Controls.Add(this.buttonRetrieveConfig);
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // comboBoxSinkIP
            // 
            this.comboBoxSinkIP.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSinkIP, "comboBoxSinkIP");
            this.comboBoxSinkIP.Name = "comboBoxSinkIP";
            this.comboBoxSinkIP.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxSinkIP_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tabPageALS
            // 
            this.tabPageALS.Controls.Add(this.groupBoxBackInjecktor);
            this.tabPageALS.Controls.Add(this.groupBoxFrontInjector);
            this.tabPageALS.Controls.Add(this.textBoxALSName);
            this.tabPageALS.Controls.Add(this.labelALS);
            this.tabPageALS.Controls.Add(this.checkBoxBCRInstalled);
            this.tabPageALS.Controls.Add(this.checkBoxTrayInstalled);
            resources.ApplyResources(this.tabPageALS, "tabPageALS");
            this.tabPageALS.Name = "tabPageALS";
            this.tabPageALS.UseVisualStyleBackColor = true;
            // 
            // groupBoxBackInjecktor
            // 
            this.groupBoxBackInjecktor.Controls.Add(this.comboBoxBackInjectorType);
            this.groupBoxBackInjecktor.Controls.Add(this.textBoxBackInjectorName);
            this.groupBoxBackInjecktor.Controls.Add(this.labelBackInjectorType);
            this.groupBoxBackInjecktor.Controls.Add(this.labelBackInjector);
            this.groupBoxBackInjecktor.Controls.Add(this.checkBoxBackInjectorInstalled);
            resources.ApplyResources(this.groupBoxBackInjecktor, "groupBoxBackInjecktor");
            this.groupBoxBackInjecktor.Name = "groupBoxBackInjecktor";
            this.groupBoxBackInjecktor.TabStop = false;
            // 
            // comboBoxBackInjectorType
            // 
            this.comboBoxBackInjectorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBackInjectorType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxBackInjectorType, "comboBoxBackInjectorType");
            this.comboBoxBackInjectorType.Name = "comboBoxBackInjectorType";
            this.comboBoxBackInjectorType.SelectedIndexChanged += new System.EventHandler(this.BackInjectorType_SelectedIndexChanged);
            // 
            // textBoxBackInjectorName
            // 
            resources.ApplyResources(this.textBoxBackInjectorName, "textBoxBackInjectorName");
            this.textBoxBackInjectorName.Name = "textBoxBackInjectorName";
            this.textBoxBackInjectorName.Validating += new System.ComponentModel.CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // labelBackInjectorType
            // 
            resources.ApplyResources(this.labelBackInjectorType, "labelBackInjectorType");
            this.labelBackInjectorType.Name = "labelBackInjectorType";
            // 
            // labelBackInjector
            // 
            resources.ApplyResources(this.labelBackInjector, "labelBackInjector");
            this.labelBackInjector.Name = "labelBackInjector";
            // 
            // checkBoxBackInjectorInstalled
            // 
            resources.ApplyResources(this.checkBoxBackInjectorInstalled, "checkBoxBackInjectorInstalled");
            this.checkBoxBackInjectorInstalled.Name = "checkBoxBackInjectorInstalled";
            this.checkBoxBackInjectorInstalled.UseVisualStyleBackColor = true;
            this.checkBoxBackInjectorInstalled.CheckedChanged += new System.EventHandler(this.Sampler_CheckedChanged);
            // 
            // groupBoxFrontInjector
            // 
            this.groupBoxFrontInjector.Controls.Add(this.comboBoxFrontInjectorType);
            this.groupBoxFrontInjector.Controls.Add(this.textBoxFrontInjectorName);
            this.groupBoxFrontInjector.Controls.Add(this.labelFrontInjectorType);
            this.groupBoxFrontInjector.Controls.Add(this.labelFrontInjector);
            this.groupBoxFrontInjector.Controls.Add(this.checkBoxFrontInjectorInstalled);
            resources.ApplyResources(this.groupBoxFrontInjector, "groupBoxFrontInjector");
            this.groupBoxFrontInjector.Name = "groupBoxFrontInjector";
            this.groupBoxFrontInjector.TabStop = false;
            // 
            // comboBoxFrontInjectorType
            // 
            this.comboBoxFrontInjectorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFrontInjectorType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFrontInjectorType, "comboBoxFrontInjectorType");
            this.comboBoxFrontInjectorType.Name = "comboBoxFrontInjectorType";
            this.comboBoxFrontInjectorType.SelectedIndexChanged += new System.EventHandler(this.FrontInjectorType_SelectedIndexChanged);
            // 
            // textBoxFrontInjectorName
            // 
            resources.ApplyResources(this.textBoxFrontInjectorName, "textBoxFrontInjectorName");
            this.textBoxFrontInjectorName.Name = "textBoxFrontInjectorName";
            this.textBoxFrontInjectorName.Validating += new System.ComponentModel.CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // labelFrontInjectorType
            // 
            resources.ApplyResources(this.labelFrontInjectorType, "labelFrontInjectorType");
            this.labelFrontInjectorType.Name = "labelFrontInjectorType";
            // 
            // labelFrontInjector
            // 
            resources.ApplyResources(this.labelFrontInjector, "labelFrontInjector");
            this.labelFrontInjector.Name = "labelFrontInjector";
            // 
            // checkBoxFrontInjectorInstalled
            // 
            resources.ApplyResources(this.checkBoxFrontInjectorInstalled, "checkBoxFrontInjectorInstalled");
            this.checkBoxFrontInjectorInstalled.Name = "checkBoxFrontInjectorInstalled";
            this.checkBoxFrontInjectorInstalled.UseVisualStyleBackColor = true;
            this.checkBoxFrontInjectorInstalled.CheckedChanged += new System.EventHandler(this.Sampler_CheckedChanged);
            // 
            // textBoxALSName
            // 
            resources.ApplyResources(this.textBoxALSName, "textBoxALSName");
            this.textBoxALSName.Name = "textBoxALSName";
            this.textBoxALSName.Validating += new System.ComponentModel.CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // labelALS
            // 
            resources.ApplyResources(this.labelALS, "labelALS");
            this.labelALS.Name = "labelALS";
            // 
            // checkBoxBCRInstalled
            // 
            resources.ApplyResources(this.checkBoxBCRInstalled, "checkBoxBCRInstalled");
            this.checkBoxBCRInstalled.Name = "checkBoxBCRInstalled";
            this.checkBoxBCRInstalled.UseVisualStyleBackColor = true;
            this.checkBoxBCRInstalled.CheckedChanged += new System.EventHandler(this.Sampler_CheckedChanged);
            // 
            // checkBoxTrayInstalled
            // 
            resources.ApplyResources(this.checkBoxTrayInstalled, "checkBoxTrayInstalled");
            this.checkBoxTrayInstalled.Name = "checkBoxTrayInstalled";
            this.checkBoxTrayInstalled.UseVisualStyleBackColor = true;
            this.checkBoxTrayInstalled.CheckedChanged += new System.EventHandler(this.Sampler_CheckedChanged);
            // 
            // tabPageOption
            // 
            this.tabPageOption.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.tabPageOption, "tabPageOption");
            this.tabPageOption.Name = "tabPageOption";
            this.tabPageOption.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.comboBoxPressureUnit);
            this.groupBox2.Controls.Add(this.labelPressureUnit);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // comboBoxPressureUnit
            // 
            this.comboBoxPressureUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPressureUnit.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPressureUnit, "comboBoxPressureUnit");
            this.comboBoxPressureUnit.Name = "comboBoxPressureUnit";
            this.comboBoxPressureUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxPressureUnit_SelectedIndexChanged);
            // 
            // labelPressureUnit
            // 
            resources.ApplyResources(this.labelPressureUnit, "labelPressureUnit");
            this.labelPressureUnit.Name = "labelPressureUnit";
            // 
            // tabPageFrontInlet
            // 
            this.tabPageFrontInlet.Controls.Add(this.frontInletControl);
            resources.ApplyResources(this.tabPageFrontInlet, "tabPageFrontInlet");
            this.tabPageFrontInlet.Name = "tabPageFrontInlet";
            this.tabPageFrontInlet.UseVisualStyleBackColor = true;
            this.tabPageFrontInlet.Enter += new System.EventHandler(this.tabPageFrontInlet_Enter);
            // 
            // frontInletControl
            // 
            resources.ApplyResources(this.frontInletControl, "frontInletControl");
            this.frontInletControl.Name = "frontInletControl";
            // 
            // tabPageBackInlet
            // 
            this.tabPageBackInlet.Controls.Add(this.backInletControl);
            resources.ApplyResources(this.tabPageBackInlet, "tabPageBackInlet");
            this.tabPageBackInlet.Name = "tabPageBackInlet";
            this.tabPageBackInlet.UseVisualStyleBackColor = true;
            this.tabPageBackInlet.Enter += new System.EventHandler(this.tabPageBackInlet_Enter);
            // 
            // backInletControl
            // 
            resources.ApplyResources(this.backInletControl, "backInletControl");
            this.backInletControl.Name = "backInletControl";
            // 
            // tabPageOven
            // 
            this.tabPageOven.Controls.Add(this.ovenControl);
            resources.ApplyResources(this.tabPageOven, "tabPageOven");
            this.tabPageOven.Name = "tabPageOven";
            this.tabPageOven.UseVisualStyleBackColor = true;
            // 
            // ovenControl
            // 
            resources.ApplyResources(this.ovenControl, "ovenControl");
            this.ovenControl.Name = "ovenControl";
            // 
            // tabPageColumn
            // 
            this.tabPageColumn.Controls.Add(this.columnControl);
            resources.ApplyResources(this.tabPageColumn, "tabPageColumn");
            this.tabPageColumn.Name = "tabPageColumn";
            this.tabPageColumn.UseVisualStyleBackColor = true;
            this.tabPageColumn.Enter += new System.EventHandler(this.tabPageColumn_Enter);
            // 
            // columnControl
            // 
            resources.ApplyResources(this.columnControl, "columnControl");
            this.columnControl.Name = "columnControl";
            // 
            // tabPageFrontDetector
            // 
            this.tabPageFrontDetector.Controls.Add(this.frontDetectorControl);
            resources.ApplyResources(this.tabPageFrontDetector, "tabPageFrontDetector");
            this.tabPageFrontDetector.Name = "tabPageFrontDetector";
            this.tabPageFrontDetector.UseVisualStyleBackColor = true;
            // 
            // frontDetectorControl
            // 
            this.frontDetectorControl.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            resources.ApplyResources(this.frontDetectorControl, "frontDetectorControl");
            this.frontDetectorControl.Name = "frontDetectorControl";
            // 
            // tabPageBackDetector
            // 
            this.tabPageBackDetector.Controls.Add(this.backDetectorControl);
            resources.ApplyResources(this.tabPageBackDetector, "tabPageBackDetector");
            this.tabPageBackDetector.Name = "tabPageBackDetector";
            this.tabPageBackDetector.UseVisualStyleBackColor = true;
            // 
            // backDetectorControl
            // 
            this.backDetectorControl.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            resources.ApplyResources(this.backDetectorControl, "backDetectorControl");
            this.backDetectorControl.Name = "backDetectorControl";
            // 
            // tabPageAux1Detector
            // 
            this.tabPageAux1Detector.Controls.Add(this.aux1DetectorControl);
            resources.ApplyResources(this.tabPageAux1Detector, "tabPageAux1Detector");
            this.tabPageAux1Detector.Name = "tabPageAux1Detector";
            this.tabPageAux1Detector.UseVisualStyleBackColor = true;
            // 
            // aux1DetectorControl
            // 
            this.aux1DetectorControl.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            resources.ApplyResources(this.aux1DetectorControl, "aux1DetectorControl");
            this.aux1DetectorControl.Name = "aux1DetectorControl";
            // 
            // tabPageAux2Detector
            // 
            this.tabPageAux2Detector.Controls.Add(this.aux2DetectorControl);
            resources.ApplyResources(this.tabPageAux2Detector, "tabPageAux2Detector");
            this.tabPageAux2Detector.Name = "tabPageAux2Detector";
            this.tabPageAux2Detector.UseVisualStyleBackColor = true;
            // 
            // aux2DetectorControl
            // 
            this.aux2DetectorControl.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            resources.ApplyResources(this.aux2DetectorControl, "aux2DetectorControl");
            this.aux2DetectorControl.Name = "aux2DetectorControl";
            // 
            // tabPageAuxPressure
            // 
            this.tabPageAuxPressure.Controls.Add(this.auxPressureControl);
            resources.ApplyResources(this.tabPageAuxPressure, "tabPageAuxPressure");
            this.tabPageAuxPressure.Name = "tabPageAuxPressure";
            this.tabPageAuxPressure.UseVisualStyleBackColor = true;
            this.tabPageAuxPressure.Enter += new System.EventHandler(this.tabPageAuxPressure_Enter);
            // 
            // auxPressureControl
            // 
            resources.ApplyResources(this.auxPressureControl, "auxPressureControl");
            this.auxPressureControl.Name = "auxPressureControl";
            // 
            // tabPageValve
            // 
            this.tabPageValve.Controls.Add(this.valveControl);
            resources.ApplyResources(this.tabPageValve, "tabPageValve");
            this.tabPageValve.Name = "tabPageValve";
            this.tabPageValve.UseVisualStyleBackColor = true;
            // 
            // valveControl
            // 
            resources.ApplyResources(this.valveControl, "valveControl");
            this.valveControl.Name = "valveControl";
            // 
            // tabPageTimebase
            // 
            this.tabPageTimebase.Controls.Add(this.timebaseControl);
            resources.ApplyResources(this.tabPageTimebase, "tabPageTimebase");
            this.tabPageTimebase.Name = "tabPageTimebase";
            this.tabPageTimebase.UseVisualStyleBackColor = true;
            this.tabPageTimebase.Enter += new System.EventHandler(this.tabPageTimebase_Enter);
            // 
            // timebaseControl
            // 
            resources.ApplyResources(this.timebaseControl, "timebaseControl");
            this.timebaseControl.Name = "timebaseControl";
            // 
            // buttonSerializeGC
            // 
            resources.ApplyResources(this.buttonSerializeGC, "buttonSerializeGC");
            this.buttonSerializeGC.Name = "buttonSerializeGC";
            this.buttonSerializeGC.UseVisualStyleBackColor = true;
            this.buttonSerializeGC.Click += new System.EventHandler(this.buttonSerializeGC_Click);
            // 
            // GC7890ConfigGui
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonSerializeGC);
            this.Controls.Add(this.tabControlGC7890);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GC7890ConfigGui";
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.GC7890ConfigGui_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabControlGC7890.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.tabPageALS.ResumeLayout(false);
            this.tabPageALS.PerformLayout();
            this.groupBoxBackInjecktor.ResumeLayout(false);
            this.groupBoxBackInjecktor.PerformLayout();
            this.groupBoxFrontInjector.ResumeLayout(false);
            this.groupBoxFrontInjector.PerformLayout();
            this.tabPageOption.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPageFrontInlet.ResumeLayout(false);
            this.tabPageBackInlet.ResumeLayout(false);
            this.tabPageOven.ResumeLayout(false);
            this.tabPageColumn.ResumeLayout(false);
            this.tabPageFrontDetector.ResumeLayout(false);
            this.tabPageBackDetector.ResumeLayout(false);
            this.tabPageAux1Detector.ResumeLayout(false);
            this.tabPageAux2Detector.ResumeLayout(false);
            this.tabPageAuxPressure.ResumeLayout(false);
            this.tabPageValve.ResumeLayout(false);
            this.tabPageTimebase.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelDeviceName;
        private System.Windows.Forms.Label labelDeviceIP;
        private System.Windows.Forms.Label labelDetectorFile;
        private System.Windows.Forms.TextBox textBoxDeviceName;
        private System.Windows.Forms.TextBox textBoxIPAddress;
        private System.Windows.Forms.TextBox textBoxDetectorFile;
        private System.Windows.Forms.CheckBox checkBoxVirtualMode;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonRetrieveConfig;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageFrontInlet;
        private System.Windows.Forms.TabPage tabPageBackInlet;
        private System.Windows.Forms.TabPage tabPageALS;
        private System.Windows.Forms.TextBox textBoxALSName;
        private System.Windows.Forms.Label labelALS;
        private System.Windows.Forms.CheckBox checkBoxTrayInstalled;
        private System.Windows.Forms.GroupBox groupBoxBackInjecktor;
        private System.Windows.Forms.GroupBox groupBoxFrontInjector;
        private System.Windows.Forms.Label labelBackInjector;
        private System.Windows.Forms.CheckBox checkBoxBackInjectorInstalled;
        private System.Windows.Forms.TextBox textBoxFrontInjectorName;
        private System.Windows.Forms.Label labelFrontInjector;
        private System.Windows.Forms.CheckBox checkBoxFrontInjectorInstalled;
        private System.Windows.Forms.ComboBox comboBoxBackInjectorType;
        private System.Windows.Forms.ComboBox comboBoxFrontInjectorType;
        private System.Windows.Forms.Label labelBackInjectorType;
        private System.Windows.Forms.Label labelFrontInjectorType;
        private System.Windows.Forms.TabPage tabPageOption;
        private System.Windows.Forms.Label labelPressureUnit;
        private System.Windows.Forms.ComboBox comboBoxPressureUnit;
        private System.Windows.Forms.TabControl tabControlGC7890;
        internal System.Windows.Forms.TabPage tabPageFrontDetector;
        internal System.Windows.Forms.TabPage tabPageBackDetector;
        internal System.Windows.Forms.TabPage tabPageAux1Detector;
        internal System.Windows.Forms.TabPage tabPageAux2Detector;
        private DetectorControl frontDetectorControl;
        private DetectorControl backDetectorControl;
        private DetectorControl aux1DetectorControl;
        private DetectorControl aux2DetectorControl;
        private InletControl frontInletControl;
        private InletControl backInletControl;
        private System.Windows.Forms.TabPage tabPageOven;
        private OvenControl ovenControl;
        private System.Windows.Forms.TabPage tabPageColumn;
        private ColumnControl columnControl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxSinkIP;
        private System.Windows.Forms.TabPage tabPageAuxPressure;
        private AuxPressureControl auxPressureControl;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonSerializeGC;
        private System.Windows.Forms.TabPage tabPageValve;
        private ValveControl valveControl;
        private System.Windows.Forms.TabPage tabPageTimebase;
        private TimebaseControl timebaseControl;
        private System.Windows.Forms.TextBox textBoxBackInjectorName;
        private System.Windows.Forms.CheckBox checkBoxBCRInstalled;
    }
}
