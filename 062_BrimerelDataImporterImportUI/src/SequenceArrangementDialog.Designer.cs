namespace Brimerel.DataImporter.ImportUI
{
    partial class SequenceArrangementDialog
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose ( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose ();
            }
            base.Dispose ( disposing );
        }

        private void InitializeComponent ()
        {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( SequenceArrangementDialog ) );
            this.splitContainer = new System.Windows.Forms.SplitContainer ();
            this.labelAvailableFiles = new System.Windows.Forms.Label ();
            this.panelTreeViewFiles = new System.Windows.Forms.Panel ();
            this.treeViewFiles = new Mivotor.Common.Controls.TreeViewAdvUIAutomation ();
            this.imageList = new System.Windows.Forms.ImageList ( this.components );
            this.panelLabelAvailableFIles = new System.Windows.Forms.Panel ();
            this.panelSequencesAndToolStrip = new System.Windows.Forms.Panel ();
            this.treeViewSequences = new Mivotor.Common.Controls.TreeViewAdvUIAutomation ();
            this.panelToolStrip = new System.Windows.Forms.Panel ();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip ();
            this.toolStripDropDownSequence = new System.Windows.Forms.ToolStripDropDownButton ();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator ();
            this.sortByInjectionTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator ();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
            this.toolStripDropDownInjection = new System.Windows.Forms.ToolStripDropDownButton ();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem ();
            this.panelTreeViewSequences = new System.Windows.Forms.Panel ();
            this.panelLabelSequences = new System.Windows.Forms.Panel ();
            this.labelSequences = new System.Windows.Forms.Label ();
            this.panelDirection = new System.Windows.Forms.Panel ();
            this.buttonRemoveFile = new Syncfusion.Windows.Forms.ButtonAdv ();
            this.buttonAddFile = new Syncfusion.Windows.Forms.ButtonAdv ();
            this.buttonCancel = new Syncfusion.Windows.Forms.ButtonAdv ();
            this.buttonOK = new Syncfusion.Windows.Forms.ButtonAdv ();
            this.panelButtons = new System.Windows.Forms.Panel ();
            this.panelInfo = new System.Windows.Forms.Panel ();
            this.panelConfiguration = new System.Windows.Forms.Panel ();
            this.labelDescription = new System.Windows.Forms.Label ();
            this.miniToolStrip = new System.Windows.Forms.ToolStrip ();
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainer ) ).BeginInit ();
            this.splitContainer.Panel1.SuspendLayout ();
            this.splitContainer.Panel2.SuspendLayout ();
            this.splitContainer.SuspendLayout ();
            this.panelTreeViewFiles.SuspendLayout ();
            ( (System.ComponentModel.ISupportInitialize)( this.treeViewFiles ) ).BeginInit ();
            this.panelSequencesAndToolStrip.SuspendLayout ();
            ( (System.ComponentModel.ISupportInitialize)( this.treeViewSequences ) ).BeginInit ();
            this.panelToolStrip.SuspendLayout ();
            this.toolStrip1.SuspendLayout ();
            this.panelLabelSequences.SuspendLayout ();
            this.panelDirection.SuspendLayout ();
            this.panelButtons.SuspendLayout ();
            this.panelInfo.SuspendLayout ();
            this.panelConfiguration.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources ( this.splitContainer, "splitContainer" );
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add ( this.labelAvailableFiles );
            this.splitContainer.Panel1.Controls.Add ( this.panelTreeViewFiles );
            this.splitContainer.Panel1.Controls.Add ( this.panelLabelAvailableFIles );
            resources.ApplyResources ( this.splitContainer.Panel1, "splitContainer.Panel1" );
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add ( this.panelSequencesAndToolStrip );
            this.splitContainer.Panel2.Controls.Add ( this.panelLabelSequences );
            this.splitContainer.Panel2.Controls.Add ( this.panelDirection );
            resources.ApplyResources ( this.splitContainer.Panel2, "splitContainer.Panel2" );
            // 
            // labelAvailableFiles
            // 
            resources.ApplyResources ( this.labelAvailableFiles, "labelAvailableFiles" );
            this.labelAvailableFiles.Name = "labelAvailableFiles";
            // 
            // panelTreeViewFiles
            // 
            resources.ApplyResources ( this.panelTreeViewFiles, "panelTreeViewFiles" );
            this.panelTreeViewFiles.Controls.Add ( this.treeViewFiles );
            this.panelTreeViewFiles.Name = "panelTreeViewFiles";
            // 
            // treeViewFiles
            // 
            this.treeViewFiles.CanSelectDisabledNode = false;
            resources.ApplyResources ( this.treeViewFiles, "treeViewFiles" );
            this.treeViewFiles.FullRowSelect = true;
            this.treeViewFiles.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.Office2007;
            // 
            // 
            // 
            this.treeViewFiles.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewFiles.HelpTextControl.Location = ( (System.Drawing.Point)( resources.GetObject ( "treeViewFiles.HelpTextControl.Location" ) ) );
            this.treeViewFiles.HelpTextControl.Name = "helpText";
            this.treeViewFiles.HelpTextControl.Size = ( (System.Drawing.Size)( resources.GetObject ( "treeViewFiles.HelpTextControl.Size" ) ) );
            this.treeViewFiles.HelpTextControl.TabIndex = ( (int)( resources.GetObject ( "treeViewFiles.HelpTextControl.TabIndex" ) ) );
            this.treeViewFiles.HelpTextControl.Text = resources.GetString ( "treeViewFiles.HelpTextControl.Text" );
            this.treeViewFiles.HideSelection = false;
            this.treeViewFiles.MetroColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 17 ) ) ) ), ( (int)( ( (byte)( 158 ) ) ) ), ( (int)( ( (byte)( 218 ) ) ) ) );
            this.treeViewFiles.Name = "treeViewFiles";
            this.treeViewFiles.Office2007ScrollBars = true;
            this.treeViewFiles.Office2007ScrollBarsColorScheme = Syncfusion.Windows.Forms.Office2007ColorScheme.Managed;
            this.treeViewFiles.Office2010ScrollBarsColorScheme = Syncfusion.Windows.Forms.Office2010ColorScheme.Managed;
            this.treeViewFiles.SelectionMode = Syncfusion.Windows.Forms.Tools.TreeSelectionMode.MultiSelectSameLevel;
            this.treeViewFiles.ShowFocusRect = true;
            this.treeViewFiles.StateImageList = this.imageList;
            this.treeViewFiles.Style = Syncfusion.Windows.Forms.Tools.TreeStyle.Default;
            this.treeViewFiles.ThemesEnabled = true;
            // 
            // 
            // 
            this.treeViewFiles.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.treeViewFiles.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewFiles.ToolTipControl.Location = ( (System.Drawing.Point)( resources.GetObject ( "treeViewFiles.ToolTipControl.Location" ) ) );
            this.treeViewFiles.ToolTipControl.Name = "toolTip";
            this.treeViewFiles.ToolTipControl.Size = ( (System.Drawing.Size)( resources.GetObject ( "treeViewFiles.ToolTipControl.Size" ) ) );
            this.treeViewFiles.ToolTipControl.TabIndex = ( (int)( resources.GetObject ( "treeViewFiles.ToolTipControl.TabIndex" ) ) );
            this.treeViewFiles.ToolTipControl.Text = resources.GetString ( "treeViewFiles.ToolTipControl.Text" );
            this.treeViewFiles.AfterSelect += new System.EventHandler ( this.TreeViewFilesAfterSelect );
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources ( this.imageList, "imageList" );
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelLabelAvailableFIles
            // 
            resources.ApplyResources ( this.panelLabelAvailableFIles, "panelLabelAvailableFIles" );
            this.panelLabelAvailableFIles.Name = "panelLabelAvailableFIles";
            // 
            // panelSequencesAndToolStrip
            // 
            this.panelSequencesAndToolStrip.Controls.Add ( this.treeViewSequences );
            this.panelSequencesAndToolStrip.Controls.Add ( this.panelToolStrip );
            this.panelSequencesAndToolStrip.Controls.Add ( this.panelTreeViewSequences );
            resources.ApplyResources ( this.panelSequencesAndToolStrip, "panelSequencesAndToolStrip" );
            this.panelSequencesAndToolStrip.Name = "panelSequencesAndToolStrip";
            // 
            // treeViewSequences
            // 
            this.treeViewSequences.CanSelectDisabledNode = false;
            resources.ApplyResources ( this.treeViewSequences, "treeViewSequences" );
            this.treeViewSequences.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.Office2007;
            // 
            // 
            // 
            this.treeViewSequences.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewSequences.HelpTextControl.Location = ( (System.Drawing.Point)( resources.GetObject ( "treeViewSequences.HelpTextControl.Location" ) ) );
            this.treeViewSequences.HelpTextControl.Name = "helpText";
            this.treeViewSequences.HelpTextControl.Size = ( (System.Drawing.Size)( resources.GetObject ( "treeViewSequences.HelpTextControl.Size" ) ) );
            this.treeViewSequences.HelpTextControl.TabIndex = ( (int)( resources.GetObject ( "treeViewSequences.HelpTextControl.TabIndex" ) ) );
            this.treeViewSequences.HelpTextControl.Text = resources.GetString ( "treeViewSequences.HelpTextControl.Text" );
            this.treeViewSequences.HideSelection = false;
            this.treeViewSequences.MetroColor = System.Drawing.Color.FromArgb ( ( (int)( ( (byte)( 17 ) ) ) ), ( (int)( ( (byte)( 158 ) ) ) ), ( (int)( ( (byte)( 218 ) ) ) ) );
            this.treeViewSequences.Name = "treeViewSequences";
            this.treeViewSequences.Office2007ScrollBars = true;
            this.treeViewSequences.Office2007ScrollBarsColorScheme = Syncfusion.Windows.Forms.Office2007ColorScheme.Managed;
            this.treeViewSequences.Office2010ScrollBarsColorScheme = Syncfusion.Windows.Forms.Office2010ColorScheme.Managed;
            this.treeViewSequences.OwnerDrawNodes = true;
            this.treeViewSequences.SelectionMode = Syncfusion.Windows.Forms.Tools.TreeSelectionMode.MultiSelectSameLevel;
            this.treeViewSequences.ShowFocusRect = true;
            this.treeViewSequences.StateImageList = this.imageList;
            this.treeViewSequences.Style = Syncfusion.Windows.Forms.Tools.TreeStyle.Default;
            this.treeViewSequences.ThemesEnabled = true;
            // 
            // 
            // 
            this.treeViewSequences.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.treeViewSequences.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeViewSequences.ToolTipControl.Location = ( (System.Drawing.Point)( resources.GetObject ( "treeViewSequences.ToolTipControl.Location" ) ) );
            this.treeViewSequences.ToolTipControl.Name = "toolTip";
            this.treeViewSequences.ToolTipControl.Size = ( (System.Drawing.Size)( resources.GetObject ( "treeViewSequences.ToolTipControl.Size" ) ) );
            this.treeViewSequences.ToolTipControl.TabIndex = ( (int)( resources.GetObject ( "treeViewSequences.ToolTipControl.TabIndex" ) ) );
            this.treeViewSequences.ToolTipControl.Text = resources.GetString ( "treeViewSequences.ToolTipControl.Text" );
            this.treeViewSequences.BeforeNodePaint += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvPaintEventHandler ( this.TreeViewSequencesBeforeNodePaint );
            this.treeViewSequences.AfterSelect += new System.EventHandler ( this.TreeViewSequencesAfterSelect );
            // 
            // panelToolStrip
            // 
            this.panelToolStrip.Controls.Add ( this.toolStrip1 );
            resources.ApplyResources ( this.panelToolStrip, "panelToolStrip" );
            this.panelToolStrip.Name = "panelToolStrip";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources ( this.toolStrip1, "toolStrip1" );
            this.toolStrip1.GripMargin = new System.Windows.Forms.Padding ( 0 );
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size ( 20, 20 );
            this.toolStrip1.Items.AddRange ( new System.Windows.Forms.ToolStripItem [] {
            this.toolStripDropDownSequence,
            this.toolStripDropDownInjection} );
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripDropDownSequence
            // 
            this.toolStripDropDownSequence.BackColor = System.Drawing.Color.Transparent;
            this.toolStripDropDownSequence.DropDownItems.AddRange ( new System.Windows.Forms.ToolStripItem [] {
            this.removeToolStripMenuItem,
            this.toolStripMenuItem1,
            this.sortByInjectionTimeToolStripMenuItem,
            this.toolStripMenuItem2,
            this.renameToolStripMenuItem,
            this.addToolStripMenuItem} );
            this.toolStripDropDownSequence.Image = global::Brimerel.DataImporter.Properties.Resources.Sequence16;
            resources.ApplyResources ( this.toolStripDropDownSequence, "toolStripDropDownSequence" );
            this.toolStripDropDownSequence.Margin = new System.Windows.Forms.Padding ( 3 );
            this.toolStripDropDownSequence.Name = "toolStripDropDownSequence";
            // 
            // removeToolStripMenuItem
            // 
            resources.ApplyResources ( this.removeToolStripMenuItem, "removeToolStripMenuItem" );
            this.removeToolStripMenuItem.Image = global::Brimerel.DataImporter.Properties.Resources.Minus16;
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Click += new System.EventHandler ( this.RemoveToolStripMenuItemClick );
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources ( this.toolStripMenuItem1, "toolStripMenuItem1" );
            // 
            // sortByInjectionTimeToolStripMenuItem
            // 
            resources.ApplyResources ( this.sortByInjectionTimeToolStripMenuItem, "sortByInjectionTimeToolStripMenuItem" );
            this.sortByInjectionTimeToolStripMenuItem.Image = global::Brimerel.DataImporter.Properties.Resources.Sort16;
            this.sortByInjectionTimeToolStripMenuItem.Name = "sortByInjectionTimeToolStripMenuItem";
            this.sortByInjectionTimeToolStripMenuItem.Click += new System.EventHandler ( this.SortByInjectionTimeToolStripMenuItemClick );
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources ( this.toolStripMenuItem2, "toolStripMenuItem2" );
            // 
            // renameToolStripMenuItem
            // 
            resources.ApplyResources ( this.renameToolStripMenuItem, "renameToolStripMenuItem" );
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Click += new System.EventHandler ( this.RenameToolStripMenuItemClick );
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Image = global::Brimerel.DataImporter.Properties.Resources.Add16;
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources ( this.addToolStripMenuItem, "addToolStripMenuItem" );
            this.addToolStripMenuItem.Click += new System.EventHandler ( this.AddToolStripMenuItemClick );
            // 
            // toolStripDropDownInjection
            // 
            this.toolStripDropDownInjection.BackColor = System.Drawing.Color.Transparent;
            this.toolStripDropDownInjection.DropDownItems.AddRange ( new System.Windows.Forms.ToolStripItem [] {
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem} );
            resources.ApplyResources ( this.toolStripDropDownInjection, "toolStripDropDownInjection" );
            this.toolStripDropDownInjection.Image = global::Brimerel.DataImporter.Properties.Resources.Injection16;
            this.toolStripDropDownInjection.Margin = new System.Windows.Forms.Padding ( 3 );
            this.toolStripDropDownInjection.Name = "toolStripDropDownInjection";
            // 
            // moveUpToolStripMenuItem
            // 
            resources.ApplyResources ( this.moveUpToolStripMenuItem, "moveUpToolStripMenuItem" );
            this.moveUpToolStripMenuItem.Image = global::Brimerel.DataImporter.Properties.Resources.Up16;
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            this.moveUpToolStripMenuItem.Click += new System.EventHandler ( this.MoveUpToolStripMenuItemClick );
            // 
            // moveDownToolStripMenuItem
            // 
            resources.ApplyResources ( this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem" );
            this.moveDownToolStripMenuItem.Image = global::Brimerel.DataImporter.Properties.Resources.Down16;
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            this.moveDownToolStripMenuItem.Click += new System.EventHandler ( this.MoveDownToolStripMenuItemClick );
            // 
            // panelTreeViewSequences
            // 
            resources.ApplyResources ( this.panelTreeViewSequences, "panelTreeViewSequences" );
            this.panelTreeViewSequences.Name = "panelTreeViewSequences";
            // 
            // panelLabelSequences
            // 
            this.panelLabelSequences.Controls.Add ( this.labelSequences );
            resources.ApplyResources ( this.panelLabelSequences, "panelLabelSequences" );
            this.panelLabelSequences.Name = "panelLabelSequences";
            // 
            // labelSequences
            // 
            resources.ApplyResources ( this.labelSequences, "labelSequences" );
            this.labelSequences.Name = "labelSequences";
            // 
            // panelDirection
            // 
            this.panelDirection.BackColor = System.Drawing.SystemColors.Control;
            this.panelDirection.Controls.Add ( this.buttonRemoveFile );
            this.panelDirection.Controls.Add ( this.buttonAddFile );
            resources.ApplyResources ( this.panelDirection, "panelDirection" );
            this.panelDirection.Name = "panelDirection";
            // 
            // buttonRemoveFile
            // 
            resources.ApplyResources ( this.buttonRemoveFile, "buttonRemoveFile" );
            this.buttonRemoveFile.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2010;
            this.buttonRemoveFile.BackColor = System.Drawing.Color.Transparent;
            this.buttonRemoveFile.Image = global::Brimerel.DataImporter.Properties.Resources.Left16;
            this.buttonRemoveFile.Name = "buttonRemoveFile";
            this.buttonRemoveFile.Office2007ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Managed;
            this.buttonRemoveFile.UseVisualStyle = false;
            this.buttonRemoveFile.Click += new System.EventHandler ( this.ButtonRemoveFileClick );
            // 
            // buttonAddFile
            // 
            resources.ApplyResources ( this.buttonAddFile, "buttonAddFile" );
            this.buttonAddFile.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2010;
            this.buttonAddFile.BackColor = System.Drawing.Color.Transparent;
            this.buttonAddFile.Image = global::Brimerel.DataImporter.Properties.Resources.Right16;
            this.buttonAddFile.Name = "buttonAddFile";
            this.buttonAddFile.Office2007ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Managed;
            this.buttonAddFile.UseVisualStyle = false;
            this.buttonAddFile.Click += new System.EventHandler ( this.ButtonAddFileClick );
            // 
            // buttonCancel
            // 
            resources.ApplyResources ( this.buttonCancel, "buttonCancel" );
            this.buttonCancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2010;
            this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Office2007ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Managed;
            this.buttonCancel.UseVisualStyle = false;
            this.buttonCancel.Click += new System.EventHandler ( this.ButtonCancelClick );
            // 
            // buttonOK
            // 
            resources.ApplyResources ( this.buttonOK, "buttonOK" );
            this.buttonOK.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2010;
            this.buttonOK.BackColor = System.Drawing.Color.Transparent;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Office2007ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Managed;
            this.buttonOK.UseVisualStyle = false;
            this.buttonOK.Click += new System.EventHandler ( this.ButtonOkClick );
            // 
            // panelButtons
            // 
            resources.ApplyResources ( this.panelButtons, "panelButtons" );
            this.panelButtons.BackColor = System.Drawing.SystemColors.Control;
            this.panelButtons.Controls.Add ( this.buttonCancel );
            this.panelButtons.Controls.Add ( this.buttonOK );
            this.panelButtons.Name = "panelButtons";
            // 
            // panelInfo
            // 
            resources.ApplyResources ( this.panelInfo, "panelInfo" );
            this.panelInfo.BackColor = System.Drawing.SystemColors.Control;
            this.panelInfo.Controls.Add ( this.panelConfiguration );
            this.panelInfo.Controls.Add ( this.labelDescription );
            this.panelInfo.Name = "panelInfo";
            // 
            // panelConfiguration
            // 
            resources.ApplyResources ( this.panelConfiguration, "panelConfiguration" );
            this.panelConfiguration.Controls.Add ( this.splitContainer );
            this.panelConfiguration.Name = "panelConfiguration";
            // 
            // labelDescription
            // 
            resources.ApplyResources ( this.labelDescription, "labelDescription" );
            this.labelDescription.Name = "labelDescription";
            // 
            // miniToolStrip
            // 
            this.miniToolStrip.CanOverflow = false;
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.ImageScalingSize = new System.Drawing.Size ( 20, 20 );
            resources.ApplyResources ( this.miniToolStrip, "miniToolStrip" );
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // SequenceArrangementDialog
            // 
            resources.ApplyResources ( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add ( this.panelButtons );
            this.Controls.Add ( this.panelInfo );
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SequenceArrangementDialog";
            this.UseOffice2007SchemeBackColor = true;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler ( this.SequenceArrangementDialogHelpButtonClicked );
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler ( this.SequenceArrangementDialogFormClosing );
            this.Shown += new System.EventHandler ( this.SequenceArrangementDialogShown );
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler ( this.SequenceArrangementDialogHelpRequested );
            this.Resize += new System.EventHandler ( this.SequenceArrangementDialogResize );
            this.splitContainer.Panel1.ResumeLayout ( false );
            this.splitContainer.Panel1.PerformLayout ();
            this.splitContainer.Panel2.ResumeLayout ( false );
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainer ) ).EndInit ();
            this.splitContainer.ResumeLayout ( false );
            this.panelTreeViewFiles.ResumeLayout ( false );
            ( (System.ComponentModel.ISupportInitialize)( this.treeViewFiles ) ).EndInit ();
            this.panelSequencesAndToolStrip.ResumeLayout ( false );
            ( (System.ComponentModel.ISupportInitialize)( this.treeViewSequences ) ).EndInit ();
            this.panelToolStrip.ResumeLayout ( false );
            this.panelToolStrip.PerformLayout ();
            this.toolStrip1.ResumeLayout ( false );
            this.toolStrip1.PerformLayout ();
            this.panelLabelSequences.ResumeLayout ( false );
            this.panelLabelSequences.PerformLayout ();
            this.panelDirection.ResumeLayout ( false );
            this.panelDirection.PerformLayout ();
            this.panelButtons.ResumeLayout ( false );
            this.panelInfo.ResumeLayout ( false );
            this.panelInfo.PerformLayout ();
            this.panelConfiguration.ResumeLayout ( false );
            this.ResumeLayout ( false );
            this.PerformLayout ();
        }

        private Syncfusion.Windows.Forms.ButtonAdv buttonCancel;
        private Syncfusion.Windows.Forms.ButtonAdv buttonOK;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.ImageList imageList;
        private Syncfusion.Windows.Forms.ButtonAdv buttonAddFile;
        private Syncfusion.Windows.Forms.ButtonAdv buttonRemoveFile;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panelDirection;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Panel panelConfiguration;
        private System.Windows.Forms.Label labelAvailableFiles;
        private System.Windows.Forms.ToolStrip miniToolStrip;
        private System.Windows.Forms.Panel panelTreeViewFiles;
        private Syncfusion.Windows.Forms.Tools.TreeViewAdv treeViewFiles;
        private System.Windows.Forms.Panel panelLabelAvailableFIles;
        private System.Windows.Forms.Panel panelLabelSequences;
        private System.Windows.Forms.Label labelSequences;
        private System.Windows.Forms.Panel panelSequencesAndToolStrip;
        private Syncfusion.Windows.Forms.Tools.TreeViewAdv treeViewSequences;
        private System.Windows.Forms.Panel panelToolStrip;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownSequence;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem sortByInjectionTimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownInjection;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.Panel panelTreeViewSequences;
    }
}
