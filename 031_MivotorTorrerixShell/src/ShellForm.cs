/*
 * Main console window. It hosts a MainConsole view, which also serves as the console environment,
 * together with a status view docked at the bottom, and it routes the menu strip, keyboard
 * shortcuts and window messages to features of the selected console object. Startup runs in two
 * stages: OnLoad restores the saved window settings and loads tool add-ins, then OnShown applies
 * command-line arguments or the saved default category, closes the splash screen and posts license
 * warnings. Most menu handlers either invoke a ConsoleFeatures value on the selected console
 * object, or select a specific console object first and invoke the feature on it. Each drop-down
 * re-evaluates which of its items are enabled every time it opens. Closing saves settings only
 * when no step cancels it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.InjectionQuery;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Common.UserProfiles;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.DataViews;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Shell.Properties;
using Mivotor.Torrerix.UserInterface.CommonControls.AboutForm;
using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;
using Mivotor.Torrerix.UserInterface.DataTypeControls.ObjectAudittrail;
using Mivotor.Torrerix.UserInterface.InstrumentControls;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame;
using Mivotor.Torrerix.UserInterface.VisualComponents.Qualification;
using Mivotor.Torrerix.VirtualColumn;
using Mivotor.Common;
using Mivotor.Common.Controls;
using Mivotor.Common.Utilities;
using Brimerel.Torrerix.Common.LicenseManagement;
using Brimerel.Torrerix.Sdk.Addins;
using log4net;

namespace Mivotor.Torrerix.Shell
{
	/// <summary>
	/// Defines the main Chromeleon console window.
	/// </summary>
	public class ShellForm : Syncfusion.Windows.Forms.Office2007Form, IConsoleEnvironmentProvider
	{
		/// <summary>
		/// Shared logger for every console window; errors from add-ins, menu actions and message
		/// handling are written here before they are reported.
		/// </summary>
		private static readonly ILog s_Log = LogManager.GetLogger(typeof(ShellForm));
		/// <summary>
		/// Counts console windows loaded in single-instance mode so that later windows get a
		/// numbered title; it is only ever incremented.
		/// </summary>
		private static int s_ConsoleWindowCount;

		/// <summary>
		/// Used both when clipping restored bounds to the screen and as the smallest width and
		/// height a restored window may have.
		/// </summary>
		private static readonly int m_MinWidth = 600;
		private static readonly int m_MinHeight = 400;

		/// <summary>
		/// Backup extensions are compared against a lowercased file extension in Restore, so they
		/// must stay lowercase for the switch cases to match.
		/// </summary>
		public const string DataBackupFileExtension = ".cmbx";
        public const string CM6DataBackupFileExtension = ".cmb";
        public const string PanelBackupFileExtension = ".panx";
		public const string eWorkflowBackupFileExtension = ".ewfx";

		/// <summary>
		/// Writes to the collection of console selected objects.
		/// </summary>
		private IConsoleEnvironment m_ConsoleEnvironment;

		/// <summary>
		/// Allows to automatically assign a console command context and to convert console data URLs to Brimerel Data URLs;
		/// typically used by command addins.
		/// </summary>
		private SimpleCommandContext m_SimpleCommandContext;

		/// <summary>
		/// Banner message to warn a user about an upcoming expiration of a license.
		/// </summary>
		/// <remarks>Available at startup or with an updated license.</remarks>
		private Guid m_LicenseExpirationMessageId = Guid.Empty;

		/// <summary>
		/// Returns teh main console view.
		/// </summary>
		private MainConsole ConsoleView { get; set; }

		/// <summary>
		/// Returns the selected console environment.
		/// </summary>
		public IConsoleEnvironment ConsoleEnvironment
		{
			// Returns the environment assigned in CreateViews; it is set to null during Dispose.
			get => m_ConsoleEnvironment;

			// Private so that the PropertyChanged subscription and the command context can only be
			// changed together through this setter.
			private set
			{
				// Reassigning the same instance does nothing, which avoids subscribing the same
				// handler twice.
				if (value != m_ConsoleEnvironment)
				{
					if (m_ConsoleEnvironment != null)
					{
						// Unhooks the old environment so that it no longer drives navigation
						// button updates on this form.
						m_ConsoleEnvironment.PropertyChanged -= OnConsoleEnvironmentPropertyChanged;
					}

					// Stored before CommandContext is read below, because the lazy getter builds
					// the context from ConsoleEnvironment; on the first assignment the new context
					// is therefore created with the new value.
					m_ConsoleEnvironment = value;

					if (m_ConsoleEnvironment != null)
					{
						// Every property change of the environment refreshes the back and forward
						// button states.
						m_ConsoleEnvironment.PropertyChanged += OnConsoleEnvironmentPropertyChanged;
					}

					// Keeps add-in commands bound to the same environment as the form.
					CommandContext.ConsoleEnvironment = value;
				}
			}
		}

		/// <summary>
		/// Returns the main status view.
		/// </summary>
		private MainStatus StatusView { get; set; }

		/// <summary>
		/// Command-line arguments used to configure the Chromeleon shell.
		/// This should only be used in very limited
		/// cases to allow the depricated "open the database directly" functionality.
		/// </summary>
		private String[] CommandLineArgs { get; set; }

		/// <summary>
		/// Exposes the designer-created message bar to other classes in the assembly.
		/// </summary>
		internal MessageBar MessageBar => m_MessageBar;

		/// <summary>
		/// Read from settings in OnLoad and applied in OnShown, unless command-line arguments have
		/// already selected something.
		/// </summary>
		private ConsoleCategory DefaultConsoleCategory { get; set; }

		/// <summary>
		/// Creates a new console form.
		/// </summary>
		public ShellForm()
		{
			// Colors are applied before the designer code runs, so the controls created there
			// start from the themed form.
			TorrerixColors.Apply(this);

			// ToolStripManager.Renderer is process-wide, so every tool strip that uses the manager
			// render mode gets these colors and the navigation button rendering, not only this
			// form's menu.
			ToolStripManager.Renderer = new ShellToolStripRenderer(new CustomProfessionalColors());

			// Creates the menu strip, the message bar and the navigation timer; CreateViews
			// depends on these controls already existing.
			InitializeComponent();

			this.Icon = Resources.ChromLach;

			// Must run after InitializeComponent, because the console view is brought to the front
			// of controls that the designer code adds.
			CreateViews();

			// Shortcut keys are assigned in code after the resources have been applied, so these
			// values win over any set by the designer.
			this.m_MenuItemUndo.ShortcutKeys = Keys.Control | Keys.Z;
			this.m_MenuItemRedo.ShortcutKeys = Keys.Control | Keys.Y;

			this.m_MenuItemInstrumentView.ShortcutKeys = Keys.Control | Keys.I;
			this.m_MenuItemDataView.ShortcutKeys = Keys.Control | Keys.D;
			this.m_MenuItemEworkflowView.ShortcutKeys = Keys.Control | Keys.W;
		}

		/// <summary>
		/// Checks to see which plugins are enabled and enables/disables the associated menu item accordingly.
		/// </summary>
		private void EnablePlugins()
		{
			// Walks the Tools drop-down; only items whose Tag is an IMenuCommandInfo, which
			// LoadPlugins adds, are touched, and built-in items are skipped.
			foreach (Object obj in this.m_MenuItemTools.DropDownItems)
			{
				System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = obj as System.Windows.Forms.ToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					IMenuCommandInfo menuCommandInfo = toolStripMenuItem.Tag as IMenuCommandInfo;
					if (menuCommandInfo != null)
					{
						String reason;
						// The add-in decides whether it is enabled and, when it is not, supplies a
						// reason.
						toolStripMenuItem.Enabled = menuCommandInfo.IsEnabled(out reason);
						// The tooltip shows the description when the item is enabled and the
						// reason it is disabled otherwise.
						toolStripMenuItem.ToolTipText = toolStripMenuItem.Enabled ? menuCommandInfo.Description : reason;
					}
				}
			}
		}

		/// <summary>
		/// Returns a lazy-initialized command context associated with the current console environment.
		/// </summary>
		private SimpleCommandContext CommandContext
		{
			// Created on first use with the current ConsoleEnvironment; later environment changes
			// reach it through the ConsoleEnvironment setter.
			get
			{
				// Not thread-safe, but it is only used from UI code in this form.
				if (m_SimpleCommandContext == null)
				{
					m_SimpleCommandContext = new SimpleCommandContext(ConsoleEnvironment);
				}

				return m_SimpleCommandContext;
			}
		}

		/// <summary>
		/// Loads all console plugins.
		/// </summary>
		private void LoadPlugins()
		{
			// Any failure is logged and leaves the form working without add-in tools.
			try
			{
				// Items are collected in a list first, so an exception while enumerating the
				// add-in commands adds nothing to the Tools menu.
				IThirdPartyManager pathway = ServiceLocator.GetService<IThirdPartyManager>();
				List<System.Windows.Forms.ToolStripMenuItem> list = new List<System.Windows.Forms.ToolStripMenuItem>();
				foreach (IMenuCommandInfo menuCommandInfo in pathway.GetConsoleToolsCommands())
				{
					menuCommandInfo.AssignCommandContext(CommandContext);
					System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(menuCommandInfo.Name)
					{
						Tag = menuCommandInfo,
						Image = menuCommandInfo.Image,
						ToolTipText = menuCommandInfo.Description
					};
					list.Add(toolStripMenuItem);
				}

				// The separator is added only when at least one add-in item follows it; with no
				// add-ins the Tools menu stays unchanged.
				if (list.Count > 0)
				{
					this.m_MenuItemTools.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
				}
				foreach (System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2 in list)
				{
					// The click handler reads the IMenuCommandInfo back from Tag, so Tag must stay
					// set on these items.
					toolStripMenuItem2.Click += new global::System.EventHandler(this.OnExtensionToolStripMenuItemClick);
					this.m_MenuItemTools.DropDownItems.Add(toolStripMenuItem2);
				}
			}
			catch (Exception ex)
			{
				// Logged with an empty message; the exception itself carries the details.
				s_Log.Error("", ex);
			}
		}

		/// <summary>
		/// Gathers the URLs selected in the active console category and passes them to the add-in
		/// stored in the clicked item's Tag.
		/// </summary>
		private void OnExtensionToolStripMenuItemClick(object sender, global::System.EventArgs e)
		{
			try
			{
				// Without an environment there is no selection to hand to the add-in, so the
				// command is not run.
				if (ConsoleEnvironment == null)
				{
					s_Log.Warn("No console environment available, failed to execute third party command");
					return;
				}

				// evaluate selected URLs
				var urls = new List<Uri>();
				// URLs are appended as found without removing duplicates, so the add-in may
				// receive the same item twice, for example when the selected data item is also in
				// the browser selection.
				switch (ConsoleEnvironment.SelectedCategory)
				{
					case ConsoleCategory.InstrumentConsole:
						if (ConsoleEnvironment.SelectedInstrumentListItem != null)
						{
							urls.Add(ConsoleEnvironment.SelectedInstrumentListItem.Uri);
						}
						break;
					case ConsoleCategory.DataConsole:
						// An injection query item is shown in the query result browser, so the
						// selection is read from that console object instead of the subset
						// browser.
						var displayMode = ConsoleEnvironment.SelectedDataItem is IInjectionQueryDataItem
							? ConsoleObjectId.InjectionQueryResultDataBrowser
							: ConsoleObjectId.DataBrowserSubset;
						// The plain selection and the expanded selection are both gathered; either
						// query may return null, in which case nothing is added.
						var sourceBrowserItems = ConsoleHelper.QueryObjectStatus<IEnumerable<Uri>>(
							ConsoleEnvironment, displayMode, ConsoleObjectStatus.SelectedUrl);
						if (sourceBrowserItems != null)
						{
							urls.AddRange(sourceBrowserItems);
						}

						// The expanded selection is queried from the same display mode and
						// appended after the plain selection.
						var targetBrowserItems = ConsoleHelper.QueryObjectStatus<IEnumerable<Uri>>(
							ConsoleEnvironment, displayMode, ConsoleObjectStatus.ExpandedSelectedUrl);
						if (targetBrowserItems != null)
						{
							urls.AddRange(targetBrowserItems);
						}

						// add selected data item manually (because of old/new data browser)
						if (ConsoleEnvironment.SelectedDataItem != null)
						{
							// The selected data item is appended last, even if a browser query
							// already returned it.
							urls.Add(ConsoleEnvironment.SelectedDataItem.Url);
						}
						break;
					case ConsoleCategory.EworkflowsConsole:
						// Only the expanded selection is queried for eWorkflows, followed by the
						// selected eWorkflow itself.
						var eworkflowsUrls = ConsoleHelper.QueryObjectStatus<IEnumerable<Uri>>(
							ConsoleEnvironment, ConsoleObjectId.EworkflowsDataBrowser, ConsoleObjectStatus.ExpandedSelectedUrl);
						if (eworkflowsUrls != null)
						{
							urls.AddRange(eworkflowsUrls);
						}

						// add selected data item manually (because of old/new data browser)
						if (ConsoleEnvironment.SelectedEworkflow != null)
						{
							// Appended even if it already came from the browser query.
							urls.Add(ConsoleEnvironment.SelectedEworkflow.Url);
						}
						break;
					default:
						s_Log.Warn ("Add-In execution: Console category not supported. No selected urls available.");
						break;
				}

				// try execute add-in
				var toolStripMenuItem = sender as System.Windows.Forms.ToolStripMenuItem;
				// The add-in runs even with an empty URL list, for example in an unsupported
				// category.
				if (toolStripMenuItem != null)
				{
					var menuCommandInfo = toolStripMenuItem.Tag as IMenuCommandInfo;
					if (menuCommandInfo != null)
					{
						// Any exception from the add-in is caught below, logged and reported to
						// the user.
						menuCommandInfo.Instance.Execute(urls);
					}
				}
			}
			catch (Exception ex)
			{
				// Both logged and reported, so the user sees add-in failures and they also reach
				// the log.
				s_Log.Error(ex);
				ChromeleonExceptionHandler.ReportError(ex);
			}
		}

		/// <summary>
		/// Entry point for opening a console window. Without arguments it always creates a new
		/// window. With arguments it creates a window only when none is active, and otherwise hands
		/// the arguments to the active window and returns null, which callers must handle.
		/// </summary>
		public static ShellForm CreateMainWindow(params string[] arguments)
		{
			// An empty array opens a fresh console even if another console is already active.
			if (arguments.Length == 0)
			{
				return CreateNewConsole();
			}

			// The arguments are stored rather than processed here; OnShown processes them once the
			// view is visible.
			if (InstanceController.AppController.ActiveShellForm == null)
			{
				ShellForm shellForm = CreateNewConsole();
				shellForm.CommandLineArgs = arguments;
				return shellForm;
			}

			// The existing console is activated and processes the arguments at once; no new window
			// is created.
			InstanceController.AppController.ActiveShellForm.Activate();
			InstanceController.AppController.ActiveShellForm.ConsoleView.ProcessArguments(arguments);
			return null;
		}

		/// <summary>
		/// Kept as a single construction point for new consoles.
		/// </summary>
		private static ShellForm CreateNewConsole()
		{
			// Create the shell form
			return new ShellForm();
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// true if managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// base.Dispose runs in finally so the form is released even if an unsubscribe throws.
			try
			{
				if (disposing)
				{
					// Unhooks the import event wired up in CreateViews.
					ConsoleView.OnImportSelected -= OnRestore;

					Application.EnterThreadModal -= OnApplicationEnterThreadModal;

					// Goes through the property setter, which removes the PropertyChanged handler
					// and clears the command context's environment.
					ConsoleEnvironment = null;

					if (components != null)
					{
						components.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Raises the <see cref="UserControl.Load" /> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			// Everything below needs the running application, so it is skipped in the designer.
			if (!DesignMode)
			{
				// Registers this form with the application controller before the title and
				// settings are applied.
				InstanceController.AppController.AddMainForm(this);

				// improved ALT-TAB behavior
				CommandLineRedirector.RegisterConsole(Handle);

				// Set the title
				if (ShellApplication.MultiInstances)
				{
					// In multi-instance mode the title carries the logged-on user's name in front,
					// for example "name - " followed by the console title; with nobody logged on
					// the prefix is empty.
					String userPrefix = LogonData.LoggedOnUser != null
						? LogonData.LoggedOnUser.Name + " - "
						: String.Empty;
					Text = userPrefix + Resources.ConsoleWindowTitle;
				}
				else
				{
					// In single-instance mode the second window loaded is titled with " #2", the
					// third with " #3", and so on; the first has no suffix.
					s_ConsoleWindowCount++;

					Text = s_ConsoleWindowCount > 1
						? Resources.ConsoleWindowTitle + " #" + s_ConsoleWindowCount
						: Resources.ConsoleWindowTitle;
				}

				// Load plugins
				LoadPlugins();

				// Load settings
				ConsoleSettings settings = new ConsoleSettings();
				// Settings are loaded after the plugins, and their values are applied to bounds,
				// window state and the console view below.
				settings.Load();

				// Set the bounds of the control
				if (!settings.DefaultBounds.IsEmpty)
				{
					// Clip the bounds to the system workspace
					Rectangle workspace = SystemInformation.VirtualScreen;
					// Empty saved bounds leave the designer's default size and position in place.
					Rectangle localBounds = settings.DefaultBounds;

					// X in [0, maxX]
					localBounds.X = Math.Max(0, localBounds.X);
					// Negative coordinates saved from a monitor left of or above the origin are
					// pulled to zero.
					localBounds.Y = Math.Max(0, localBounds.Y);

					// Make sure we can see the form at least a little
					localBounds.X = Math.Min(workspace.Right - m_MinWidth, localBounds.X);
					// Example: with a virtual screen 1920 wide and 1080 high and saved bounds X
					// -50, Y 900, width 500, height 300, the result is X 0, Y 680 (1080 - 400),
					// width 600, height 400.
					localBounds.Y = Math.Min(workspace.Bottom - m_MinHeight, localBounds.Y);

					// enforce minimum/maximum size
					localBounds.Width = Math.Max(m_MinWidth, localBounds.Width);
					// Width and height are only raised to the minimum; sizes larger than the
					// screen are kept.
					localBounds.Height = Math.Max(m_MinHeight, localBounds.Height);

					// Bounds are set before the maximized state, so un-maximizing later returns to
					// these bounds.
					Bounds = localBounds;
				}

				// Applied after Bounds so the restored rectangle serves as the normal-state size.
				if (settings.IsMaximized)
					WindowState = FormWindowState.Maximized;

				// A width of zero or less means nothing was saved, and the view keeps its own
				// width.
				if (settings.NavigatorWidth > 0)
					ConsoleView.NavigatorWidth = settings.NavigatorWidth;

				// Set console settings
				ConsoleView.GroupBarControl.Collapsed = settings.IsCategoryBarCollapsed;

				// Default console category will be selected in OnShown
				this.DefaultConsoleCategory = settings.SelectedCategory;

				// Hooked only at runtime and unhooked again in Dispose.
				Application.EnterThreadModal += OnApplicationEnterThreadModal;
			}

			// Called last so Load subscribers see the form with its restored settings.
			base.OnLoad(e);
		}

		/// <summary>
		/// Raises the <see cref="Form.Shown" /> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnShown(EventArgs e)
		{
			// Shown subscribers run first; the console content is filled in afterwards.
			base.OnShown(e);

			// Flush any pending paint operations so the console looks nice for the splash screen
			Update();

			// The default category is selected when there are no arguments or when
			// ProcessArguments returns false; true means the arguments have already chosen what to
			// show.
			if ((CommandLineArgs == null || CommandLineArgs.Length == 0) || !ConsoleView.ProcessArguments(CommandLineArgs))
			{
				// Console will either aleady be loading due to command line arg or
				// we should load the default category panel now
				ConsoleEnvironment.SelectedCategory = DefaultConsoleCategory;
			}

			// Make sure that if a data file has been selected, it is displayed
			if (ConsoleEnvironment.SelectedCategory == ConsoleCategory.DataConsole
				&& ConsoleEnvironment.SelectedDataItem?.DataSource != null
				&& !DataVaultStatusManagerHelper.IsAccessible(ConsoleEnvironment.SelectedDataItem.DataSource))
			{
				// When the selected data item's data source is not accessible, a vault status view
				// is shown in its place.
				ConsoleView.ShowVaultStatusView(ConsoleEnvironment.SelectedDataItem.DataSource);
			}

			// Navigation history is reset after the initial selection, so the startup selection
			// cannot be navigated back from.
			ConsoleView.ResetNavigationHistory();

			UpdateNavigationButtons();

			ConfigureMainMenu();

			// The splash screen is closed only after the view is set up, and before the form is
			// activated to the foreground.
			InstanceController.AppController.CloseSplashScreen();

			Activate();

			// Marks the console as loaded before background monitors start.
			ConsoleView.ConsoleLoaded = true;

			// start background monitors
			InstanceController.AppController.StartBackgroundMonitors();

			// Notify license expiration
			NotifyLicenseExpiration();

			// Asynchronous caching is turned off once the console is up.
			UriHelper.AsyncCaching = false;
		}

		/// <summary>
		/// Closing can be cancelled by a locked client or by any open frame, console object or base
		/// handler. Settings are saved only when the close goes ahead.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// While the client is locked, closing is always refused, whatever the close reason.
			if (InstanceController.AppController.ClientLocked)
			{
				e.Cancel = true;
			}
			else
			{
				//Only close the console if there is one console and it's not being forced from outside
				var instances = NativeMethods.OpenForms.OfType<ShellForm>().Count();
				// Cleanup prompts run only for the last console window and not for
				// Application.Exit calls; other windows close without asking.
				if (instances == 1 && e.CloseReason != CloseReason.ApplicationExitCall)
				{
					// Each later step runs only if the earlier ones agreed to close, so a frame
					// that refuses stops the console objects from being asked.
					e.Cancel = !FrameManager.CloseAllOpenFrames(e.CloseReason);

					if (!e.Cancel)
					{
						// Console objects may also refuse to close, for example to keep unsaved
						// work.
						e.Cancel = !ConsoleView.CloseAllConsoleObjects(e.CloseReason);
					}

					if (!e.Cancel)
					{
						// Close library views.
						// At the time of writing, this includes the Processing Method Library
						// and the Result Template Library
						ObjectAudittrail.Instance.CloseAllOpenViews();
					}
				}
			}

			// FormClosing subscribers are raised here and can still cancel, so the shutdown steps
			// below test e.Cancel again.
			base.OnFormClosing(e);

			// perform regular shut down sequence
			if (!e.Cancel)
			{
				// Settings and user profiles are written only for a close that is going ahead.
				SaveSettings();

				// Disable support for improved ALT-TAB behavior
				CommandLineRedirector.UnregisterConsole(Handle);

				// Flags the environment so that its components can tell shutdown apart from normal
				// changes.
				ConsoleEnvironment.IsConsoleClosing = true;
			}
		}

		/// <summary>
		/// Handles two window messages. When a data presentation frame that is still loading loses
		/// activation, it is activated again. Command lines redirected from another process through
		/// WM_COPYDATA are queued for the application controller.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// WA_ACTIVE in the low word of WParam means this window is being activated by a means
			// other than a mouse click.
			const int waActive = 1;

			// For WM_ACTIVATE with WA_ACTIVE, LParam is the handle of the window being
			// deactivated, so that window is looked up below.
			if (m.Msg == NativeMethods.WM_ACTIVATE && NativeMethods.LoWord(m.WParam) == waActive &&
				m.LParam != IntPtr.Zero)
			{
				//Node:  C# compiler does not gives any warning even if the conversion fails.  If it fails to cast to the real type.  So this 
				//       case it will fail and as the result will be just pass to native WndProc.  Even if it fails the behavior is 
				//       same as no conversion.  No harm so far.  It is ok.
				var comingForm = Control.FromHandle(m.LParam) as Form;

				// Only data presentation frames that are not disposing, have a handle and are not
				// yet loaded are pulled back to the front.
				if (comingForm != null && !comingForm.Disposing && comingForm.IsHandleCreated
					&& comingForm is IDataPresentationFrameControls && !FrameManager.IsFrameLoaded(comingForm))
				{
					//It is trying to deactivate. Pop it back again.  
					//Note:  Activate can not directly work in WndProc.  It has to use sync delegate
					comingForm.BeginInvoke(new Action(() => comingForm.Activate()));
					// The message is consumed without calling the base WndProc, so this console
					// does not take activation away from the loading frame.
					return;
				}
			}
			else if (m.Msg == NativeMethods.WM_COPYDATA)
			{
				// Not all IntPtr.Size.ToInt32() here is safe for 64-bit.
				//   m.WParam is just a window handle, so it won't be too large.
				if (CommandLineRedirector.IsRedirectedMessage(m.WParam.ToInt32()))
				{
					try
					{
						// Only messages whose WParam passes IsRedirectedMessage are read; others
						// go to the base WndProc unchanged.
						var cds = (NativeMethods.COPYDATASTRUCT)m.GetLParam(typeof(NativeMethods.COPYDATASTRUCT));
						// The payload is read as a UTF-16 string from the COPYDATASTRUCT data
						// pointer.
						String arguments = Marshal.PtrToStringUni(cds.lpData);

						// BeginInvoke queues the processing, so this message returns first and the
						// redirected command line is handled afterwards.
						BeginInvoke(new Action<string>(InstanceController.AppController.ProcessRedirectedCommandLine),
							arguments);
					}
					catch (Exception ex)
					{
						s_Log.Error(string.Empty, ex);
					}
				}
			}

			// Every message not consumed above, including the WM_COPYDATA ones, reaches the base
			// WndProc.
			base.WndProc(ref m);
		}

		/// <summary>
		/// Stores form settings like size and location and user settings.
		/// </summary>
		private void SaveSettings()
		{
			// Save form state
			ConsoleSettings settings = new ConsoleSettings
			{
				DefaultBounds = Bounds,
				SelectedCategory = ConsoleEnvironment.SelectedCategory,
				IsCategoryBarCollapsed = ConsoleView.GroupBarControl.Collapsed,
				IsMaximized = WindowState == FormWindowState.Maximized,
				NavigatorWidth = ConsoleView.NavigatorWidth
			};
			// Written here, these bounds, category, collapsed state, maximized flag and navigator
			// width are what OnLoad reads back on the next start.
			settings.Save();

			// Save user session state
			UserProfiles.WriteUserProfiles();
		}

		/// <summary>
		/// Updates navigation buttons on each property change of the
		/// <see cref="IConsoleEnvironment"/> implementation.
		/// </summary>
		/// <param name="sender">Sender of the event, normally same as <see cref="ConsoleEnvironment"/>.</param>
		/// <param name="e">Arguments passed by the event; is ignored here.</param>
		private void OnConsoleEnvironmentPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Property changes can still arrive after the form is disposed; updating buttons then
			// is skipped.
			if (!IsDisposed)
			{
				UpdateNavigationButtons();
			}
		}

		/// <summary>
		/// Creates views.
		/// </summary>
		private void CreateViews()
		{
			// Layout is suspended on the form and both views until everything has been added, then
			// performed once at the end.
			this.SuspendLayout();

			ConsoleView = new MainConsole();
			ConsoleView.OnImportSelected += OnRestore;
			// The console view doubles as the environment, and this assignment also creates the
			// command context through the setter.
			ConsoleEnvironment = ConsoleView;
			ConsoleView.SuspendLayout();
			ConsoleView.Dock = System.Windows.Forms.DockStyle.Fill;
			ConsoleView.TabIndex = 0;
			ConsoleView.TabStop = true;
			this.Controls.Add(ConsoleView);
			// Bringing the fill-docked view to the front makes WinForms lay it out last, so it
			// takes only the space left by the menu strip, message bar and status bar.
			ConsoleView.BringToFront();

			// The status view is built with the same environment so that it follows the console's
			// selection.
			StatusView = new MainStatus(ConsoleEnvironment);
			this.StatusView.SuspendLayout();
			this.StatusView.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.StatusView.TabIndex = 1;
			this.StatusView.TabStop = false;
			this.Controls.Add(StatusView);

			this.ConsoleView.ResumeLayout(false);
			this.StatusView.ResumeLayout(false);
			// Inner views resume first without layout; a single PerformLayout on the form then
			// positions everything.
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Configures the main menu by consulting a user logon and privileges.
		/// </summary>
		private void ConfigureMainMenu()
		{
			try
			{
				// Locking the client is only offered when user mode is on and a user is logged on;
				// if reading the logon state throws, the item keeps its previous state.
				m_MenuItemLockClient.Enabled = LogonData.IsUserModeEnabled && LogonData.IsLoggedOn;
			}
			catch (Exception ex)
			{
				s_Log.Error("", ex);
			}
		}

		/// <summary>
		/// Handles keyboard shortcuts.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Set only for keys this handler acts on; the event arguments are updated once at the
			// end.
			bool suppressKey = false;

			// F6 opens the selected object's data browser: plain F6 browses and Shift+F6 shows the
			// subset view.
			if (e.KeyCode == Keys.F6)
			{
				// Nothing happens while the vault status view is shown.
				if (!ConsoleView.VaultStatusViewVisible)
				{
					ConsoleFeatures feature;
					// Any other modifier combination maps to None, so the key passes through
					// unhandled.
					if (e.Modifiers == Keys.Shift)
						feature = ConsoleFeatures.DataBrowserSubset;
					else if (e.Modifiers == Keys.None)
						feature = ConsoleFeatures.DataBrowserBrowse;
					else
						feature = ConsoleFeatures.None;

					if (feature != ConsoleFeatures.None)
					{
						InvokeSelectedObjectFeature(feature);
						suppressKey = true;
					}
				}
			}
			else if (e.KeyCode == Keys.Left && e.Modifiers == Keys.Alt && ConsoleView.CanNavigateBack)
			{
				NavigateBack();
				suppressKey = true;
			}
			else if (e.KeyCode == Keys.Right && e.Modifiers == Keys.Alt && ConsoleView.CanNavigateForward)
			{
				NavigateForward();
				suppressKey = true;
			}

			// The value is written only when it changes; setting SuppressKeyPress also sets
			// Handled to the same value.
			if (e.SuppressKeyPress != suppressKey)
			{
				e.SuppressKeyPress = suppressKey;
			}
		}

		/// <summary>
		/// Re-enables this window when a modal form that it does not own has left it disabled while
		/// inactive.
		/// </summary>
		private void OnApplicationEnterThreadModal(Object sender, EventArgs e)
		{
			if (IsDisposed || !IsHandleCreated)
			{
				return;
			}

			// When this form is active or still enabled, there is nothing to repair.
			if (Form.ActiveForm == this || NativeMethods.IsWindowEnabled(Handle))
			{
				return;
			}

			//A modal form from another application just came up and we are the
			//owner of that form.  But we are not active.  So we will do little trick here to
			//get the modal form active
			Form currentActiveModalForm = NativeMethods.OpenForms.FirstOrDefault(form => form.Modal);

			// Only a modal form owned by another window triggers the repair; when this form owns
			// it, being disabled is expected.
			if (currentActiveModalForm != null && currentActiveModalForm.Owner != this)
			{
				//For some reason, if EnableWindow is called directly here, after the method
				//is done and the modal form comes up.  Another window event occur that 
				//will overwrite the window enable to false,  The result is that the app
				//still hang.  Need to use BeginInvoke which base on testing it solves the
				//problem
				BeginInvoke(new Action(() =>
				{
					// Queued with BeginInvoke, as the comment above describes, so it runs after
					// the window event that would disable this form again.
					NativeMethods.EnableWindow(Handle, true);
				}));
			}
		}

		/// <summary>
		/// Closes the window.
		/// </summary>
		private void OnExit(object sender, EventArgs e)
		{
            // Goes through the regular FormClosing path, so all cancellation checks apply.
            Close();
		}

		/// <summary>
		/// Right-click opens the history drop-down at once. Left-click starts the press-and-hold
		/// timer: releasing before the tick navigates one step, and holding past the 250 ms
		/// interval opens the drop-down instead.
		/// </summary>
		private void OnNavigationButtonMouseDown(object sender, MouseEventArgs e)
		{
			// Stopping first cancels any hold that is still pending from an earlier press.
			m_TimerNavigate.Stop();

			var button = sender as MenuStripNavigationButton;
			// The sender is expected to be one of the two navigation buttons, which are the only
			// items wired to this handler.
			if (e.Button == MouseButtons.Right)
			{
				button.ShowDropDown();
			}
			else if (e.Button == MouseButtons.Left)
			{
				button.HideDropDown();

				// The button is remembered in Tag so the tick handler knows which drop-down to
				// open.
				m_TimerNavigate.Tag = button;
				m_TimerNavigate.Start();
			}
		}

		/// <summary>
		/// A running timer means the hold time has not passed yet, so this is treated as a plain
		/// click.
		/// </summary>
		private void OnNavigationButtonMouseUp(object sender, MouseEventArgs e)
		{
			// Once the timer has fired, the drop-down has been shown and releasing the button does
			// not navigate.
			if (m_TimerNavigate.Enabled)
			{
				m_TimerNavigate.Stop();

				// The button is compared by reference with the two designer fields to choose the
				// direction.
				var button = sender as MenuStripNavigationButton;
				if (button == m_ButtonNavigateBack)
				{
					NavigateBack();
				}
				else if (button == m_ButtonNavigateForward)
				{
					NavigateForward();
				}
			}
		}

		/// <summary>
		/// Fires once after the hold interval and opens the remembered button's drop-down only if
		/// the left button is still pressed.
		/// </summary>
		private void OnTimerNavigateTick(object sender, EventArgs e)
		{
			// The tick can arrive after disposal, in which case it is ignored.
			if (!IsDisposed)
			{
				m_TimerNavigate.Stop();

				// Releasing just before the tick has already stopped the timer in the mouse-up
				// handler, so this mainly covers a button that is still held.
				if (MouseButtons == MouseButtons.Left)
				{
					((MenuStripNavigationButton)m_TimerNavigate.Tag).ShowDropDown();
				}

				// Clearing Tag drops the button reference until the next press.
				m_TimerNavigate.Tag = null;
			}
		}

		/// <summary>
		/// Fills the drop-down with history entries for the button just before it opens; entries
		/// that cannot be resolved to a name are left out.
		/// </summary>
		private void OnNavigationDropDownOpening(object sender, EventArgs e)
		{
			MenuStripNavigationButton button = sender as MenuStripNavigationButton;
			// Items are always rebuilt, so history changes made since the last opening are shown.
			button.DropDownItems.Clear();

			// The list is filled only for mouse-driven opening; otherwise the drop-down stays
			// empty.
			if (MouseButtons == MouseButtons.Left || MouseButtons == MouseButtons.Right)
			{
				// The back button lists the back history and the forward button the forward
				// history, in the order the console view returns them.
				IEnumerable<Uri> history =
					(button == m_ButtonNavigateBack ?
						ConsoleView.BackNavigationHistory :
						ConsoleView.ForwardNavigationHistory);
				foreach (Uri url in history)
				{
					ToolStripMenuItem dropDownItem;
					if (TryCreateNavigationDropDownItem(url, out dropDownItem))
					{
						button.DropDownItems.Add(dropDownItem);
					}
				}
			}
		}

		/// <summary>
		/// Clears the items so that stale entries are not shown next time before they are rebuilt.
		/// </summary>
		private void OnNavigationDropDownClosed(object sender, EventArgs e)
		{
			MenuStripNavigationButton button = sender as MenuStripNavigationButton;
			button.DropDownItems.Clear();
		}

		/// <summary>
		/// Navigates straight to the URL stored in the clicked item's Tag, possibly several steps
		/// away, and then refreshes the button states.
		/// </summary>
		private void OnNavigationDropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ToolStripMenuItem menuItem = e.ClickedItem as ToolStripMenuItem;
			// Items without a Tag, such as anything not created by
			// TryCreateNavigationDropDownItem, are ignored.
			if (menuItem != null && menuItem.Tag != null)
			{
				Uri url = menuItem.Tag as Uri;
				ConsoleView.NavigateToUrl(url);
				UpdateNavigationButtons();
			}
		}

		/// <summary>
		/// Opens the dialog containing information about Chromeleon.
		/// </summary>
		private void OnAbout(object sender, EventArgs e)
		{
			// Holding Ctrl and Shift while choosing About logs on to service mode instead of
			// showing the dialog; service mode also decides whether the Tools menu shows the
			// discovery manager.
			if ((ModifierKeys & Keys.Control) == Keys.Control && (ModifierKeys & Keys.Shift) == Keys.Shift)
			{
				// enable service mode
				UserProfiles.ServiceModeLogIn();
			}
			else
			{
				// show about dialog
				using (AboutForm aboutForm = new AboutForm())
				{
					aboutForm.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Used as the error callback for MethodWrapper.Invoke; it logs and reports the exception.
		/// </summary>
		private void GeneralExceptionHandler(Exception ex)
		{
			s_Log.Error("", ex);
			ChromeleonExceptionHandler.ReportError(ex);
		}

		/// <summary>
		/// Creates a new sequence setup.
		/// </summary>
		private void OnNewSequence(object sender, System.EventArgs e)
		{
			// Without instrument operation a warning names the sequence wizard and sequences, and
			// no sequence is created.
			if (!InstanceController.AppController.IsInstrumentOperation)
			{
				String message = String.Format(
					CultureInfo.CurrentCulture, Resources.NoInstrumentOperationLicenseWarning,
					Resources.SequenceWizardText, Resources.SequencesText);

				MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

				return;
			}

			// The selected data item is passed along, so the new sequence is related to the
			// current selection.
			ConsoleEnvironment.InvokeFeature(ConsoleFeatures.SequenceTemplateNew,
				ConsoleEnvironment.SelectedDataItem);
		}

		private void OnNewSequenceFromWorklist(object sender, System.EventArgs e)
		{
			// Exceptions from creating the sequence are passed to GeneralExceptionHandler instead
			// of propagating out of the click handler.
			MethodWrapper.Invoke(
				() => ConsoleView.CreateSequenceFromWorklist(),
				GeneralExceptionHandler);
		}

		/// <summary>
		/// Creates a new processing method.
		/// </summary>
		private void OnNewProcessingMethod(object sender, System.EventArgs e)
		{
			ConsoleEnvironment.InvokeFeature(ConsoleFeatures.ProcessingMethodNew);
		}

		/// <summary>
		/// Creates a new instrument method.
		/// </summary>
		private void OnNewInstrumentMethod(object sender, System.EventArgs e)
		{
			ConsoleEnvironment.InvokeFeature(ConsoleFeatures.InstrumentMethodNew);
		}

		/// <summary>
		/// Creates a new report definition.
		/// </summary>
		private void OnNewReportDefinition(object sender, System.EventArgs e)
		{
			ConsoleEnvironment.InvokeFeature(ConsoleFeatures.ReportDefinitionNew);
		}

		/// <summary>
		/// Creates a new electronic report definition.
		/// </summary>
		private void OnNewElectronicReport(object sender, System.EventArgs e)
		{
			ConsoleEnvironment.InvokeFeature(ConsoleFeatures.ElectronicReportNew);
		}

		/// <summary>
		/// Creates a new folder.
		/// </summary>
		private void OnNewFolder(object sender, System.EventArgs e)
		{
			// Make sure that the navigation panel is not collapsed.
			// Otherwise the in-place editor for the new folder item will go away on lost focus.
			if (ConsoleEnvironment.NavigationPaneNowCollapsed)
			{
				// Remembers that the pane was collapsed, so that the pane can presumably be
				// collapsed again afterwards; the pane is expanded now so the in-place editor
				// keeps focus.
				ConsoleEnvironment.NavigationPaneWasCollapsed = true;
				ConsoleEnvironment.NavigationPaneNowCollapsed = false;
			}

			// Switches to the data console and its main browser before asking for the new folder.
			InvokeConsoleObjectFeature(ConsoleCategory.DataConsole, ConsoleObjectId.DataBrowser, ConsoleFeatures.NewFolder);
		}

		private void OnNewSpectralLibrary(object sender, System.EventArgs e)
		{
			ConsoleEnvironment.InvokeFeature(ConsoleFeatures.SpectralLibraryNew);
		}

		private void OnNewViewSettings(object sender, System.EventArgs e)
		{
			ConsoleEnvironment.InvokeFeature(ConsoleFeatures.ViewSettingControlNew);
		}

		private void OnNewInjectionQuery(object sender, System.EventArgs e)
		{
			// The RuleType argument tells the shared NewQueryDefinition feature which kind of
			// query to create.
			ConsoleEnvironment.InvokeFeature(ConsoleFeatures.NewQueryDefinition, RuleType.InjectionQuery);
		}

		private void OnNewDataAuditTrailsQuery(object sender, System.EventArgs e)
		{
			// check for audit trails view creation privilege
			try
			{
				// CheckPrivilege signals a missing privilege by throwing UserManagementException,
				// which skips creating the query and shows a blocking error.
				LogonData.CheckPrivilege("CreateATQuery");
				ConsoleEnvironment.InvokeFeature(ConsoleFeatures.NewQueryDefinition, RuleType.DataAuditTrailsQuery);
			}
			catch (UserManagementException ex)
			{
				ChromeleonExceptionHandler.ReportError(ex, ErrorReportMode.Blocking);
			}
		}

		private void OnNewInstrumentAuditTrailsQuery(object sender, System.EventArgs e)
		{
			// check for audit trails view creation privilege
			try
			{
				LogonData.CheckPrivilege("CreateATQuery");
				ConsoleEnvironment.InvokeFeature(ConsoleFeatures.NewQueryDefinition, RuleType.InstrumentAuditTrailsQuery);
			}
			catch (UserManagementException ex)
			{
				ChromeleonExceptionHandler.ReportError(ex, ErrorReportMode.Blocking);
			}
		}

		private void OnNewAdminAuditTrailsQuery(object sender, System.EventArgs e)
		{
			// check of user/privilege to access admin console is deliberately ommitted
			// because the query results will contain nothing at all if the current user
			// has insufficient privileges

			try
			{
				// No privilege check happens before the query is created; a
				// UserManagementException raised by the feature is still reported as a blocking
				// error.
				ConsoleEnvironment.InvokeFeature(ConsoleFeatures.NewQueryDefinition, RuleType.AdminAuditTrailsQuery);
			}
			catch (UserManagementException ex)
			{
				ChromeleonExceptionHandler.ReportError(ex, ErrorReportMode.Blocking);
			}
		}

		/// <summary>
		/// Creates a new eworkflow.
		/// </summary>
		private void OnNewEworkflow(object sender, System.EventArgs e)
		{
			// Same license gate as a new sequence, with eWorkflow texts in the warning.
			if (!InstanceController.AppController.IsInstrumentOperation)
			{
				String message = String.Format(
					CultureInfo.CurrentCulture, Resources.NoInstrumentOperationLicenseWarning,
					Resources.EworkflowEditorText, Resources.EworkflowsText);

				MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

				return;
			}
			// Switches to the eWorkflows console and its editor, then invokes NewEworkflow there.
			InvokeConsoleObjectFeature(ConsoleCategory.EworkflowsConsole, ConsoleObjectId.EworkflowEditor, ConsoleFeatures.NewEworkflow);
		}

		/// <summary>
		/// Initiates renaming the current item.
		/// </summary>
		private void OnRename(Object sender, EventArgs e)
		{
			// Edit commands act on whatever console object is selected; whether they are enabled
			// is decided in OnEditMenuDropDownOpening.
			InvokeSelectedObjectFeature(ConsoleFeatures.Rename);
		}

		/// <summary>
		/// Undoes the last operation, if any.
		/// </summary>
		private void OnUndo(Object sender, EventArgs e)
		{
			InvokeSelectedObjectFeature(ConsoleFeatures.Undo);
		}

		/// <summary>
		/// Redoes the last operation, if any.
		/// </summary>
		private void OnRedo(Object sender, EventArgs e)
		{
			InvokeSelectedObjectFeature(ConsoleFeatures.Redo);
		}

		/// <summary>
		/// Deletes the current items.
		/// </summary>
		private void OnDelete(Object sender, EventArgs e)
		{
			InvokeSelectedObjectFeature(ConsoleFeatures.Delete);
		}

		/// <summary>
		/// Copies items to clipboard and then removes them.
		/// </summary>
		private void OnCut(Object sender, EventArgs e)
		{
			InvokeSelectedObjectFeature(ConsoleFeatures.Cut);
		}

		/// <summary>
		/// Copies items to clipboard without removing them.
		/// </summary>
		private void OnCopy(Object sender, EventArgs e)
		{
			InvokeSelectedObjectFeature(ConsoleFeatures.Copy);
		}

		/// <summary>
		/// Inserts items from clipboard to the current location.
		/// </summary>
		private void OnPaste(Object sender, EventArgs e)
		{
			InvokeSelectedObjectFeature(ConsoleFeatures.Paste);
		}

		/// <summary>
		/// Refreshes the current view.
		/// </summary>
		private void OnRefresh(Object sender, EventArgs e)
		{
			IConsoleObject consoleObject = ConsoleEnvironment.SelectedObject;

			// First force an update, then do the refresh. Needed to refresh the data fresh in instrument (Enhancement		4487959 Online data is not refreshed automatically in the Data view. )
			IDataItem dataItem = null;
			// At most one of dataItem and procedure is filled, depending on the selected object.
			IProcedure procedure = null;
			// Only the data browsers and the eWorkflow views clear their selection; any other
			// object is refreshed with its selection untouched.
			switch (consoleObject.ObjectId)
			{
				case ConsoleObjectId.DataBrowser:
				case ConsoleObjectId.DataBrowserSubset:
					dataItem = ConsoleEnvironment.SelectedDataItem;
					// Clearing the selection before the refresh lets re-selecting it afterwards
					// register as a new selection of the reloaded item.
					ConsoleEnvironment.SelectedDataItem = null;
					break;
				case ConsoleObjectId.EworkflowEditor:
				case ConsoleObjectId.EworkflowsDataBrowser:
					procedure = ConsoleEnvironment.SelectedEworkflow;
					ConsoleEnvironment.SelectedEworkflow = null;
					break;
			}

			// The refresh runs with the selection cleared.
			consoleObject.InvokeFeature(ConsoleFeatures.Refresh);

			// A saved item is restored only if the refresh did not select something itself; the
			// else-if fits the switch, which saves at most one of the two.
			if (ConsoleEnvironment.SelectedDataItem == null && dataItem != null)
			{
				ConsoleEnvironment.SelectedDataItem = dataItem;
			}
			else if (ConsoleEnvironment.SelectedEworkflow == null && procedure != null)
			{
				ConsoleEnvironment.SelectedEworkflow = procedure;
			}
		}

		private void OnInstrumentCategory(Object sender, EventArgs e)
		{
			// Changing the category drives the console view; these three handlers back the View
			// menu items and their Ctrl+I, Ctrl+D and Ctrl+W shortcuts.
			ConsoleEnvironment.SelectedCategory = ConsoleCategory.InstrumentConsole;
		}

		private void OnDataCategory(Object sender, EventArgs e)
		{
			ConsoleEnvironment.SelectedCategory = ConsoleCategory.DataConsole;
		}

		private void OnEworkflowsCategory(Object sender, EventArgs e)
		{
			ConsoleEnvironment.SelectedCategory = ConsoleCategory.EworkflowsConsole;
		}

		/// <summary>
		/// Updates existance of permissions drop-down menu items before showing then.
		/// </summary>
		private void OnEditMenuDropDownOpening(Object sender, EventArgs eventArgs)
		{
			// Each edit item is enabled only when the selected object reports support for the
			// matching feature.
			IConsoleObject selectedObject = this.ConsoleEnvironment.SelectedObject;

			m_MenuItemUndo.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Undo);
			m_MenuItemRedo.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Redo);
			m_MenuItemCut.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Cut);
			m_MenuItemRename.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Rename);
			m_MenuItemDelete.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Delete);
			m_MenuItemPaste.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Paste);
			m_MenuItemCopy.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Copy);

			// Runs after the enabled states so the Delete text matches the current selection.
			SetEditDeleteText(selectedObject);
		}

		/// <summary>
		/// Adds "..." to the Delete text and a confirmation note to its tooltip when deleting would
		/// be permanent, and removes them otherwise; both are stripped first, so repeated calls do
		/// not stack them.
		/// </summary>
		private void SetEditDeleteText(IConsoleObject selectedObject)
		{
			// The current text is used as the base, so the method undoes its own earlier additions
			// instead of reading the originals from resources.
			string menuText = m_MenuItemDelete.Text;
			string toolTipString = m_MenuItemDelete.ToolTipText ?? String.Empty;

			// The addition is the bare resource text when the tooltip is exactly that text,
			// otherwise the text preceded by ", ", or the bare text when the tooltip is empty.
			string addition = global::Mivotor.Torrerix.Shell.Properties.Resources.UponConfirmation;
			// Example: a tooltip "Delete items" gives the addition ", " plus the note; after a
			// permanent case it reads "Delete items, " plus the note, and the next call strips
			// exactly that back to "Delete items".
			if (toolTipString != addition)
			{
				addition = (toolTipString == String.Empty ? String.Empty : ", ") + addition;
			}

			// Every "..." is removed, not only a trailing one.
			menuText = menuText.Replace("...", string.Empty);
			toolTipString = toolTipString.Replace(addition, String.Empty);

			// Deletion counts as permanent only in the subset or query-result browsers, and only
			// when the selected item is not a folder or is the recycle bin itself.
			bool deletesPermanently = 
				(selectedObject.ObjectId == ConsoleObjectId.DataBrowserSubset || selectedObject.ObjectId == ConsoleObjectId.InjectionQueryResultDataBrowser) &&
				(!(ConsoleEnvironment.SelectedDataItem is IFolder) || RecycleBin.IsRecycleBin(ConsoleEnvironment.SelectedDataItem));
			// In the subset browser the check is narrowed further, to the case where the focused
			// control is the DataBrowser type.
			if (deletesPermanently && selectedObject.ObjectId == ConsoleObjectId.DataBrowserSubset)
			{
				// The focused control is compared by type name; a null status also counts as not
				// permanent.
				Object status = selectedObject.QueryStatus(ConsoleObjectStatus.FocusedBrowserUserControl);
				if (status == null || status.ToString() != typeof(DataBrowser).Name)
				{
					deletesPermanently = false;
				}
			}

			// Only now are the "..." and the confirmation note added back.
			if (deletesPermanently)
			{
				menuText += "...";
				toolTipString += addition;
			}

			m_MenuItemDelete.Text = menuText;
			m_MenuItemDelete.ToolTipText = toolTipString;
		}

		/// <summary>
		/// Updates existance of permissions drop-down menu items before showing then.
		/// </summary>
		private void OnToolsMenuDropDownOpening(Object sender, EventArgs e)
		{
			// Custom variables and formulas are offered only in the data console and only for data
			// that can be edited.
			if (ConsoleEnvironment.SelectedCategory == ConsoleCategory.DataConsole)
			{
				// Both items use the same editability test on the selected data item.
				m_MenuItemCustomVariables.Enabled = 
					ConsoleHelper.IsDataEditable(ConsoleEnvironment.SelectedDataItem);
				m_MenuItemCustomFormulas.Enabled =
					ConsoleHelper.IsDataEditable(ConsoleEnvironment.SelectedDataItem);

				// Instrument qualification is re-evaluated only in the data console; in other
				// categories it keeps its last state.
				m_MenuItemInstrumentQualification.Enabled = InstanceController.AppController.IsInstrumentOperation;
			}
			else
			{
				// Outside the data console the two data editors are always disabled.
				m_MenuItemCustomVariables.Enabled = false;
				m_MenuItemCustomFormulas.Enabled = false;
			}

			// The discovery manager item exists in the menu only in service mode; it is removed or
			// re-inserted on each opening.
			if (!UserProfiles.ServiceMode && m_MenuItemTools.DropDownItems.Contains(m_MenuItemDiscoveryManager))
			{
				m_MenuItemTools.DropDownItems.Remove(m_MenuItemDiscoveryManager);
			}
			else if (UserProfiles.ServiceMode && !m_MenuItemTools.DropDownItems.Contains(m_MenuItemDiscoveryManager))
			{
				// Re-inserted just before the admin console item, which restores its designer
				// position.
				int index = m_MenuItemTools.DropDownItems.IndexOf(m_MenutItemAdminConsole);
				m_MenuItemTools.DropDownItems.Insert(index, m_MenuItemDiscoveryManager);
			}

			// Add-in items are re-evaluated on every opening, since their enabled state can depend
			// on the current selection.
			EnablePlugins();
		}

		/// <summary>
		/// Shows custom variables editing dialog for the selected data item; selected data only.
		/// </summary>
		private void OnCustomVariables(Object sender, EventArgs e)
		{
			// The editor needs a data source; with no selected item or no source the click does
			// nothing.
			if (ConsoleEnvironment.SelectedDataItem != null &&
				ConsoleEnvironment.SelectedDataItem.DataSource != null)
			{
				ConsoleHelper.ShowCustomVariableEditor(
					ConsoleEnvironment.SelectedDataItem.DataSource, this);
			}
		}

		private void OnMenuItemCustomFormulasClick(Object sender, EventArgs e)
		{
			if (ConsoleEnvironment.SelectedDataItem != null &&
				ConsoleEnvironment.SelectedDataItem.DataSource != null)
			{
				ConsoleHelper.ShowCustomFormulasEditor(
					ConsoleEnvironment.SelectedDataItem.DataSource, this);
			}
		}

		/// <summary>
		/// Shows the help index.
		/// </summary>
		private void OnHelpIndex(Object sender, EventArgs e)
		{
			// The help button on the menu strip is wired to this same handler.
			m_SimpleHelpManagerProvider.Manager.DisplayIndex(this);
		}

		/// <summary>
		/// Exports the selection of the selected console object.
		/// </summary>
		private void OnBackup(Object sender, EventArgs e)
		{
			// The File menu's export item runs the Export feature of the selected object, which
			// the file menu enables only when supported.
			InvokeSelectedObjectFeature(ConsoleFeatures.Export);
		}

		/// <summary>
		/// Restores from a backup file.
		/// </summary>
		private void OnRestore(Object sender, EventArgs e)
		{
			// Menu path: the selected data item becomes the target folder for data backups.
			Restore(ConsoleEnvironment.SelectedDataItem);
		}

		/// <summary>
		/// Restores from a backup file.
		/// </summary>
		public void OnRestore(object sender, ImportSelectedEventArgs e)
		{
			// Event path: the console view raises its import event with the item to restore into,
			// which replaces the current selection.
			Restore(e.SelectedItem);
		}

		/// <summary>
		/// Updates existance of export menu item before showing then.
		/// </summary>
		private void OnFileMenuOpening(Object sender, EventArgs eventArgs)
		{
			// evaluate export would succeed
			IConsoleObject selectedObject = this.ConsoleEnvironment.SelectedObject;
			// Each File item is enabled only when the selected object supports the matching
			// feature.
			this.m_MenuItemExport.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Export);
			this.m_MenuItemImport.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Import);
			this.m_MenuItemSaveAs.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.SaveAs);
			this.m_MenuItemImportExternalData.Enabled =
				ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.ImportExternalData);
		}

		/// <summary>
		/// Re-evaluates the Create menu each time it opens. Every item is enabled first and the
		/// rules below then disable some, so any item not mentioned below stays enabled.
		/// </summary>
		private void OnCreateMenuOpening(Object sender, CancelEventArgs e)
		{
			// enables all menu items by default (then the availability of single items is evaluated in the following lines)
			foreach (ToolStripItem item in this.m_ContextMenuCreate.Items)
			{
				// This reset keeps items from staying disabled after an earlier opening in another
				// context.
				item.Enabled = true;
			}

			// evaluate selected category
			bool isDataConsole = ConsoleEnvironment.SelectedCategory == ConsoleCategory.DataConsole;
			// Data-console items and folder-based items are tracked separately because a
			// controller vault allows queries but not the other data items.
			bool isFolderSelectionSupported = isDataConsole;
			IDataSource dataSource = null;
			if (isDataConsole)
			{
				// activate create menu items (but they must be supported by the browser control)

				dataSource =
					ConsoleEnvironment.GetConsoleObject(ConsoleObjectId.DataBrowser).QueryStatus(
						ConsoleObjectStatus.SelectedDataSource) as IDataSource;

				// From here isDataConsole means a data console with a selected data source that is
				// not a controller vault.
				isDataConsole = dataSource != null && !dataSource.IsControllerVault;
				// Folder-based items only need some data source, controller vaults included.
				isFolderSelectionSupported = dataSource != null;
			}

			IConsoleObject selectedObject = this.ConsoleEnvironment.SelectedObject;
			// A new folder needs the stricter data-console condition as well as support by the
			// selected object.
			this.m_MenuItemNewFolder.Enabled = isDataConsole && ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.NewFolder);

			IFolder parentFolder = ConsoleEnvironment.SelectedDataItem as IFolder;
			// A new query needs a data source, support for NewQueryDefinition, an editable source
			// and, when a folder is selected, an editable folder.
			this.m_MenuItemNewQuery.Enabled =
				isFolderSelectionSupported
				&& ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.NewQueryDefinition)
				&& ConsoleHelper.IsDataEditable(dataSource)
				&& (parentFolder == null || ConsoleHelper.IsDataEditable(parentFolder));
			this.m_MenuItemNewSpectralLibrary.Enabled =
				isDataConsole && ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.SpectralLibraryNew);
			this.m_MenuItemNewViewSettings.Enabled =
				isDataConsole && ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.ViewSettingControlNew);

			// enable electronic report menu item for data sequences
			var sequence = ConsoleEnvironment.SelectedDataItem as ISequence;
			// The electronic report item is offered only for a selected sequence in a
			// non-controller data source, with the sequence name in its tooltip.
			if (isDataConsole && sequence != null)
			{
				m_MenuItemNewElectronicReport.Enabled = true;
				m_MenuItemNewElectronicReport.ToolTipText = String.Format(
					CultureInfo.CurrentCulture, Resources.CreateElectronicReportToolTip, 
					ConsoleEnvironment.SelectedDataItem.Name);

				// Sequences that show imported results cannot get new processing or instrument
				// methods; otherwise these items stay enabled from the reset.
				m_MenuItemNewProcessingMethod.Enabled = !sequence.DisplayingImportedResults;
				m_MenuItemNewInstrumentMethod.Enabled = !sequence.DisplayingImportedResults;
			}
			else
			{
				// Any other selection disables the item and clears the tooltip set by an earlier
				// opening.
				this.m_MenuItemNewElectronicReport.Enabled = false;
				this.m_MenuItemNewElectronicReport.ToolTipText = String.Empty;
			}

			// Show new workflow only if we have instrument operation enabled
			m_MenuItemNeweWorkFlow.Visible = InstanceController.AppController.IsInstrumentOperation;
		}

		/// <summary>
		/// Runs a station qualification from the data console. Generated results are navigated to
		/// through OnQualificationDataItemGenerated, and the data browser is refreshed afterwards
		/// whether or not the run succeeded.
		/// </summary>
		private void OnStationQualification(Object sender, EventArgs e)
		{
			StationQualification stationQualification = null;
			try
			{
				// The data console is selected first so that results generated during
				// qualification can be shown there.
				this.ConsoleEnvironment.SelectedCategory = ConsoleCategory.DataConsole;
				// When an item is selected it must agree to be deselected; if PrepareDeselection
				// returns false, qualification is skipped.
				if (ConsoleEnvironment.SelectedDataItem == null || ConsoleHelper.PrepareDeselection(ConsoleEnvironment.SelectedDataItem))
				{
					stationQualification = new StationQualification(this);
					// Subscribed only for this run and removed in finally, so navigation cannot
					// fire from a later run.
					stationQualification.DataItemGenerated += OnQualificationDataItemGenerated;

					stationQualification.PerformQualification();
				}
			}
			catch (Exception ex)
			{
				s_Log.Error("", ex);
				ChromeleonExceptionHandler.ReportError(ex);
			}
			finally
			{
				if (stationQualification != null)
				{
					// Unsubscribing in finally also covers a qualification that throws.
					stationQualification.DataItemGenerated -= OnQualificationDataItemGenerated;
				}

				// Workaround for defect# 120744 - clear the data view of deleted/unused results.
				ConsoleHelper.LazyInvokeObjectFeature(this.ConsoleEnvironment, ConsoleObjectId.DataBrowser, ConsoleFeatures.Refresh);
			}
		}

		private void OnInstrumentQualificationMenuItemClick(Object sender, EventArgs eventArgs)
		{
			InstrumentQualification instrumentQualification = null;
			try
			{
				// Unlike station qualification, this does not switch category or ask the current
				// item to allow deselection first.
				instrumentQualification = new InstrumentQualification(this);
				instrumentQualification.DataItemGenerated += OnQualificationDataItemGenerated;

				instrumentQualification.PerformQualification();
			}
			catch (Exception ex)
			{
				s_Log.Error("", ex);
				ChromeleonExceptionHandler.ReportError(ex);
			}
			finally
			{
				if (instrumentQualification != null)
				{
					instrumentQualification.DataItemGenerated -= OnQualificationDataItemGenerated;
				}
			}
		}

		/// <summary>
		/// Hands the event to NavigateToDataItem through ControlHelper.SafeInvoke on this form,
		/// since the event may be raised by qualification code rather than by a menu action.
		/// </summary>
		private void OnQualificationDataItemGenerated(object sender, DataItemEventArgs e)
		{
			// Shared by station and instrument qualification runs.
			ControlHelper.SafeInvoke(this, NavigateToDataItem, e);
		}

		private void NavigateToDataItem(DataItemEventArgs e)
		{
			// select the new data item
			if (e.DataItemUri is null)
			{
				// Events without a URI are ignored.
				return;
			}

			// Defect 4490244 - Resynch the data item before we select it 
			InstrumentQualification.ReloadDataItem(e.DataItemUri);
			// Navigation happens after the reload, so the console shows the item's current state.
			ConsoleEnvironment.NavigateToItem(e.DataItemUri);
		}

		/// <summary>
		/// Displays the preferences dialog.
		/// </summary>
		private void OnShowPreferences(Object sender, System.EventArgs e)
		{
			// Modal; disposed when the dialog closes.
			using (PreferencesForm preferencesForm = new PreferencesForm())
			{
				preferencesForm.ShowDialog();
			}
		}

		/// <summary>
		/// Displays the virtual column window.
		/// </summary>
		private void OnShowVirtualColumn(Object sender, System.EventArgs e)
		{
			// Shown modeless, so the console stays usable while the window is open.
			VirtualColumnForm virtualColumn = new VirtualColumnForm();
			virtualColumn.Show();
		}

		private void OnLaunchAdminConsole(Object sender, System.EventArgs e)
		{
			// Started as a separate process through the helper; the console does not wait for it.
			ApplicationLaunchHelper.TryLaunchApplication("AdminConsole.exe", false, true);
		}

		/// <summary>
		/// Loads the discovery manager form by reflection from an assembly next to the executable
		/// and shows it modally; any load or display failure is only logged.
		/// </summary>
		private void OnShowDiscoveryManager(Object sender, System.EventArgs e)
		{
			try
			{
				// The assembly path is built from the application startup folder.
				string controlAssemblyPath = System.IO.Path.Combine(Application.StartupPath, "Mivotor.DiscoveryControls.dll");
				// Assembly.LoadFrom keeps the assembly loaded in this process after the dialog
				// closes.
				Assembly controlAssembly = Assembly.LoadFrom(controlAssemblyPath);
				// The true argument makes GetType throw when the type is missing, which ends up in
				// the log below.
				Type formType = controlAssembly.GetType("Mivotor.Chromeleon.UserInterface.DiscoveryControls.ManagerForm", true);
				using (Form discoveryManagerForm = Activator.CreateInstance(formType) as Form)
				{
					discoveryManagerForm.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				// Logged only; the user gets no message when the manager fails to open.
				s_Log.Error("", ex);
			}
		}

		/// <summary>
		/// Locks the client and the console.
		/// </summary>
		private void OnLockClient(Object sender, EventArgs e)
		{
			// Locks the client through the application controller; while locked, OnFormClosing
			// refuses to close.
			InstanceController.AppController.LockClient(false);
		}

		/// <summary>
		/// Displays the save as dialog.
		/// </summary>
		private void OnSaveAs(Object sender, EventArgs e)
		{
			// Save As is enabled only when the selected object supports the feature, as checked in
			// OnFileMenuOpening.
			InvokeSelectedObjectFeature(ConsoleFeatures.SaveAs);
		}

		/// <summary>
		/// Updates existance of instrument and eworkflows view menu item before showing then.
		/// </summary>
		private void OnViewMenuOpening(Object sender, EventArgs e)
		{
			// The instrument and eWorkflow views need instrument operation; the data view is
			// always available.
			bool instrumentOperation = InstanceController.AppController.IsInstrumentOperation;
			m_MenuItemInstrumentView.Enabled = instrumentOperation;
			m_MenuItemEworkflowView.Enabled = instrumentOperation;

			IConsoleObject selectedObject = this.ConsoleEnvironment.SelectedObject;
			m_MenuItemRefresh.Enabled = ConsoleHelper.IsFeatureSupported(selectedObject, ConsoleFeatures.Refresh);
		}

		/// <summary>
		/// Invokes the specified feature on the selected console object contained in the console environment.
		/// </summary>
		private void InvokeSelectedObjectFeature(ConsoleFeatures feature)
		{
			// Shared by the edit, file and keyboard handlers; it acts on whichever object is
			// selected when it is called.
			ConsoleEnvironment.SelectedObject.InvokeFeature(feature);
		}

		/// <summary>
		/// Selects a console object in the console environment and invokes the specified feature.
		/// </summary>
		private void InvokeConsoleObjectFeature(
			ConsoleCategory category, ConsoleObjectId objectId, ConsoleFeatures feature, params Object[] arguments)
		{
			// The category is switched before the object is looked up, so GetConsoleObject runs in
			// the target category.
			ConsoleEnvironment.SelectedCategory = category;
			// The object becomes selected before the feature runs, and the extra arguments are
			// passed through unchanged.
			ConsoleEnvironment.SelectedObject = ConsoleEnvironment.GetConsoleObject(objectId);
			ConsoleEnvironment.SelectedObject.InvokeFeature(feature, arguments);
		}

		/// <summary>
		/// Tries to create an item for the navigation drop-down menu, that can be
		/// assigned to a <see cref="MenuStripNavigationButton">navigation button</see>.
		/// </summary>
		/// <param name="url">Url address to be resolved and converted to an menu item.</param>
		/// <param name="dropDownItem">Item on success, or null on error.</param>
		/// <returns><b>True</b> on success.</returns>
		private static bool TryCreateNavigationDropDownItem(Uri url, out ToolStripMenuItem dropDownItem)
		{
			// default name and icon
			String name = String.Empty;
			// The name starts empty and the image null; an entry that no branch resolves to a name
			// is dropped at the end.
			Image image = null;

			// Branches are tried in order: instrument URI, instrument overview, recycle bin, then
			// any data item type known to the item cache.
			if (InstrumentUri.IsValidApplicationUri(url))
			{
				// resolve name and icon for instrument
				Names names = InstrumentUri.NamesFromApplicationUri(url);
				if (names != null)
				{
					// A local host shows only the instrument name; a remote one shows the short
					// server name and the instrument, for example "alpha/Pump" for server
					// "alpha.beta".
					name = UriHelper.IsHostLocal(url)
						? names.Instrument
						: String.Format(CultureInfo.CurrentCulture, "{0}/{1}",
							GetServerName(names.Server), names.Instrument);
				}

				// pull image and replace later with actual instrument state, if needed
				image = Resources.InstrumentOnline_16x16;
			}
			else if (InstrumentListItem.IsValidOverviewUri(url))
			{
				// resolve name and icon for instrument overview
				name = InstrumentListItem.OverviewDisplayName;
				// The overview icon is converted to a bitmap because menu items take an Image.
				image = InstrumentListItem.OverviewIcon.ToBitmap();
			}
			else if (RecycleBin.IsRecycleBin(url))
			{
				// resolve name and icon for recycle bin
				image = ContainedObjectType.ImageList.Images[ContainedObjectType.DefaultRecycleBinFolderImageKey];
				name = RecycleBin.DisplayName;
			}
			else
			{
				// resolve name and icon for data or on demand sequence
				ItemType itemType = ItemCache.GetItemTypeFromUri(url);
				// A URI whose item type is unknown gets no name and is therefore left out of the
				// drop-down.
				if (itemType != null)
				{
					int imageIndex = ContainedObjectType.GetNormalImageIndex(itemType.ItemTypeId);
					// An image index of -1 means no icon, and the entry is shown without an image.
					if (imageIndex > -1)
					{
						image = ContainedObjectType.ImageList.Images[imageIndex];
					}
					// The name is the last URI segment without extension, as
					// Path.GetFileNameWithoutExtension sees it.
					name = System.IO.Path.GetFileNameWithoutExtension(url.ToString());
				}
			}

			// create item for drop-down menu
			dropDownItem = string.IsNullOrEmpty(name) ? null : new ToolStripMenuItem(name, image) { Tag = url };
			// The URL is stored in Tag, which OnNavigationDropDownItemClicked reads back.
			return dropDownItem != null;
		}

		/// <summary>
		/// Returns the first dot-separated part of a server name, for example "alpha" for
		/// "alpha.beta.gamma"; a name without dots is returned whole.
		/// </summary>
		private static string GetServerName(string server)
		{
			// Empty parts are dropped, so a leading dot such as ".alpha" still yields "alpha".
			string[] parts = server.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				// Reached only when the name is empty or made of dots alone; the input is then
				// returned unchanged.
				return server;
			}

			return parts[0];
		}

		/// <summary>
		/// Updates all navigation buttons.
		/// </summary>
		private void UpdateNavigationButtons()
		{
			// Called after every navigation and every property change of the environment, so the
			// buttons follow the history.
			m_ButtonNavigateBack.Enabled = ConsoleView.CanNavigateBack;
			m_ButtonNavigateForward.Enabled = ConsoleView.CanNavigateForward;
		}

		/// <summary>
		/// Navigates forward and updates navigation buttons.
		/// </summary>
		private void NavigateForward()
		{
			// Shared by the mouse and Alt+Right paths; the button states are refreshed after each
			// move.
			ConsoleView.NavigateForward();
			UpdateNavigationButtons();
		}

		/// <summary>
		/// Navigates backward and updates navigation buttons.
		/// </summary>
		private void NavigateBack()
		{
			// Shared by the mouse and Alt+Left paths.
			ConsoleView.NavigateBack();
			UpdateNavigationButtons();
		}

		private void OnImportExternalData(object sender, EventArgs e)
		{
			// Enabled only when the selected object supports importing external data, as checked
			// when the File menu opens.
			InvokeSelectedObjectFeature(ConsoleFeatures.ImportExternalData);
		}

		#region License Expiration

		/// <summary>
		/// Shows a notification to let the user know that his license goes about to expire.
		/// </summary>
		/// <remarks>Only the grace period notification can control license expiration messages.</remarks>
		internal void NotifyLicenseExpiration()
		{
			// Can be called again after a license update; it replaces any earlier license message
			// with at most one new one.
			if (ConsoleEnvironment == null || ConsoleEnvironment.MessageBarController == null)
			{
				return;
			}

			// When grace-period notification is turned off by policy, existing messages are left
			// untouched and no new one is posted.
			if (!LogonData.GlobalPolicies.LicenseGracePeriodNotificationEnabled)
			{
				return;
			}

			// Guid.Empty means no license message is currently posted by this form.
			if (m_LicenseExpirationMessageId != Guid.Empty)
			{
				ConsoleEnvironment.MessageBarController.ClearMessage(m_LicenseExpirationMessageId);
				m_LicenseExpirationMessageId = Guid.Empty;
			}

			// show a warning about a upcoming license expiration
			ILicenseInfo licenseInfo = ServiceLocator.GetService<ILicenseClient>().GetLicense(
				LogonData.LicenseUserIdentification, new FeatureSet(LogonData.RequestedLicenses));
			// Checks run in priority order: pending activation first, then a license close to
			// expiry, then a subscription expiration date; only the first match is posted.
			if (licenseInfo.Mode.Equals(LicenseMode.PendingActivation))
			{
				String message = String.Format(
					CultureInfo.CurrentCulture, Resources.PendingActivationWarningText,
					GetRelativeLicenseExpiration(licenseInfo.ExpirationDate.GetValueOrDefault().LocalDateTime));

				m_LicenseExpirationMessageId = ConsoleEnvironment.MessageBarController.AddMessage(
					message, MessageImportance.Error);
			}
			else if (licenseInfo.CanExpire && LicenseAboutToExpire(licenseInfo.ExpirationDate))
			{
				String message = String.Format(
					CultureInfo.CurrentCulture, Resources.LicenseExpirationWarningText,
					GetRelativeLicenseExpiration(licenseInfo.ExpirationDate.GetValueOrDefault().LocalDateTime));

				m_LicenseExpirationMessageId = ConsoleEnvironment.MessageBarController.AddMessage(
					message, MessageImportance.Error);
			}
			else if (licenseInfo.SubscriptionExpirationDate != null)
			{
				// A subscription expiration date alone is enough to post this message, with the
				// relative time taken from that date.
				String message = String.Format(
					CultureInfo.CurrentCulture, Resources.LicenseSubscriptionExpiredWarningText,
					GetRelativeLicenseExpiration(licenseInfo.SubscriptionExpirationDate.Value.LocalDateTime));

				m_LicenseExpirationMessageId = ConsoleEnvironment.MessageBarController.AddMessage(
					message, MessageImportance.Error);
			}
		}

		#endregion // License Expiration

		#region Restore

		/// <summary>
		/// Restore the data or sequence or eWorkflow from backup files (with consolidation of existing item names).
		/// </summary>
		/// <param name="selectedMenuItem">Data item to use as base folder in case of data backup file(s) and selected.</param>
		private void Restore(IDataItem selectedMenuItem)
		{
			// Builds one open dialog for all backup types, with defaults chosen by the current
			// category, and dispatches the chosen files by the extension of the first one.
			// Categories other than the three consoles throw.
			using (OpenFileDialog importDialog = new OpenFileDialog())
			{
				// The four extensions are formatted into the filter resource in this order, so the
				// filter indices below depend on that resource's layout.
				importDialog.Filter = String.Format(
					CultureInfo.CurrentCulture, Resources.ImportDialogFilterFormat,
					DataBackupFileExtension, CM6DataBackupFileExtension, eWorkflowBackupFileExtension, PanelBackupFileExtension);
				// Only existing files can be chosen.
				importDialog.CheckFileExists = true;
				switch (ConsoleEnvironment.SelectedCategory)
				{
					case ConsoleCategory.DataConsole:
						importDialog.DefaultExt = DataBackupFileExtension;
						// FilterIndex is 1-based and preselects which filter entry the dialog
						// shows first.
						importDialog.FilterIndex = 2;
						importDialog.Multiselect = false;
						break;

					case ConsoleCategory.EworkflowsConsole:
						importDialog.DefaultExt = eWorkflowBackupFileExtension;
						// eWorkflow restores take a single file.
						importDialog.FilterIndex = 5;
						importDialog.Multiselect = false;
						break;

					case ConsoleCategory.InstrumentConsole:
						importDialog.DefaultExt = PanelBackupFileExtension;
						importDialog.FilterIndex = 6;
						// Only panel backups allow several files, which are all passed to the
						// instrument tree import.
						importDialog.Multiselect = true;
						break;

					default:
						// Thrown before the dialog is shown.
						throw new InvalidOperationException(ConsoleEnvironment.SelectedCategory.ToString());
				}

				// Runs when the user confirms the dialog; setting Cancel keeps the dialog open
				// instead of returning OK.
				importDialog.FileOk += (o, args) =>
				{
					// Only the first file's extension is checked; it is lowercased to match the
					// lowercase constants.
					string ext = Path.GetExtension(importDialog.FileNames[0]).ToLower();
					if (ext != DataBackupFileExtension && ext != CM6DataBackupFileExtension &&
					    ext != PanelBackupFileExtension && ext != eWorkflowBackupFileExtension)
					{
						MessageBox.Show(
							string.Format(Mivotor.Torrerix.Shell.Properties.Resources.OnRestoreFileTypeNotValid, ext), Mivotor.Torrerix.Shell.Properties.Resources.OnRestoreFileTypeNotValidTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						// The user stays in the dialog after the error message and can pick
						// another file.
						args.Cancel = true;
					}
				};

				// The result is used only after OK with at least one file.
				if (importDialog.ShowDialog(this) == DialogResult.OK && importDialog.FileNames.Length > 0)
				{
					// Recomputed from the first file; the FileOk check has ensured it is one of
					// the four known extensions.
					string ext = Path.GetExtension(importDialog.FileNames[0]).ToLower();
					switch (ext)
					{
						case DataBackupFileExtension:
						case CM6DataBackupFileExtension:
							// Both data backup formats go to the data browser, together with the
							// target item; the other imports take no target item.
							InvokeConsoleObjectFeature(ConsoleCategory.DataConsole, ConsoleObjectId.DataBrowser,
								ConsoleFeatures.Import, importDialog.FileNames, selectedMenuItem);
							break;
						case PanelBackupFileExtension:
							InvokeConsoleObjectFeature(ConsoleCategory.InstrumentConsole, ConsoleObjectId.InstrumentTree,
								ConsoleFeatures.Import, importDialog.FileNames);
							break;
						case eWorkflowBackupFileExtension:
							InvokeConsoleObjectFeature(ConsoleCategory.EworkflowsConsole, ConsoleObjectId.EworkflowEditor,
								ConsoleFeatures.Import, importDialog.FileNames);
							break;
						default:
							// Unreachable after the FileOk check, unless an extension constant is
							// changed without updating this switch.
							throw new InvalidOperationException(ext);
					}
				}
			}
		}

		#endregion // Restore

		#region Helper Methods
		
		/// <summary>
		/// True when the expiry date is fewer whole days away than the policy's notice period. No
		/// date means false, and a date already past also gives true.
		/// </summary>
		private static bool LicenseAboutToExpire(Nullable<DateTimeOffset> licenseExpirationDate)
		{
			// A license without an expiry date is never treated as about to expire.
			if (!licenseExpirationDate.HasValue)
			{
				return false;
			}

			DateTimeOffset dateTimeOffset = licenseExpirationDate.Value;
			// Both sides are in local time, so the difference is not shifted by the time zone.
			TimeSpan timeTilExpire = dateTimeOffset.LocalDateTime - DateTime.Now;
			// TimeSpan.Days truncates toward zero: 10 days and 20 hours counts as 10, so with a
			// notice period of 11 it is about to expire.
			return timeTilExpire.Days < LogonData.GlobalPolicies.LicenseGracePeriodNoticePeriod;
		}

		/// <summary>
		/// Gets the relative time span from a given time untill now in the local client time zone.
		/// </summary>
		/// <param name="dateTime">The date and time to express.</param>
		/// <returns>
		/// 	If more than 24 hours, then the string is composed of int days and string days;
		/// 	else the string is composed of int hours and string hours and int min and string min.
		/// </returns>
		private static string GetRelativeLicenseExpiration(DateTime dateTime)
		{
			// Formats the time from now until the date as days, or as hours and minutes, using the
			// resource words; a time already past gives an empty string.
			TimeSpan time = dateTime - DateTime.Now;

			int exceedingDays = time.Days;
			// More than 0 whole days returns only days, for example "3" with the plural text or
			// "1" with the singular text.
			if (exceedingDays > 0)
			{
				return String.Format("{0} {1}", exceedingDays,
					exceedingDays > 1 ? Resources.DayPluralText : Resources.DayText);
			}

			StringBuilder result = new StringBuilder();

			int exceedingHours = time.Hours;
			// For less than a day the hours come first; with 1 or 2 hours, the minutes follow.
			if (exceedingHours > 0)
			{
				result.AppendFormat("{0} {1}", exceedingHours,
						exceedingHours > 1 ? Resources.HourPluralText : Resources.HourText);

				// Three or more hours return hours alone, for example 5 hours 10 minutes gives "5"
				// with the plural hour text.
				if (exceedingHours > 2)
				{
					return result.ToString();
				}
			}

			// Example: 2 hours 15 minutes gives the hours, a space, then "15" with the plural
			// minute text; 30 minutes alone gives just the minutes.
			int exceedingMinutes = time.Minutes;
			if (exceedingMinutes > 0)
			{
				// The space is added only when hours were written.
				if (result.Length > 0)
				{
					result.Append(" ");
				}

				result.AppendFormat("{0} {1}", exceedingMinutes,
						exceedingMinutes > 1 ? Resources.MinutePluralText : Resources.MinuteText);
			}

			// Zero hours and zero minutes, or a negative span, produce an empty string.
			return result.ToString();
		}

		#endregion // Helper Methods

		#region Rendering

		/// <summary>
		/// Color table for the main menu strip.
		/// </summary>
		private class CustomProfessionalColors : ProfessionalColorTable
		{
			/// <summary>
			/// Gray gradients for pressed menu items, the menu strip background and the drop-down
			/// image margin; other colors come from the base table.
			/// </summary>
			public override Color MenuItemPressedGradientBegin => Color.WhiteSmoke;

			public override Color MenuItemPressedGradientEnd => Color.Gainsboro;

			public override Color MenuItemPressedGradientMiddle => Color.WhiteSmoke;

			public override Color MenuStripGradientBegin => Color.LightGray;

			public override Color MenuStripGradientEnd => Color.Gainsboro;

			public override Color ImageMarginGradientBegin => Color.WhiteSmoke;

			public override Color ImageMarginGradientEnd => Color.Gainsboro;

			public override Color ImageMarginGradientMiddle => Color.WhiteSmoke;
		}

		/// <summary>
		/// Renderer that draws navigation buttons as pressed while the left mouse button is held down over them.
		/// </summary>
		private class ShellToolStripRenderer : ToolStripProfessionalRenderer
		{
			/// <summary>
			/// Used process-wide through ToolStripManager.Renderer, set in the ShellForm
			/// constructor.
			/// </summary>
			public ShellToolStripRenderer(ProfessionalColorTable colorTable)
				: base(colorTable)
			{
			}

			/// <summary>
			/// Falls back to solid system colors when the table asks for them or visual styles are
			/// off.
			/// </summary>
			private bool UseSystemColors => ColorTable.UseSystemColors || !ToolStripManager.VisualStylesEnabled;

			/// <summary>
			/// Draws the pressed look on a navigation button while the left mouse button is held
			/// over it, even though the item itself is not in the pressed state; this gives
			/// feedback during the press-and-hold delay.
			/// </summary>
			protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
			{
				base.OnRenderMenuItemBackground(e);

				// Only enabled navigation buttons not already pressed are painted, and only while
				// the left button is down.
				if (Control.MouseButtons == MouseButtons.Left && e.Item is MenuStripNavigationButton
					&& !e.Item.Pressed && e.Item.Enabled)
				{
					// The cursor is mapped into tool strip coordinates to compare it with the item
					// bounds.
					Point mousePosition = e.ToolStrip.PointToClient(Control.MousePosition);
					if (e.Item.Bounds.Contains(mousePosition))
					{
						// The item draws in its own coordinates, so the fill starts at the origin
						// with the item size.
						Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);

						// With visual styles a vertical gradient is drawn; otherwise the solid
						// pressed highlight color is used.
						if (!UseSystemColors)
						{
							using (Brush brush = new LinearGradientBrush(bounds, ColorTable.ButtonPressedGradientBegin,
								ColorTable.ButtonPressedGradientEnd, LinearGradientMode.Vertical))
							{
								e.Graphics.FillRectangle(brush, bounds);
							}
						}
						else
						{
							using (Brush brush = new SolidBrush(ColorTable.ButtonPressedHighlight))
							{
								e.Graphics.FillRectangle(brush, bounds);
							}
						}

						using (Pen pen = new Pen(ColorTable.ButtonSelectedBorder))
						{
							// Width and height are reduced by one because DrawRectangle includes
							// the right and bottom edges.
							e.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
						}
					}
				}
			}
		}

		#endregion // Rendering

		#region Windows Form Designer generated code

		/// <summary>
		/// Menu items, separators and components created by InitializeComponent; handlers and code
		/// elsewhere reach them through these fields.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem m_ButtonHelp;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemExit;
		private MenuStripNavigationButton m_ButtonNavigateBack;
		private MenuStripNavigationButton m_ButtonNavigateForward;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemAbout;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemCut;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemCopy;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemCreate;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemCustomVariables;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemDataView;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemDelete;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemEdit;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemEworkflowView;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemExport;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemFile;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemHelp;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemHelpIndex;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemInstrumentQualification;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemInstrumentView;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewFolder;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewInstrumentMethod;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNeweWorkFlow;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewProcessingMethod;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewQuery;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewReportDefinition;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewSequence;
		private System.Windows.Forms.ContextMenuStrip m_ContextMenuCreate;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewSpectralLibrary;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemPaste;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemPreferences;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemRedo;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemRefresh;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemRename;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemStationQualification;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemTools;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemUndo;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewViewSettings;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemLockClient;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemSaveAs;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemVirtualColumn;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemDiscoveryManager;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemViews;
		private System.Windows.Forms.ToolStripMenuItem m_MenutItemAdminConsole;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewElectronicReport;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemCustomFormulas;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewSequenceFromWorklist;
		private System.Windows.Forms.ToolStripMenuItem m_ImportMenu;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemImport;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemImportExternalData;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewInjectionQuery;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewDataAuditTrailsQuery;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewInstrumentAuditTrailsQuery;
		private System.Windows.Forms.ToolStripMenuItem m_MenuItemNewAdminAuditTrailsQuery;
		private Mivotor.Common.Controls.MessageBar m_MessageBar;
		/// <summary>
		/// Drives the press-and-hold behavior of the navigation buttons, using the 250 ms interval
		/// set in InitializeComponent.
		/// </summary>
		private System.Windows.Forms.Timer m_TimerNavigate;
		private Mivotor.Torrerix.Help.SimpleHelpManagerProvider m_SimpleHelpManagerProvider;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		/// <summary>
		/// Owns the timer, the help provider and the Create context menu, and is disposed in
		/// Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip m_MenuStrip;

		/// <summary>
		/// Builds the menu strip and its drop-downs, the message bar, the navigation timer and the
		/// two navigation buttons, applies their localized resources and wires every click and
		/// opening handler. The form has KeyPreview turned on so OnKeyDown sees keys before child
		/// controls do.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShellForm));
			this.m_MenuStrip = new System.Windows.Forms.MenuStrip();
			this.m_MenuItemCreate = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ContextMenuCreate = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_MenuItemNewFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewSequence = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewSequenceFromWorklist = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewInstrumentMethod = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewProcessingMethod = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewReportDefinition = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewQuery = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewInjectionQuery = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewDataAuditTrailsQuery = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewInstrumentAuditTrailsQuery = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewAdminAuditTrailsQuery = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewSpectralLibrary = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewViewSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNeweWorkFlow = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemNewElectronicReport = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemExport = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ImportMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemImport = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemImportExternalData = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_MenuItemLockClient = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_MenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemRedo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.m_MenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.m_MenuItemRename = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemViews = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemInstrumentView = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemDataView = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemEworkflowView = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemTools = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemStationQualification = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemInstrumentQualification = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.m_MenuItemCustomVariables = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemCustomFormulas = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemDiscoveryManager = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenutItemAdminConsole = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemPreferences = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.m_MenuItemVirtualColumn = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.m_MenuItemHelpIndex = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.m_MenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ButtonHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.m_SimpleHelpManagerProvider = new Mivotor.Torrerix.Help.SimpleHelpManagerProvider(this.components);
			this.m_MessageBar = new Mivotor.Common.Controls.MessageBar();
			this.m_TimerNavigate = new System.Windows.Forms.Timer(this.components);
			this.m_ButtonNavigateBack = new Mivotor.Torrerix.Shell.MenuStripNavigationButton();
			this.m_ButtonNavigateForward = new Mivotor.Torrerix.Shell.MenuStripNavigationButton();
			MenuStripSeparator menuStripSeparator1 = new MenuStripSeparator();
			MenuStripSeparator menuStripSeparator2 = new MenuStripSeparator();
			this.m_MenuStrip.SuspendLayout();
			this.m_ContextMenuCreate.SuspendLayout();
			this.SuspendLayout();

			toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(toolStripSeparator6, "toolStripSeparator6");

			this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_MenuStrip,
				Mivotor.Torrerix.Help.HelpTopicId.None);
			this.m_MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_ButtonNavigateBack,
				this.m_ButtonNavigateForward,
				menuStripSeparator1,
				this.m_MenuItemCreate,
				menuStripSeparator2,
				this.m_MenuItemFile,
				this.m_MenuItemEdit,
				this.m_MenuItemViews,
				this.m_MenuItemTools,
				this.m_MenuItemHelp,
				this.m_ButtonHelp});
			resources.ApplyResources(this.m_MenuStrip, "m_MenuStrip");
			this.m_MenuStrip.Name = "m_MenuStrip";
			this.m_MenuStrip.ShowItemToolTips = true;

			this.m_MenuItemCreate.DropDown = this.m_ContextMenuCreate;
			resources.ApplyResources(this.m_MenuItemCreate, "m_MenuItemCreate");
			this.m_MenuItemCreate.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this.m_MenuItemCreate.Name = "m_MenuItemCreate";
			this.m_MenuItemCreate.Padding = new System.Windows.Forms.Padding(0);
			this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_ContextMenuCreate,
				Mivotor.Torrerix.Help.HelpTopicId.None);
			this.m_ContextMenuCreate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_MenuItemNewFolder,
				this.m_MenuItemNewSequence,
				this.m_MenuItemNewSequenceFromWorklist,
				this.m_MenuItemNewInstrumentMethod,
				this.m_MenuItemNewProcessingMethod,
				this.m_MenuItemNewReportDefinition,
				this.m_MenuItemNewQuery,
				this.m_MenuItemNewSpectralLibrary,
				this.m_MenuItemNewViewSettings,
				this.m_MenuItemNeweWorkFlow,
				this.m_MenuItemNewElectronicReport});
			this.m_ContextMenuCreate.Name = "m_ContextMenuStripCreate";
			this.m_ContextMenuCreate.OwnerItem = this.m_MenuItemCreate;
			resources.ApplyResources(this.m_ContextMenuCreate, "m_ContextMenuCreate");
			this.m_ContextMenuCreate.Opening += new System.ComponentModel.CancelEventHandler(this.OnCreateMenuOpening);

			this.m_MenuItemNewFolder.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.Folder_16x16;
			this.m_MenuItemNewFolder.Name = "m_MenuItemNewFolder";
			resources.ApplyResources(this.m_MenuItemNewFolder, "m_MenuItemNewFolder");
			this.m_MenuItemNewFolder.Click += new System.EventHandler(this.OnNewFolder);

			this.m_MenuItemNewSequence.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.Sequence_16x16;
			this.m_MenuItemNewSequence.Name = "m_MenuItemNewSequence";
			resources.ApplyResources(this.m_MenuItemNewSequence, "m_MenuItemNewSequence");
			this.m_MenuItemNewSequence.Click += new System.EventHandler(this.OnNewSequence);

			this.m_MenuItemNewSequenceFromWorklist.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.Sequence_16x16;
			this.m_MenuItemNewSequenceFromWorklist.Name = "m_MenuItemNewSequenceFromWorklist";
			resources.ApplyResources(this.m_MenuItemNewSequenceFromWorklist, "m_MenuItemNewSequenceFromWorklist");
			this.m_MenuItemNewSequenceFromWorklist.Click += new System.EventHandler(this.OnNewSequenceFromWorklist);

			this.m_MenuItemNewInstrumentMethod.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.InstrumentMethod_16x16;
			this.m_MenuItemNewInstrumentMethod.Name = "m_MenuItemNewInstrumentMethod";
			resources.ApplyResources(this.m_MenuItemNewInstrumentMethod, "m_MenuItemNewInstrumentMethod");
			this.m_MenuItemNewInstrumentMethod.Click += new System.EventHandler(this.OnNewInstrumentMethod);

			this.m_MenuItemNewProcessingMethod.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.ProcessingMethod_16x16;
			this.m_MenuItemNewProcessingMethod.Name = "m_MenuItemNewProcessingMethod";
			resources.ApplyResources(this.m_MenuItemNewProcessingMethod, "m_MenuItemNewProcessingMethod");
			this.m_MenuItemNewProcessingMethod.Click += new System.EventHandler(this.OnNewProcessingMethod);

			this.m_MenuItemNewReportDefinition.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.ReportDefinition_16x16;
			this.m_MenuItemNewReportDefinition.Name = "m_MenuItemNewReportDefinition";
			resources.ApplyResources(this.m_MenuItemNewReportDefinition, "m_MenuItemNewReportDefinition");
			this.m_MenuItemNewReportDefinition.Click += new System.EventHandler(this.OnNewReportDefinition);

			this.m_MenuItemNewQuery.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_MenuItemNewInjectionQuery,
				this.m_MenuItemNewDataAuditTrailsQuery,
				this.m_MenuItemNewInstrumentAuditTrailsQuery,
				this.m_MenuItemNewAdminAuditTrailsQuery});
			this.m_MenuItemNewQuery.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.Query_16x16;
			this.m_MenuItemNewQuery.Name = "m_MenuItemNewQuery";
			resources.ApplyResources(this.m_MenuItemNewQuery, "m_MenuItemNewQuery");

			this.m_MenuItemNewInjectionQuery.Name = "m_MenuItemNewInjectionQuery";
			resources.ApplyResources(this.m_MenuItemNewInjectionQuery, "m_MenuItemNewInjectionQuery");
			this.m_MenuItemNewInjectionQuery.Click += new System.EventHandler(this.OnNewInjectionQuery);

			this.m_MenuItemNewDataAuditTrailsQuery.Name = "m_MenuItemNewDataAuditTrailsQuery";
			resources.ApplyResources(this.m_MenuItemNewDataAuditTrailsQuery, "m_MenuItemNewDataAuditTrailsQuery");
			this.m_MenuItemNewDataAuditTrailsQuery.Click += new System.EventHandler(this.OnNewDataAuditTrailsQuery);

			this.m_MenuItemNewInstrumentAuditTrailsQuery.Name = "m_MenuItemNewInstrumentAuditTrailsQuery";
			resources.ApplyResources(this.m_MenuItemNewInstrumentAuditTrailsQuery, "m_MenuItemNewInstrumentAuditTrailsQuery");
			this.m_MenuItemNewInstrumentAuditTrailsQuery.Click += new System.EventHandler(this.OnNewInstrumentAuditTrailsQuery);

			this.m_MenuItemNewAdminAuditTrailsQuery.Name = "m_MenuItemNewAdminAuditTrailsQuery";
			resources.ApplyResources(this.m_MenuItemNewAdminAuditTrailsQuery, "m_MenuItemNewAdminAuditTrailsQuery");
			this.m_MenuItemNewAdminAuditTrailsQuery.Click += new System.EventHandler(this.OnNewAdminAuditTrailsQuery);

			this.m_MenuItemNewSpectralLibrary.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.SpectralLibrary_16x16;
			this.m_MenuItemNewSpectralLibrary.Name = "m_MenuItemNewSpectralLibrary";
			resources.ApplyResources(this.m_MenuItemNewSpectralLibrary, "m_MenuItemNewSpectralLibrary");
			this.m_MenuItemNewSpectralLibrary.Click += new System.EventHandler(this.OnNewSpectralLibrary);

			this.m_MenuItemNewViewSettings.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.Presentation_16x16;
			this.m_MenuItemNewViewSettings.Name = "m_MenuItemNewViewSettings";
			resources.ApplyResources(this.m_MenuItemNewViewSettings, "m_MenuItemNewViewSettings");
			this.m_MenuItemNewViewSettings.Click += new System.EventHandler(this.OnNewViewSettings);

			this.m_MenuItemNeweWorkFlow.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.Procedure_16x16;
			this.m_MenuItemNeweWorkFlow.Name = "m_MenuItemNeweWorkFlow";
			resources.ApplyResources(this.m_MenuItemNeweWorkFlow, "m_MenuItemNeweWorkFlow");
			this.m_MenuItemNeweWorkFlow.Click += new System.EventHandler(this.OnNewEworkflow);

			this.m_MenuItemNewElectronicReport.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.ElectronicReport_16x16;
			this.m_MenuItemNewElectronicReport.Name = "m_MenuItemNewElectronicReport";
			resources.ApplyResources(this.m_MenuItemNewElectronicReport, "m_MenuItemNewElectronicReport");
			this.m_MenuItemNewElectronicReport.Click += new System.EventHandler(this.OnNewElectronicReport);

			this.m_MenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_MenuItemExport,
				this.m_ImportMenu,
				this.m_MenuItemSaveAs,
				this.toolStripSeparator1,
				this.m_MenuItemLockClient,
				this.toolStripSeparator2,
				this.m_MenuItemExit});
			this.m_MenuItemFile.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this.m_MenuItemFile.Name = "m_MenuItemFile";
			resources.ApplyResources(this.m_MenuItemFile, "m_MenuItemFile");
			this.m_MenuItemFile.DropDownOpening += new System.EventHandler(this.OnFileMenuOpening);

			this.m_MenuItemExport.Name = "m_MenuItemExport";
			resources.ApplyResources(this.m_MenuItemExport, "m_MenuItemExport");
			this.m_MenuItemExport.Click += new System.EventHandler(this.OnBackup);

			this.m_ImportMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_MenuItemImport,
				this.m_MenuItemImportExternalData});
			this.m_ImportMenu.Name = "m_ImportMenu";
			resources.ApplyResources(this.m_ImportMenu, "m_ImportMenu");

			this.m_MenuItemImport.Name = "m_MenuItemImport";
			resources.ApplyResources(this.m_MenuItemImport, "m_MenuItemImport");
			this.m_MenuItemImport.Click += new System.EventHandler(this.OnRestore);

			this.m_MenuItemImportExternalData.Name = "m_MenuItemImportExternalData";
			resources.ApplyResources(this.m_MenuItemImportExternalData, "m_MenuItemImportExternalData");
			this.m_MenuItemImportExternalData.Click += new System.EventHandler(this.OnImportExternalData);

			this.m_MenuItemSaveAs.Name = "m_MenuItemSaveAs";
			resources.ApplyResources(this.m_MenuItemSaveAs, "m_MenuItemSaveAs");
			this.m_MenuItemSaveAs.Click += new System.EventHandler(this.OnSaveAs);

			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");

			this.m_MenuItemLockClient.Name = "m_MenuItemLockClient";
			resources.ApplyResources(this.m_MenuItemLockClient, "m_MenuItemLockClient");
			this.m_MenuItemLockClient.Click += new System.EventHandler(this.OnLockClient);

			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");

			this.m_MenuItemExit.Name = "m_MenuItemExit";
			resources.ApplyResources(this.m_MenuItemExit, "m_MenuItemExit");
			this.m_MenuItemExit.Click += new System.EventHandler(this.OnExit);

			this.m_MenuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_MenuItemUndo,
				this.m_MenuItemRedo,
				this.toolStripSeparator3,
				this.m_MenuItemCut,
				this.m_MenuItemCopy,
				this.m_MenuItemPaste,
				this.toolStripSeparator4,
				this.m_MenuItemRename,
				this.m_MenuItemDelete});
			this.m_MenuItemEdit.Name = "m_MenuItemEdit";
			resources.ApplyResources(this.m_MenuItemEdit, "m_MenuItemEdit");
			this.m_MenuItemEdit.DropDownOpening += new System.EventHandler(this.OnEditMenuDropDownOpening);

			resources.ApplyResources(this.m_MenuItemUndo, "m_MenuItemUndo");
			this.m_MenuItemUndo.Name = "m_MenuItemUndo";
			this.m_MenuItemUndo.Click += new System.EventHandler(this.OnUndo);

			resources.ApplyResources(this.m_MenuItemRedo, "m_MenuItemRedo");
			this.m_MenuItemRedo.Name = "m_MenuItemRedo";
			this.m_MenuItemRedo.Click += new System.EventHandler(this.OnRedo);

			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");

			resources.ApplyResources(this.m_MenuItemCut, "m_MenuItemCut");
			this.m_MenuItemCut.Name = "m_MenuItemCut";
			this.m_MenuItemCut.Click += new System.EventHandler(this.OnCut);

			resources.ApplyResources(this.m_MenuItemCopy, "m_MenuItemCopy");
			this.m_MenuItemCopy.Name = "m_MenuItemCopy";
			this.m_MenuItemCopy.Click += new System.EventHandler(this.OnCopy);

			resources.ApplyResources(this.m_MenuItemPaste, "m_MenuItemPaste");
			this.m_MenuItemPaste.Name = "m_MenuItemPaste";
			this.m_MenuItemPaste.Click += new System.EventHandler(this.OnPaste);

			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");

			this.m_MenuItemRename.Name = "m_MenuItemRename";
			resources.ApplyResources(this.m_MenuItemRename, "m_MenuItemRename");
			this.m_MenuItemRename.Click += new System.EventHandler(this.OnRename);

			this.m_MenuItemDelete.Name = "m_MenuItemDelete";
			resources.ApplyResources(this.m_MenuItemDelete, "m_MenuItemDelete");
			this.m_MenuItemDelete.Click += new System.EventHandler(this.OnDelete);
			this.m_MenuItemViews.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.m_MenuItemInstrumentView, this.m_MenuItemDataView, this.m_MenuItemEworkflowView,
				toolStripSeparator6,
				this.m_MenuItemRefresh
			});

			this.m_MenuItemViews.Name = "m_MenuItemViews";
			resources.ApplyResources(this.m_MenuItemViews, "m_MenuItemViews");
			this.m_MenuItemViews.DropDownOpening += new System.EventHandler(this.OnViewMenuOpening);

			this.m_MenuItemInstrumentView.Name = "m_MenuItemInstrumentView";
			resources.ApplyResources(this.m_MenuItemInstrumentView, "m_MenuItemInstrumentView");
			this.m_MenuItemInstrumentView.Click += new System.EventHandler(this.OnInstrumentCategory);

			this.m_MenuItemDataView.Name = "m_MenuItemDataView";
			resources.ApplyResources(this.m_MenuItemDataView, "m_MenuItemDataView");
			this.m_MenuItemDataView.Click += new System.EventHandler(this.OnDataCategory);

			this.m_MenuItemEworkflowView.Name = "m_MenuItemEworkflowView";
			resources.ApplyResources(this.m_MenuItemEworkflowView, "m_MenuItemEworkflowView");
			this.m_MenuItemEworkflowView.Click += new System.EventHandler(this.OnEworkflowsCategory);

			this.m_MenuItemRefresh.Name = "m_MenuItemRefresh";
			resources.ApplyResources(this.m_MenuItemRefresh, "m_MenuItemRefresh");
			this.m_MenuItemRefresh.Click += new System.EventHandler(this.OnRefresh);
			this.m_MenuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.m_MenuItemStationQualification, this.m_MenuItemInstrumentQualification,
				this.toolStripSeparator9,
				this.m_MenuItemCustomVariables, this.m_MenuItemCustomFormulas, this.m_MenuItemDiscoveryManager,
				this.m_MenutItemAdminConsole,
				this.m_MenuItemPreferences,
				this.toolStripSeparator5, this.m_MenuItemVirtualColumn
			});

			this.m_MenuItemTools.Name = "m_MenuItemTools";
			resources.ApplyResources(this.m_MenuItemTools, "m_MenuItemTools");
			this.m_MenuItemTools.DropDownOpening += new System.EventHandler(this.OnToolsMenuDropDownOpening);

			this.m_MenuItemStationQualification.Name = "m_MenuItemStationQualification";
			resources.ApplyResources(this.m_MenuItemStationQualification, "m_MenuItemStationQualification");
			this.m_MenuItemStationQualification.Click += new System.EventHandler(this.OnStationQualification);

			this.m_MenuItemInstrumentQualification.Name = "m_MenuItemInstrumentQualification";
			resources.ApplyResources(this.m_MenuItemInstrumentQualification, "m_MenuItemInstrumentQualification");
			this.m_MenuItemInstrumentQualification.Click +=
				new System.EventHandler(this.OnInstrumentQualificationMenuItemClick);

			this.toolStripSeparator9.Name = "toolStripSeparator9";
			resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");

			this.m_MenuItemCustomVariables.Name = "m_MenuItemCustomVariables";
			resources.ApplyResources(this.m_MenuItemCustomVariables, "m_MenuItemCustomVariables");
			this.m_MenuItemCustomVariables.Click += new System.EventHandler(this.OnCustomVariables);

			this.m_MenuItemCustomFormulas.Name = "m_MenuItemCustomFormulas";
			resources.ApplyResources(this.m_MenuItemCustomFormulas, "m_MenuItemCustomFormulas");
			this.m_MenuItemCustomFormulas.Click += new System.EventHandler(this.OnMenuItemCustomFormulasClick);

			this.m_MenuItemDiscoveryManager.Name = "m_MenuItemDiscoveryManager";
			resources.ApplyResources(this.m_MenuItemDiscoveryManager, "m_MenuItemDiscoveryManager");
			this.m_MenuItemDiscoveryManager.Click += new System.EventHandler(this.OnShowDiscoveryManager);

			this.m_MenutItemAdminConsole.Name = "m_MenutItemAdminConsole";
			resources.ApplyResources(this.m_MenutItemAdminConsole, "m_MenutItemAdminConsole");
			this.m_MenutItemAdminConsole.Click += new System.EventHandler(this.OnLaunchAdminConsole);

			this.m_MenuItemPreferences.Name = "m_MenuItemPreferences";
			resources.ApplyResources(this.m_MenuItemPreferences, "m_MenuItemPreferences");
			this.m_MenuItemPreferences.Click += new System.EventHandler(this.OnShowPreferences);

			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");

			this.m_MenuItemVirtualColumn.Name = "m_MenuItemVirtualColumn";
			resources.ApplyResources(this.m_MenuItemVirtualColumn, "m_MenuItemVirtualColumn");
			this.m_MenuItemVirtualColumn.Click += new System.EventHandler(this.OnShowVirtualColumn);
			this.m_MenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.m_MenuItemHelpIndex,
				this.toolStripSeparator10,
				this.m_MenuItemAbout
			});

			this.m_MenuItemHelp.Name = "m_MenuItemHelp";
			resources.ApplyResources(this.m_MenuItemHelp, "m_MenuItemHelp");

			this.m_MenuItemHelpIndex.Name = "m_MenuItemHelpIndex";
			resources.ApplyResources(this.m_MenuItemHelpIndex, "m_MenuItemHelpIndex");
			this.m_MenuItemHelpIndex.Click += new System.EventHandler(this.OnHelpIndex);

			this.toolStripSeparator10.Name = "toolStripSeparator10";
			resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");

			this.m_MenuItemAbout.Name = "m_MenuItemAbout";
			resources.ApplyResources(this.m_MenuItemAbout, "m_MenuItemAbout");
			this.m_MenuItemAbout.Click += new System.EventHandler(this.OnAbout);

			this.m_ButtonHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.m_ButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ButtonHelp.Image = global::Mivotor.Torrerix.Shell.Properties.Resources.Help_16x16;
			resources.ApplyResources(this.m_ButtonHelp, "m_ButtonHelp");
			this.m_ButtonHelp.Name = "m_ButtonHelp";
			this.m_ButtonHelp.Padding = new System.Windows.Forms.Padding(0);
			this.m_ButtonHelp.Click += new System.EventHandler(this.OnHelpIndex);

			// 
			// m_MessageBar
			// 
			this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_MessageBar,
				Mivotor.Torrerix.Help.HelpTopicId.None);
			this.m_MessageBar.AutoHeight = true;
			this.m_MessageBar.AutoHideOnResponse = true;
			resources.ApplyResources(this.m_MessageBar, "m_MessageBar");
			this.m_MessageBar.AutoShowOnNewMessage = true;
			this.m_MessageBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_MessageBar.Message = null;
			this.m_MessageBar.Name = "m_MessageBar";
			this.m_MessageBar.SlideEffect = true;
			// 
			// m_TimerNavigate
			// 
			this.m_TimerNavigate.Interval = 250;
			this.m_TimerNavigate.Tick += new System.EventHandler(this.OnTimerNavigateTick);

			this.m_ButtonNavigateBack.Image = Mivotor.Torrerix.Shell.Properties.Resources.Back_16x16;
			resources.ApplyResources(this.m_ButtonNavigateBack, "m_ButtonNavigateBack");
			this.m_ButtonNavigateBack.Name = "m_ButtonNavigateBack";
			this.m_ButtonNavigateBack.Padding = new System.Windows.Forms.Padding(0);
			this.m_ButtonNavigateBack.DropDownClosed += new System.EventHandler(this.OnNavigationDropDownClosed);
			this.m_ButtonNavigateBack.DropDownOpening += new System.EventHandler(this.OnNavigationDropDownOpening);
			this.m_ButtonNavigateBack.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnNavigationDropDownItemClicked);
			this.m_ButtonNavigateBack.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnNavigationButtonMouseDown);
			this.m_ButtonNavigateBack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnNavigationButtonMouseUp);

			this.m_ButtonNavigateForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ButtonNavigateForward.Image = Mivotor.Torrerix.Shell.Properties.Resources.Forward_16x16;
			resources.ApplyResources(this.m_ButtonNavigateForward, "m_ButtonNavigateForward");
			this.m_ButtonNavigateForward.Name = "m_ButtonNavigateForward";
            this.m_ButtonNavigateForward.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
			this.m_ButtonNavigateForward.DropDownClosed += new System.EventHandler(this.OnNavigationDropDownClosed);
			this.m_ButtonNavigateForward.DropDownOpening += new System.EventHandler(this.OnNavigationDropDownOpening);
			this.m_ButtonNavigateForward.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnNavigationDropDownItemClicked);
			this.m_ButtonNavigateForward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnNavigationButtonMouseDown);
			this.m_ButtonNavigateForward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnNavigationButtonMouseUp);

			menuStripSeparator1.Name = "menuStripSeparator1";
			resources.ApplyResources(menuStripSeparator1, "menuStripSeparator1");
			menuStripSeparator2.Name = "menuStripSeparator2";
			resources.ApplyResources(menuStripSeparator2, "menuStripSeparator2");

			this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this,
				Mivotor.Torrerix.Help.HelpTopicId.ApplicationMainWindow);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_MessageBar);
			this.Controls.Add(this.m_MenuStrip);
			this.KeyPreview = true;
			this.Name = "ShellForm";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.m_MenuStrip.ResumeLayout(false);
			this.m_MenuStrip.PerformLayout();
			this.m_ContextMenuCreate.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion // Windows Form Designer generated code
	}
}
