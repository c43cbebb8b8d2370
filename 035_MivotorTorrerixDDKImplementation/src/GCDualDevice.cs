/*
 * Represents an oven shared between two instruments. The constructor creates properties for the
 * operating mode, the sharing switch, each instrument's status, their descriptions and a timeout,
 * then gives them starting values. The device is registered under the union of both instrument
 * maps, while Submit also writes each map and description separately as XML attributes. Write
 * requests for the mode and sharing properties are applied through their OnSetProperty handlers.
 * StartProgramEqualityRequest asks exactly one subscribed callback whether two run contexts hold
 * the same program.
 */
using System;
using System.Xml;
using System.Diagnostics;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Definition of a Dual Operation GC Oven 
	/// </summary>
	public class GCDualDevice : Device, Mivotor.Torrerix.Symbols.IGCDualDevice
	{
		private Mivotor.Torrerix.Symbols.IIntProperty m_prop_DualOperation;
		private Mivotor.Torrerix.Symbols.IIntProperty m_prop_Sharable;
		private Mivotor.Torrerix.Symbols.IIntProperty m_prop_TB1Status;
		private Mivotor.Torrerix.Symbols.IIntProperty m_prop_TB2Status;
		/// <summary>
		/// Both arrays are read only at index 0 and 1, so they need at least two entries or the
		/// constructor throws IndexOutOfRangeException.
		/// </summary>
		private long[] m_instrumentMap;	// Contains the internal map of the 2 instruments
		private string[] m_instrumentDesc;	// Contains the descriptions of the 2 instruments
		private Mivotor.Torrerix.Symbols.IStringProperty m_propTB1Description;
		private Mivotor.Torrerix.Symbols.IStringProperty m_propTB2Description;
		private Mivotor.Torrerix.Symbols.IIntProperty m_propDualTimeout;

		internal GCDualDevice(int index, string name, string helpText, Symbol owner, DDK myDDK, long[] instrumentMap, string[] instrumentDesc)
						:base(index, name, helpText, owner, myDDK, instrumentMap[0] | instrumentMap[1])
		{
			this.m_instrumentMap = instrumentMap;
			this.m_instrumentDesc = instrumentDesc;
			// Values 0 and 1 are named "Only" followed by one instrument's description, and 2
			// means shared operation.
			Mivotor.Torrerix.Symbols.ITypeInt dualOperationValues = myDDK.CreateInt(0, 2);
			dualOperationValues.AddNamedValue("Only" + instrumentDesc[0], 0);
			dualOperationValues.AddNamedValue("Only" + instrumentDesc[1], 1);
			dualOperationValues.AddNamedValue("Shared", 2);
			this.m_prop_DualOperation = this.CreateStandardProperty(Mivotor.Torrerix.Symbols.StandardPropertyID.GCDualOp, dualOperationValues);
			this.m_prop_DualOperation.Writeable = true;
			this.m_prop_DualOperation.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(Prop_DualOperation_OnSetProperty);
			Mivotor.Torrerix.Symbols.ITypeInt sharableValues = myDDK.CreateInt(0, 1);
			sharableValues.AddNamedValue("Off", 0);
			sharableValues.AddNamedValue("On", 1);
			this.m_prop_Sharable = this.CreateStandardProperty(Mivotor.Torrerix.Symbols.StandardPropertyID.GCDualShare, sharableValues);	
			this.m_prop_Sharable.Writeable = true;
			this.m_prop_Sharable.OnSetProperty += new Mivotor.Torrerix.Symbols.SetPropertyEventHandler(Prop_Sharable_OnSetProperty);
			Mivotor.Torrerix.Symbols.ITypeInt Instrument1StatusValues = myDDK.CreateInt(0, 3);
			Instrument1StatusValues.AddNamedValue("Idle", 0);
			Instrument1StatusValues.AddNamedValue("Pending", 1);
			Instrument1StatusValues.AddNamedValue("Waiting", 2);
			Instrument1StatusValues.AddNamedValue("Running", 3);
			this.m_prop_TB1Status = this.CreateStandardProperty(Mivotor.Torrerix.Symbols.StandardPropertyID.GCDualStatus1, Instrument1StatusValues);
			// The second status property reuses the first one's type object, so both share the
			// same 0 to 3 named values.
			this.m_prop_TB2Status = this.CreateStandardProperty(Mivotor.Torrerix.Symbols.StandardPropertyID.GCDualStatus2, Instrument1StatusValues);
			Mivotor.Torrerix.Symbols.ITypeString InstrumentDescValues = myDDK.CreateString(24);
			this.m_propTB1Description = this.CreateProperty("Instrument1Description", Properties.Resources.GCDualTBDescription, InstrumentDescValues);
			this.m_propTB2Description = this.CreateProperty("Instrument2Description", Properties.Resources.GCDualTBDescription, InstrumentDescValues);
			// The timeout spans -1 to 86400, with -1 named "Infinite"; changes to it are audited
			// at Process level.
			Mivotor.Torrerix.Symbols.ITypeInt dualTimeoutValues = myDDK.CreateInt(-1, 86400);
			dualTimeoutValues.AddNamedValue("Infinite", -1);
			this.m_propDualTimeout = this.CreateStandardProperty(Mivotor.Torrerix.Symbols.StandardPropertyID.GCDualTimeout, dualTimeoutValues);
			this.m_propDualTimeout.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Process;
			// Starting state is shared mode, sharing off, both instruments idle, descriptions from
			// the constructor and an infinite timeout.
			this.m_prop_DualOperation.Update(2);
			this.m_prop_Sharable.Update(0);
			this.m_prop_TB1Status.Update(0);
			this.m_prop_TB2Status.Update(0);
			this.m_propTB1Description.Update(instrumentDesc[0]);
			this.m_propTB2Description.Update(instrumentDesc[1]);
			this.m_propDualTimeout.Update(-1);
		}

		internal override string DevType
		{
			get
			{
				return "GCDualDevice";
			}
		}

		internal override int Submit( XmlDocument doc, XmlNode parentNode)
		{	
			if(ExcludeFromSymbolTable) return 0;

			base.Submit(doc, parentNode);

			//	{9018A044-7551-4e99-B79E-4D22B1721D52}
			//	We have to submit GC Dual-oven specific other device attributes to Xml,
			//	as Met param template require these attributes when creating instrument map.
			//	If no attributes are defined, template won't be able to create instrument map.
			XmlAttribute attribute1 = doc.CreateAttribute("GCDualUnit1");
			// These four attributes go onto m_xmlNode after the base submission, so the separate
			// maps and descriptions are written alongside the combined one.
			attribute1.InnerText = m_instrumentMap[0].ToString();
			m_xmlNode.Attributes.Append(attribute1);
			XmlAttribute attribute2 = doc.CreateAttribute("GCDualUnit2");
			attribute2.InnerText = m_instrumentMap[1].ToString();
			m_xmlNode.Attributes.Append(attribute2);
			XmlAttribute attribute3 = doc.CreateAttribute("GCDualDesc1");
			attribute3.InnerText = m_instrumentDesc[0];
			m_xmlNode.Attributes.Append(attribute3);
			XmlAttribute attribute4 = doc.CreateAttribute("GCDualDesc2");
			attribute4.InnerText = m_instrumentDesc[1];
			m_xmlNode.Attributes.Append(attribute4);

			return DevPropSize;
		}

		#region IGCDualDevice Member

		public event CompareProgramsEventHandler EqualProgramsCallback;

		public string Instrument1Description
		{
			get
			{
				// While the property is null, the getter returns an empty string and the setter
				// does nothing.
				if (m_propTB1Description != null)
				{
					return m_propTB1Description.Value;
				}
				return string.Empty;
			}
			set
			{
				if (m_propTB1Description != null)
				{
					m_propTB1Description.Update(value);
				}
			}
		}

		public string Instrument2Description  	
		{
			get
			{
				if (m_propTB2Description != null)
				{
					return m_propTB2Description.Value;
				}
				return string.Empty;
			}
			set
			{
				if (m_propTB2Description != null)
				{
					m_propTB2Description.Update(value);
				}
			}
		}

		public Mivotor.Torrerix.Symbols.IIntProperty DualOperationProperty
		{
			get { return this.m_prop_DualOperation; }
		}

		public Mivotor.Torrerix.Symbols.IIntProperty SharableProperty
		{
			get { return this.m_prop_Sharable; }
		}

		public Mivotor.Torrerix.Symbols.IIntProperty DualTimeoutProperty
		{
			get { return this.m_propDualTimeout; }
		}

		private void Prop_Sharable_OnSetProperty(Mivotor.Torrerix.Symbols.SetPropertyEventArgs args)
		{
			// Only integer set requests with a non-null NewValue are applied; any other request
			// leaves the property unchanged and raises no error.
			Mivotor.Torrerix.Symbols.SetIntPropertyEventArgs intArgs = args as  Mivotor.Torrerix.Symbols.SetIntPropertyEventArgs;
			if (intArgs != null)
			{
				if (intArgs.NewValue != null)
				{
					m_prop_Sharable.Update((int)intArgs.NewValue);
				}
			}
		}
		
		private void Prop_DualOperation_OnSetProperty(Mivotor.Torrerix.Symbols.SetPropertyEventArgs args)
		{
			Mivotor.Torrerix.Symbols.SetIntPropertyEventArgs intArgs = args as  Mivotor.Torrerix.Symbols.SetIntPropertyEventArgs;
			if (intArgs != null)
			{
				if (intArgs.NewValue != null)
				{
					m_prop_DualOperation.Update((int)intArgs.NewValue);
				}
			}
		}

		#endregion

		/// <summary>
		/// Call the delegate so that the driver can tell us whether the two programs are the identical or not
		/// </summary>
		/// <param name="rc1">RunContext #1</param>
		/// <param name="rc2">RunContext #2</param>
		/// <returns>true if the two programs will lead to the identical instrument actions during this method</returns>
		internal bool StartProgramEqualityRequest(Mivotor.Torrerix.Symbols.IRunContext rc1, Mivotor.Torrerix.Symbols.IRunContext rc2)
		{
			Mivotor.Torrerix.Symbols.CompareProgramEventHandlerArgs args = new Mivotor.Torrerix.Symbols.CompareProgramEventHandlerArgs(rc1, rc2);

			if (this.EqualProgramsCallback != null)
			{
				// Zero subscribers is already handled by returning false; two or more throw
				// ArgumentException, so exactly one callback supplies the answer.
				Delegate[] subscribers = this.EqualProgramsCallback.GetInvocationList();
				if (subscribers == null || subscribers.Length != 1)
				{
					throw new ArgumentException(Mivotor.Torrerix.DDK.Implementation.Properties.Resources.OnlyOneCallbackFunctionAllowed, "EqualProgramsCallback");
				}
				// The callback gives its verdict by setting IsEqual on the shared args object,
				// which is read as soon as it returns.
				EqualProgramsCallback(this, args);
				return args.IsEqual;
			}
			return false;
		}
	}
}
