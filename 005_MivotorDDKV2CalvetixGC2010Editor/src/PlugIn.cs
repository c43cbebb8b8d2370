/*
 * Builds the method-editor pages for a gas chromatograph whose symbol tree is handed in through
 * IEditorPlugIn. Initialize sorts the device's plug-in folder children into inlets, detectors,
 * injectors, relays and auxiliary pressure controllers by which named child symbols they carry. It
 * then registers one device model per group and one page per device. Inlets, detectors and
 * injectors are claimed in that order from a shared device list, and each claimed device is
 * removed from it so a later group cannot take it. Relays and auxiliary controllers are found by
 * rescanning the system's folders directly. Every page created is kept in m_Pages for lookup by
 * type through GetPages.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin.Properties;
using Mivotor.Torrerix.DDK.V2.Driver;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    [DriverID("GC-2010A")]
	public class PlugIn : IInitEditorPlugIn
	{
		private const string AutoZeroSymbolName = "Autozero";
		private const string CurrentSymbolName = "Current";
		private const string TypeSymbolName = "Type";
		/// <summary>
		/// Working pool of candidate devices; FillInletList, FillDetectorList and FillInjectorList
		/// each remove what they claim, so it shrinks as Initialize runs.
		/// </summary>
		private List<IDevice> m_Devices = new List<IDevice>();
		private IDevice m_GcSystem;
		private readonly IList<IDevice> m_Inlets = new List<IDevice>();
		private readonly IList<IDevice> m_Injectors = new List<IDevice>();
	    private readonly List<IGcPage> m_Pages = new List<IGcPage>();
		/// <summary>
		/// Maps each detector device to its channel; the channel is null when the detector was
		/// found through the Autozero fallback or the symbol is not an IChannel.
		/// </summary>
		private readonly Dictionary<IDevice, IChannel> m_Detectors = new Dictionary<IDevice, IChannel>();
	    private readonly List<IDevice> m_Relays = new List<IDevice>();
		private readonly List<IDevice> m_AuxAPCs = new List<IDevice>();
		private const string PressureSymbolName = "Pressure";
		private const string StateSymbolName = "State";
		private const string DurationSymbolName = "Duration";
		private const string FlowSymbolName = "Flow"; 
		private const string FilmThicknessSymbolName = "FilmThickness";
		private const string LeftFilmThicknessSymbolName = "LeftFilmThickness";
		private const string SampleWashSymbolName = "SampleWash";
		private const string PreSolventWashSymbolName = "PreSolventWash";

		#region Implementation of IInitEditorPlugIn

		/// <summary>
		/// Does nothing unless the plug-in's symbol is an IDevice; that device becomes the root for
		/// every scan below.
		/// </summary>
		public void Initialize(IEditorPlugIn plugIn)
		{
			m_GcSystem = plugIn.Symbol as IDevice;
			if (m_GcSystem == null)
			{
				return;
			}

		    // clear the lists
		    m_Devices.Clear();
		    // Clearing first means a repeated Initialize rescans the symbol tree instead of
		    // appending to earlier results.
		    m_Inlets.Clear();
		    m_Detectors.Clear();
		    m_Injectors.Clear();
		    m_Relays.Clear();
		    m_AuxAPCs.Clear();

		    // Order matters: inlets are claimed before detectors, and detectors before injectors,
		    // so a device matching more than one rule goes to the first group that tests it.
		    FillDeviceList();
		    FillInletList();
		    FillDetectorList();
		    FillInjectorList();
		    FillRelayList();
		    FillAuxAPCList();

			//Step 1 -Add GcSystem to ReadyForInjectDeviceListSymbol
			plugIn.System.InjectorSubsystem.ReadyForInjectDevices.Add(m_GcSystem);

			//Step 2 - Add Device Model(s)
			var deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.gc_oven);
			var ovenPage = deviceModel.CreatePage(new OvenPage(m_GcSystem), string.Format(Resources.PageCaptionOven, m_GcSystem.Name), plugIn.Symbol);
			deviceModel.WizardPages.Add(ovenPage, WizardPageOrder.Oven);
			// The oven page appears both as a wizard page and in the editor view, while the
			// fluidic setup page below is only a wizard page.
			deviceModel.EditorDeviceViews.Add((EditorViewOrder) WizardPageOrder.Oven).Pages.Add(ovenPage);

			var fluidicsSetupModel = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.fluidic_setup);
			fluidicsSetupModel.WizardPages.Add(fluidicsSetupModel.CreatePage(new FluidicSetupPage(this),
			                                                                 Resources.CaptionFluidicSetup,
			                                                                 plugIn.Symbol), WizardPageOrder.FluidicSetup);

			//Step 3 - Add Wizard Pages
			if (m_Injectors != null && m_Injectors.Count > 0)
			{
				IList<IGcPage> injectorPages = CreateInjectorPages(plugIn, m_Injectors);
				if (injectorPages != null && injectorPages.Count > 0)
				{
					m_Pages.AddRange(injectorPages);
				}
			}

            if (m_Inlets != null && m_Inlets.Count > 0)
			{
				IList<IGcPage> inletPages = CreateInletPages(plugIn, m_Inlets);
				if (inletPages != null && inletPages.Count > 0)
				{
					m_Pages.AddRange(inletPages);
				}
			}

			if (m_Detectors != null && m_Detectors.Count > 0)
			{
				IList<IGcPage> detectorWizardPages = CreateDetectorPages(plugIn, m_Detectors);
				if (detectorWizardPages != null && detectorWizardPages.Count > 0)
				{
					m_Pages.AddRange(detectorWizardPages);
				}
			}

            if (m_Relays != null && m_Relays.Count > 0)
			{
				IList<IGcPage> relayPages = CreateRelayPages(plugIn, m_Relays);
				if (relayPages != null && relayPages.Count > 0)
				{
					m_Pages.AddRange(relayPages);
				}
			}

			if ((m_AuxAPCs != null) && (m_AuxAPCs.Any()))
			{
				IList<IGcPage> auxAPCPages = CreateAuxAPCPages(plugIn, m_AuxAPCs);
				if (auxAPCPages != null && auxAPCPages.Count > 0)
				{
					m_Pages.AddRange(auxAPCPages);
				}
			}
		}

		/// <summary>
		/// Puts all detectors under one shared device model and editor view, adding one wizard page
		/// per detector whose key is also an ISymbol; returns null on a null or empty map.
		/// </summary>
		public IList<IGcPage> CreateDetectorPages(IEditorPlugIn plugIn, Dictionary<IDevice,IChannel> detectorChannels)
		{
			if (detectorChannels == null || detectorChannels.Count == 0) return null;

			List<IGcPage> pageList = new List<IGcPage>(detectorChannels.Count);

			//create one common device model which will cover all detector pages.
			var model = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.gc_generic_detector);
			model.DeviceName = model.DeviceName + " " + Resources.DetectorsPostFix;

			IEditorDeviceView editorView = model.EditorDeviceViews.Add((EditorViewOrder)PageOrder.Detector);

			foreach (var kvp in detectorChannels)
			{
				var symbol = kvp.Key as ISymbol;
				if (symbol != null)
				{
					//Create Page
					var page = new DetectorPage(kvp.Key,plugIn);
					pageList.Add(page);
					string type = string.Empty;
					var param = kvp.Key.Child("DetectorType") as INumericProperty;
					if (param != null)
				    {
				        // Turns the numeric DetectorType value into the display name of the
				        // matching discrete value, e.g. a value whose discrete entry is named FID
				        // gives type "FID".
				        if (param.Value.HasValue) type = param.DataType.DiscreteValues.Find(param.Value.Value).Name;
				    }
				    
					// With a type name the caption is formatted from the device name and type;
					// without one, only the name is used.
					string pageCaption = string.IsNullOrEmpty(type) ? string.Format(Resources.PageCaption, kvp.Key.Name) : string.Format(Resources.PageCaptionDetector, kvp.Key.Name, type);
					//Add Device Model(s)
					var wizardPage = model.CreatePage(page, pageCaption, symbol);
					model.WizardPages.Add(wizardPage, PageOrder.Detector);
					editorView.Pages.Add(wizardPage);
				}
			}
			return pageList;
		}

		/// <summary>
		/// Adds an overview page first, then one page per auxiliary controller, all under a single
		/// model whose name gets a fixed suffix; only the per-device pages are returned, not the
		/// overview.
		/// </summary>
		public IList<IGcPage> CreateAuxAPCPages(IEditorPlugIn plugIn, IList<IDevice> auxAPCs)
		{
			if (auxAPCs == null || auxAPCs.Count == 0) return null;

			List<IGcPage> pageList = new List<IGcPage>(auxAPCs.Count);

			//Step 1 - Add Device Model(s)
			var model = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.auxiliary_pressure_gauge);
			model.DeviceName += " Auxiliary APCs";

			// Uses the detector view and page order, so these pages sort alongside detector pages.
			IEditorDeviceView editorView = model.EditorDeviceViews.Add((EditorViewOrder)PageOrder.Detector);
			model.WizardPages.Add(model.CreatePage(new AuxAPCOverview(this), Resources.CaptionAuxAPC, plugIn.Symbol), PageOrder.Detector);
			foreach (var auxAPC in auxAPCs)
			{
				var symbol = auxAPC as ISymbol;
				if (symbol != null)
				{
					//Step 2 - Create Page
					var page = new AuxAPCPage(auxAPC);
					pageList.Add(page);

					//Step 3 Add Device Model(s)
					var wizardPage = model.CreatePage(page,
													  string.Format(Resources.PageCaption, auxAPC.Name),
													  symbol);
					model.WizardPages.Add(wizardPage, PageOrder.Detector);
					editorView.Pages.Add(wizardPage);
				}
			}
			return pageList;
		}

		/// <summary>
		/// Same pattern as the detector pages: one shared model and view for all inlets, one
		/// captioned page per inlet that is an ISymbol, and null when there are no inlets.
		/// </summary>
		public IList<IGcPage> CreateInletPages(IEditorPlugIn plugIn, IList<IDevice> inlets)
		{
			if (inlets == null || inlets.Count == 0) return null;

			List<IGcPage> pageList = new List<IGcPage>(inlets.Count);

			//create one common for inlets.
			var model = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.gc_inlet);
			model.DeviceName = model.DeviceName + " " + Resources.InletPostFix;
			IEditorDeviceView editorView = model.EditorDeviceViews.Add((EditorViewOrder)PageOrder.Inlet);

			foreach (var inlet in inlets)
			{
				var symbol = inlet as ISymbol;
				if (symbol != null)
				{
					//Step 2 - Create Page
					var page = new InletPage(inlet);
					pageList.Add(page);

					//Step 3 Add Device Model(s)
					var wizardPage = model.CreatePage(page,
													  string.Format(Resources.PageCaption,inlet.Name), symbol);
					model.WizardPages.Add(wizardPage, PageOrder.Inlet);
					editorView.Pages.Add(wizardPage);
				}
			}
			return pageList;
		}

		/// <summary>
		/// Wizard pages for injectors are ordered with the fluidic setup pages, while the editor
		/// view itself uses the injector order.
		/// </summary>
		public IList<IGcPage> CreateInjectorPages(IEditorPlugIn plugIn, IList<IDevice> injectors)
		{
			if (injectors == null || injectors.Count == 0) return null;

			List<IGcPage> pageList = new List<IGcPage>(injectors.Count);

			//create one common for injectors.
			var model = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.autosampler);
			model.DeviceName = model.DeviceName + " " + Resources.InjectorPostFix;
			IEditorDeviceView editorView = model.EditorDeviceViews.Add((EditorViewOrder)PageOrder.Injector);

			foreach (var injector in injectors)
			{
				var symbol = injector as ISymbol;
				if (symbol != null)
				{
					//Step 2 - Create Page
					var page = new InjectorPage(injector);
					pageList.Add(page);

					//Step 3 Add Device Model(s)
					var wizardPage = model.CreatePage(page,
					                                  string.Format(Resources.PageCaption, injector.Name), symbol);
					model.WizardPages.Add(wizardPage, WizardPageOrder.FluidicSetup);
					editorView.Pages.Add(wizardPage);
				}
			}
			return pageList;
		}

		/// <summary>
		/// Mirrors CreateAuxAPCPages: an overview page built with this plug-in, then one
		/// timed-event page per relay, all placed at the detector order.
		/// </summary>
		public IList<IGcPage> CreateRelayPages(IEditorPlugIn plugIn, IList<IDevice> relays)
		{
			if (relays == null || relays.Count == 0) return null;

			List<IGcPage> pageList = new List<IGcPage>(relays.Count);

			//Step 1 - Add Device Model(s)
			var model = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.stopwatch);
			model.DeviceName += " Relays";

			IEditorDeviceView editorView = model.EditorDeviceViews.Add((EditorViewOrder)PageOrder.Detector);
			model.WizardPages.Add(model.CreatePage(new TimedEventOverview(this), Resources.CaptionRelaysAndEvents, plugIn.Symbol), PageOrder.Detector);
			foreach (var relay in relays)
			{
				var symbol = relay as ISymbol;
				if (symbol != null)
				{
					//Step 2 - Create Page
					var page = new TimedEvents(relay);
					pageList.Add(page);

					//Step 3 Add Device Model(s)
					var wizardPage = model.CreatePage(page,
													  string.Format(Resources.PageCaption, relay.Name),
													  symbol);
					model.WizardPages.Add(wizardPage, PageOrder.Detector);
					editorView.Pages.Add(wizardPage);
				}
			}
			return pageList;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Takes direct plug-in folders of the GC system that have both Flow and Pressure children.
		/// It scans the system again instead of m_Devices, so claiming by inlets, detectors or
		/// injectors does not affect it.
		/// </summary>
		private void FillAuxAPCList()
		{
			if (m_GcSystem == null) return;
			//Additional ApcList
			IEnumerable<ISymbol> addtionalAPCList = m_GcSystem.ChildrenOfType(SymbolType.PlugInFolder);
			if (addtionalAPCList == null) return;

			foreach (ISymbol symFolder in addtionalAPCList)
			{
				if (symFolder != null)
				{
					IDevice device = symFolder as IDevice;
					if (device != null && device.Child(FlowSymbolName) != null && device.Child(PressureSymbolName) != null)
					{
						m_AuxAPCs.Add(device);
					}
				}
			}
		}

		/// <summary>
		/// Takes direct plug-in folders with both State and Duration children; a folder that also
		/// has Flow and Pressure ends up in both this list and the auxiliary controller list.
		/// </summary>
		private void FillRelayList()
		{
			if (m_GcSystem == null) return;

			IEnumerable<ISymbol> addtionalAPCList = m_GcSystem.ChildrenOfType(SymbolType.PlugInFolder);
			if (addtionalAPCList == null) return;

			foreach (ISymbol symFolder in addtionalAPCList)
			{
				if (symFolder != null)
				{
					IDevice device = symFolder as IDevice;
					if (device != null && device.Child(StateSymbolName) != null && device.Child(DurationSymbolName) != null)
					{
						m_Relays.Add(device);
					}
				}
			}
			
		}

		/// <summary>
		/// Collects devices two levels deep: each plug-in folder of the GC system that is an
		/// IDevice, plus its own plug-in folder children that are IDevices. Deeper folders are not
		/// visited, and a non-device folder is skipped along with its children.
		/// </summary>
		private void FillDeviceList()
		{
			if (m_GcSystem == null) return;

			IEnumerable<ISymbol> plugInFolder = m_GcSystem.ChildrenOfType(SymbolType.PlugInFolder);
			if (plugInFolder == null) return;

			foreach (ISymbol symFolder in plugInFolder)
			{
				if (symFolder != null)
				{
					IDevice device = symFolder as IDevice;
					if (device != null)
					{
						m_Devices.Add(device);
						IEnumerable<ISymbol> childFolders = device.ChildrenOfType(SymbolType.PlugInFolder);
						if (childFolders != null)
						{
							foreach(ISymbol childFolder in childFolders )
							{
								if (childFolder is IDevice)
								{
									m_Devices.Add(childFolder as IDevice);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// An inlet must have a Type child and at least one of FilmThickness or LeftFilmThickness.
		/// </summary>
		private void FillInletList()
		{
			if (m_Devices == null || m_Devices.Count == 0) return;

			foreach (IDevice device in m_Devices)
			{
				if (device != null)
				{
					if (device.Child(TypeSymbolName) != null)
					{
						if (device.Child(FilmThicknessSymbolName) != null || device.Child(LeftFilmThicknessSymbolName) != null)
						{
							m_Inlets.Add(device);
						}
					}
				}
			}
			// Claimed inlets are taken out of the pool so the detector and injector scans do not
			// see them.
			try
			{
				m_Devices.RemoveAll(dev => (m_Inlets.Contains(dev)));
			}
			catch (Exception)
			{
				
				// If RemoveAll throws, removal falls back to deleting each inlet one at a time.
				m_Devices = RemoveSafely(m_Inlets, m_Devices);
			}
		}

		/// <summary>
		/// A device counts as an injector only if it has both SampleWash and PreSolventWash
		/// children; it sees only devices left after inlets and detectors were removed.
		/// </summary>
		private void FillInjectorList()
		{
			if (m_Devices == null || m_Devices.Count == 0) return;

			foreach (IDevice device in m_Devices)
			{
				if (device != null)
				{
					if (device.Child(SampleWashSymbolName) != null && device.Child(PreSolventWashSymbolName) != null)
					{
						m_Injectors.Add(device);
					}
				}
			}
			try
			{
				m_Devices.RemoveAll(dev => (m_Injectors.Contains(dev)));
			}
			catch (Exception)
			{

				m_Devices = RemoveSafely(m_Injectors, m_Devices);
			}

		}

		/// <summary>
		/// Detector-typed children of the GC system take priority; only when there are none is the
		/// remaining pool searched for devices with an Autozero child.
		/// </summary>
		private void FillDetectorList()
		{
			// When m_Devices is null this returns before the Detector-typed children are read, so
			// no detectors are collected at all.
			if (m_Devices == null) return;

			List<ISymbol> symDetectorChildren = new List<ISymbol>();
			// This reads the GC system directly, so it relies on Initialize having already
			// returned when the symbol is not an IDevice.
			symDetectorChildren.AddRange(m_GcSystem.ChildrenOfType(SymbolType.Detector));
            if (symDetectorChildren.Count > 0)
            {
                foreach (ISymbol detectorChild in symDetectorChildren)
                {
                    if (detectorChild != null)
                    {
                        IDevice device = detectorChild as IDevice;
                        if (device != null)
                        {
                            // Only children that are IDevices are kept, and the same symbol cast
                            // to IChannel supplies the channel value.
                            m_Detectors.Add(device,detectorChild as IChannel);
                        }
                    }
                }
            }
            else
            {
                foreach (var device in m_Devices)
                {
                    if (device.Child(AutoZeroSymbolName) != null)
                    {
                        m_Detectors.Add(device, null);
                    }
                }
            }

            // Any exception from this removal is swallowed, leaving the pool as it was.
            try
			{
				// remove the detectors from the device list
                m_Devices.RemoveAll(dev => (m_Detectors.ContainsKey(dev)));
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Removes one occurrence of each listed device from masterList in place and returns that
		/// same list; it does nothing if either argument is null or toRemove is empty.
		/// </summary>
		private List<IDevice> RemoveSafely(ICollection<IDevice> toRemove, List<IDevice> masterList)
		{
			if (toRemove != null && toRemove.Count > 0 && masterList != null)
			{
				foreach (IDevice device in toRemove)
				{
					masterList.Remove(device);
				}
			}
			return masterList;
		}

		/// <summary>
		/// Returns the stored pages whose runtime type is T, such as every InletPage. It gives null
		/// when no pages exist or the filter throws, and an empty collection when pages exist but
		/// none match.
		/// </summary>
		internal ICollection<IGcPage> GetPages<T>()
		{
			if (m_Pages == null || m_Pages.Count == 0) return null;
			try
			{
				return m_Pages.FindAll(elem=> elem is T);
			}
			catch (Exception)
			{
				return null;
			}
		}
		#endregion
	}

}
