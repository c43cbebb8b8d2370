using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.AdminConsole.Properties;
using Brimerel.Torrerix.Common.AdminConsole;

namespace Mivotor.AdminConsole
{
	/// <summary>
	/// Tree node for one admin console plugin; children are created only on first expansion, and
	/// until then a "---" placeholder node keeps the expand sign visible.
	/// </summary>
	internal class PluginTreeNode : TreeNode
	{
		private static ImageList s_ImageList;
		private static Dictionary<System.Drawing.Image, int> s_ImageIndexDict;
		private string m_PluginId;
		private IAdminConsole m_AdminConsole;
		private IAdminConsolePlugin m_Plugin;
		private IAdminConsolePluginRoot m_PluginRoot;
		private bool m_ChildrenExpanded;
		private bool m_ChildrenExpanding;
		private bool m_ExpansionInterruptedByResynchronization;


		public static ImageList ImageList {
			get {
				if (s_ImageList==null)
					s_ImageList = new ImageList () {ColorDepth=ColorDepth.Depth32Bit};
				return s_ImageList;
			}
		}

		private static Dictionary<System.Drawing.Image, int> ImageIndexDict {
			get {
				if (s_ImageIndexDict==null)
					s_ImageIndexDict = new Dictionary<System.Drawing.Image, int> ();
				return s_ImageIndexDict;
			}
		}

		/// <summary>
		/// Returns the image's index in the shared ImageList, adding it once per Image instance;
		/// repeated calls with the same image reuse the index. Null or an image the list rejects
		/// gives -1, which shows no image.
		/// </summary>
		public static int GetImageIndex (System.Drawing.Image image)
		{
			if ( image == null )
				return -1;
			try {
				// Taken before the Add so that it equals the index the new image receives, e.g. 3
				// images already present gives index 3.
				int nextImageIndex = ImageList.Images.Count;
				if ( !ImageIndexDict.ContainsKey (image) ) {
					ImageList.Images.Add (image);
					ImageIndexDict [image] = nextImageIndex;
				}
				return ImageIndexDict [image];
			} catch ( System.ArgumentException ) // if image is invalid...
			{
				return -1;
			}
		}

		public IAdminConsole AdminConsole {
			get {
				return m_AdminConsole;
			}

			set {
				m_AdminConsole = value;
			}
		}

		public IAdminConsolePlugin Plugin {
			get {
				return m_Plugin;
			}

			// Replacing the plugin refreshes the label and icon and throws away any children built
			// for the previous plugin.
			set {
				m_Plugin = value;
				UpdateNodeImageAndText();
				RemoveChildrenAndAddDummy ();
			}
		}

		public string PluginId {
			get {
				return m_PluginId;
			}

			set {
				m_PluginId = value;
			}
		}

		public IAdminConsolePluginRoot PluginRoot {
			get {
				return m_PluginRoot;
			}

			set {
				m_PluginRoot = value;
			}
		}

		public bool ChildrenExpanded {
			get {
				return m_ChildrenExpanded;
			}

			set {
				m_ChildrenExpanded = value;
			}
		}

		/// <summary>
		/// The adminConsole argument is not stored by either constructor, so AdminConsole stays
		/// null unless set afterwards.
		/// </summary>
		public PluginTreeNode (IAdminConsole adminConsole, string pluginId, IAdminConsolePlugin plugin, IAdminConsolePluginRoot root)
		{
			this.PluginId = pluginId;
			this.Plugin = plugin;
			this.PluginRoot = root;
		}

		public PluginTreeNode (IAdminConsole adminConsole, IAdminConsolePlugin plugin)
		{
			this.PluginId = null;
			this.Plugin = plugin;
			this.PluginRoot = null;
		}

		private void UpdateImageAndText (int imageIndex, string text)
		{
			if ( Text != text )
				Text = text;
			if ( ImageIndex != imageIndex )
				ImageIndex = imageIndex;
		}

		private void UpdateNodeImageAndText ()
		{
			if ( m_Plugin == null ) {
				UpdateImageAndText (-1, string.Empty);
			} else {
				UpdateImageAndText (GetImageIndex (m_Plugin.Image), m_Plugin.Name);
			}
			// Keeps the icon the same when the node is selected.
			this.SelectedImageIndex = ImageIndex;
		}

		/// <summary>
		/// Leaves either no children (no plugin, or one without sub-plugins), a placeholder, or
		/// fresh children when the node is already open.
		/// </summary>
		private void RemoveChildrenAndAddDummy ()
		{
			Nodes.Clear ();
			// No plugin, or no sub-plugins, means there is nothing left to load, so the node
			// counts as expanded.
			m_ChildrenExpanded = true;
			if ( m_Plugin == null )
				return;
			if ( m_Plugin.MayHaveSubPlugins ) {
				m_ChildrenExpanded = false;
				if ( IsExpanded )
					ExpandChildrenIfNotExpandedYet ();
				else
					Nodes.Add ("---");
			}
		}

