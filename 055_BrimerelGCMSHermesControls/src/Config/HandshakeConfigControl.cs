/*
 * Edits the six handshake signal settings of a HermesConfig through drop-down lists. The
 * constructor fills each list with wrapper items for the edge or level values that signal may
 * take. SetConfig selects the item equal to each config value, and CommitConfig reads the
 * selections back into the config. The private properties are the only link between the lists and
 * the config. Their getters need an item to be selected, so SetConfig is expected to run before
 * CommitConfig.
 */
#region ***    using statements   ***

using System.Windows.Forms;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

#endregion

namespace Brimerel.GCMS.Hermes.Controls.Config
{
	/// <summary>
	/// Control that allows editing of a Hermes configuration's handshake signals setup.
	/// </summary>
	public partial class HandshakeConfigControl : UserControl, IConfigEditor
	{
		#region ***    Implementation   ***

		public HandshakeConfigControl()
		{
			this.InitializeComponent();

			// Each list holds only the values that signal accepts: the edge lists get both edges,
			// InhibitReady gets all three levels, and GCReady and PrepRun get only Active and
			// Oscillating.
			this.cboRemoteStart.Items.AddRange(new object[]
			{
				new EdgeSignalItem(EdgeSignal.LowToHigh),
				new EdgeSignalItem(EdgeSignal.HighToLow)
			});
			this.cboEndRun.Items.AddRange(new object[]
			{
				new EdgeSignalItem(EdgeSignal.LowToHigh),
				new EdgeSignalItem(EdgeSignal.HighToLow)
			});
			this.cboInhibitReady.Items.AddRange(new object[]
			{
				new LevelSignalItem(LevelSignal.Inactive),
				new LevelSignalItem(LevelSignal.Active),
				new LevelSignalItem(LevelSignal.Oscillating)
			});
			this.cboGCReady.Items.AddRange(new object[]
			{
				new LevelSignalItem(LevelSignal.Active),
				new LevelSignalItem(LevelSignal.Oscillating)
			});
			this.cboStartRun.Items.AddRange(new object[]
			{
				new EdgeSignalItem(EdgeSignal.LowToHigh),
				new EdgeSignalItem(EdgeSignal.HighToLow)
			});
			this.cboPrepRun.Items.AddRange(new object[]
			{
				new LevelSignalItem(LevelSignal.Active),
				new LevelSignalItem(LevelSignal.Oscillating)
			});
		}


		private EdgeSignal RemoteStart
		{
			// The cast unboxes SelectedItem, so it needs an item to be selected in the list.
			get { return ((EdgeSignalItem)this.cboRemoteStart.SelectedItem).Edge; }
			// A fresh item finds the existing list entry because the struct compares equal by its
			// field value; a value with no equal entry, such as Inactive for GCReady, has no entry
			// to select.
			set { this.cboRemoteStart.SelectedItem = new EdgeSignalItem(value); }
		}

		private EdgeSignal EndRun
		{
			get { return ((EdgeSignalItem)this.cboEndRun.SelectedItem).Edge; }
			set { this.cboEndRun.SelectedItem = new EdgeSignalItem(value); }
		}

		private LevelSignal InhibitReady
		{
			get { return ((LevelSignalItem)this.cboInhibitReady.SelectedItem).Level; }
			set { this.cboInhibitReady.SelectedItem = new LevelSignalItem(value); }
		}

		private LevelSignal GCReady
		{
			get { return ((LevelSignalItem)this.cboGCReady.SelectedItem).Level; }
			set { this.cboGCReady.SelectedItem = new LevelSignalItem(value); }
		}

		private EdgeSignal StartRun
		{
			get { return ((EdgeSignalItem)this.cboStartRun.SelectedItem).Edge; }
			set { this.cboStartRun.SelectedItem = new EdgeSignalItem(value); }
		}

		private LevelSignal PrepRun
		{
			get { return ((LevelSignalItem)this.cboPrepRun.SelectedItem).Level; }
			set { this.cboPrepRun.SelectedItem = new LevelSignalItem(value); }
		}

		#endregion

		#region IConfigEditor Members

		public void SetConfig(HermesConfig config)
		{
			this.RemoteStart = config.RemoteStartIn;
			this.EndRun = config.EndRunOut;
			this.InhibitReady = config.InhibitReady;
			this.GCReady = config.GCReadyOut;
			this.StartRun = config.StartRunOut;
			this.PrepRun = config.PrepRunOut;
		}

		/// <summary>
		/// Every getter casts the current selection, so each of the six lists must have a selected
		/// item before this runs.
		/// </summary>
		public void CommitConfig(HermesConfig config)
		{
			config.RemoteStartIn = this.RemoteStart;
			config.EndRunOut = this.EndRun;
			config.InhibitReady = this.InhibitReady;
			config.GCReadyOut = this.GCReady;
			config.StartRunOut = this.StartRun;
			config.PrepRunOut = this.PrepRun;
		}

		#endregion

		#region Item (inner) classes

		private struct EdgeSignalItem
		{
			public EdgeSignalItem(EdgeSignal edge)
			{
				this.Edge = edge;
			}


			public readonly EdgeSignal Edge;

			public override string ToString()
			{
				// Any edge value other than HighToLow, including values outside the enum's named
				// members, shows the low-to-high text.
				switch (this.Edge)
				{
					case EdgeSignal.HighToLow:
						return Resources.Config_EdgeSignal_HighToLow;

					default:
					case EdgeSignal.LowToHigh:
						return Resources.Config_EdgeSignal_LowToHigh;
				}
			}
		}

		private struct LevelSignalItem
		{
			public LevelSignalItem(LevelSignal level)
			{
				this.Level = level;
			}


			public readonly LevelSignal Level;

			public override string ToString()
			{
				// Display text comes from the ToStringMsg extension for the level value.
				return this.Level.ToStringMsg();
			}
		}
		#endregion
	}
}