		/// <summary>
		/// Builds the child nodes from SubPlugins. The two flags stop a second build while one is
		/// running and stop any build once the list is loaded.
		/// </summary>
		internal void ExpandChildrenIfNotExpandedYet ()
		{
			if ( m_ChildrenExpanding || m_ChildrenExpanded )
				return;
			try {
				m_ChildrenExpanding = true;
				m_ChildrenExpanded = true; // Yes, that's correct,... if this code is executed while...
				// ...the Plugin's SubPlugins list is initialized (after clear---see below),...
				// ...the code will call itself recursively in order to reinitialize the SubPlugins.
				// If this call has been done because ReSynchronizeChildren() has been called,...
				// ...we don't want to initialize the list TWICE...AND need to set m_ChildrenExpanded
				// HERE neccessarily AND with ===true===, because ReSynchronizeChildren() depends on it!
				Nodes.Clear ();
				if ( m_Plugin == null )
					return;
				if ( !m_Plugin.MayHaveSubPlugins )
					return;
				// Reading SubPlugins or enumerating it can call ReSynchronizeChildren on this
				// node. That only sets the interrupted flag, so the loop starts over with the new
				// list and no part of the old list is kept.
				do // repeat if the m_Plugin's SubPlugins list is reinitialized recursively...see above.
				{
					Nodes.Clear ();
					m_ExpansionInterruptedByResynchronization = false;
					IEnumerable<IAdminConsolePlugin> subPlugins = m_Plugin.SubPlugins;
					// A null list leaves no children and no placeholder, yet the node stays marked
					// as expanded.
					if ( subPlugins == null )
						return;
					foreach ( IAdminConsolePlugin subPlugin in subPlugins ) {
						if ( m_ExpansionInterruptedByResynchronization )
							break;
						subPlugin.Parent = Plugin; // the AdminConsolePlugin doesn't know its parent!
						Nodes.Add (new PluginTreeNode (m_AdminConsole, subPlugin));
					}
				} while ( m_ExpansionInterruptedByResynchronization );
			} finally {
				m_ChildrenExpanding = false;
			}
		}

		/// <summary>
		/// Brings the existing child nodes into line with the plugin's current SubPlugins in place.
		/// Nodes that match are reused, so the tree keeps its selection.
		/// </summary>
		public void ReSynchronizeChildren ()
		{
			if ( m_ChildrenExpanding ) // If this method is executed while in ExpandChildrenIfNotExpandedYet()...
			{
				m_ExpansionInterruptedByResynchronization = true; // ...it is signaled to break the foreach loop(s).
				return;
			}
			if ( !IsExpanded ) // To avoid initializing sub-nodes, which doesn't exist yet, we must do only...
			{                   // ...the following if this node is really NOT expanded yet!
				ChildrenExpanded = false; // thus the children not being initialised when expanded!!!
				if ( Nodes.Count < 1 ) // to get the +-sign left to a node and therefore to indicate...
					Nodes.Add ("---"); // ...that this node has child nodes (that are not expanded, yet).
				return; // We don't need to resynchonize sub-nodes that doesn't exist, yet!
			}
			// (IMPORTANT: This node-resynchronization may not destroy the selection state of the GUI-control!!!)
			// Getting Subplugins AFTER the if statement above prevents calling Plugin.SubPlugins instead of
			// exiting this method without call. If subPlugins is null, we must exit there, too:
			IEnumerable<IAdminConsolePlugin> subPlugins = Plugin.SubPlugins;
			if ( subPlugins == null ) // may happen if DB service isn't connected...
			{
				Nodes.Clear (); // ...and we don't want to expand...
				return; // ...the node in that case
			}
			// iOffset is both the position in the new list and the index of the node it must end
			// up at. Nodes before iOffset already match.
			int iOffset = 0;
			try {
				foreach ( IAdminConsolePlugin subPlugin in subPlugins ) {
					if ( iOffset >= Nodes.Count ) {
						subPlugin.Parent = Plugin; // the AdminConsolePlugin doesn't know its parent!
						Nodes.Add (new PluginTreeNode (m_AdminConsole, subPlugin));
					} else {
						PluginTreeNode childNode = (PluginTreeNode)Nodes [iOffset];
						if ( childNode.Plugin == subPlugin ) {
							childNode.UpdateNodeImageAndText ();
						} else {
							// A node for this plugin further down means the nodes in between
							// belong to plugins that were removed. For example, nodes A B C and
							// list A C: at offset 1, C is found at 2, so B is removed.
							int iIndexOfThisPluginInNodes = -1; // index of a node that contains actual subPlugin
							for ( int i = iOffset + 1; i < Nodes.Count; i++ ) {
								if ( ((PluginTreeNode)Nodes [i]).Plugin == subPlugin ) {
									iIndexOfThisPluginInNodes = i;
									break;
								}
							}
							if ( iIndexOfThisPluginInNodes>=0 ) {
								// remove nodes up to but not including "iIndexOfThisPluginInNodes"...
								while ( iIndexOfThisPluginInNodes > iOffset ) {
									iIndexOfThisPluginInNodes--;
									Nodes.RemoveAt (iIndexOfThisPluginInNodes);
								}
								childNode = (PluginTreeNode)Nodes [iOffset];
								childNode.UpdateNodeImageAndText ();
							} else {
								subPlugin.Parent = Plugin; // the AdminConsolePlugin doesn't know its parent!
								Nodes.Insert (iOffset, new PluginTreeNode (m_AdminConsole, subPlugin)); // ...before selected node
							}
						}
					}
					iOffset++;
				}
				// Nodes past the end of the list have no plugin left. If one of them is active,
				// activity moves to its parent before it is removed.
				while ( iOffset < Nodes.Count ) {
					PluginTreeNode childNode = Nodes [iOffset] as PluginTreeNode;
					if ( m_AdminConsole != null && childNode != null && m_AdminConsole.ActivePlugin != null && m_AdminConsole.ActivePlugin == childNode.Plugin ) {
						// Select the node's parent instead of the ListView-selected node:
						PluginTreeNode parentNode = childNode.Parent as PluginTreeNode;
						if ( parentNode != null )
							m_AdminConsole.ActivePlugin = parentNode.Plugin;
					}
					// remove excessive child nodes
					Nodes.RemoveAt (iOffset);
				}
			} catch ( System.InvalidOperationException ) {
			}
		}
	}
}
