using System;
using System.Xml;
using Mivotor.Torrerix.Symbols;
using System.Diagnostics;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Summary description for Property.
	/// </summary>
	public abstract class Property : Symbol, IProperty
	{
		#region State variables
		private IType m_type;
		private bool m_writeable;
		private bool m_mustUpdate;

		// The batch is checking for this flag to determine if there is a channel with this property
		// if so, it pulls the moduleinfo from this channel ( i.e. PSDSerialNumber is displayed as an example)
		private bool m_addToChannelInfo;
		private bool m_setDefault;
		private bool m_getDefault;
		private bool m_storePermanently;
		#endregion

		internal Property(int index, string name, string helpText, Symbol owner, IType type)
			: base(index, name, helpText, owner, owner.MyDDKImpl)
		{
			m_type = type;
		}

		public IDevice Device
		{
			get { return GetDevice() as IDevice; }
		}

		#region Offset
		//start position offset in bytes, offset plus datatype size is end position
		private int m_offset = -1;
		public int Offset
		{
			get { return m_offset; }
		}

		internal void SetOffset(int lOffset)
		{
			m_offset = lOffset;
		}
		#endregion

		internal IType SymType
		{
			get { return m_type; }
			set
			{
				// After submission only a type with the same data type may replace the current
				// one.
				if(value.DataType != m_type.DataType)
					ThrowErrorIfSubmitted();
				m_type = value;

				// UpdateType sets the default value of this property
				if (m_type is TypeInt)
					(m_type as TypeInt).UpdateType(this);
				else if (m_type is TypeDouble)
					(m_type as TypeDouble).UpdateType(this);
			}
	
		}

		public override bool UpdateAdditionalInformation(string information)
		{
			// The "Running" tag marks the property for channel info and as an LDefault entry.
			if (information == "Running") 
			{
				this.AddToChannelInfo = true;
				this.SetDefault = true;
				return true;
			}
			return false;
		}

		public bool RampSyntax
		{
			set { SetRampSyntax(value); }
		}

		public bool DefaultGet { get { return m_getDefault; } }

		public bool DefaultSet { get { return m_setDefault; } }

		public IType ValueType { get { return m_type; } }

		public bool StorePermanently
		{
			get { return m_storePermanently;}
			set
			{
				ThrowErrorIfSubmitted();
				m_storePermanently = value;
			}
		}

		public event SetPropertyEventHandler OnSetProperty;
		public event SetPropertyEventHandler OnPreflightSetProperty;

		public event SetRampEventHandler OnSetRamp;
		public event SetRampEventHandler OnPreflightSetRamp;


		public bool Writeable
		{
			get { return m_writeable; }
			set
			{
				ThrowErrorIfSubmitted();
				m_writeable = value;
			}
		}

		/// <summary>
		/// Asks the host to log the value held at this property's offset; it does nothing for
		/// properties left out of the table.
		/// </summary>
		public void LogValue()
		{
			if (!ExcludeFromSymbolTable)
			{
				LogPropertyFE fe = new LogPropertyFE(m_offset, this.Owner.Index);

				MyDDKImpl.WriteToReplyFifo(fe, this.Owner.Index);
			}
		}

		/// <summary>
		/// Method that adds the Property as a node to the xml document by calling Submit() on the symbol to get 
		/// base symbol information. Then it calls on the property's type to get the subtype information.
		/// Take note that the xmlNode is a static node.
		/// the Submit of each type is unique to the type, here we are using typedouble as an example.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="parentNode"></param>
		/// <returns>Returns the size of the datatype.</returns>
		///
		/// internal method used by the Directory to submit its contents to the xml document.
		internal override int Submit(XmlDocument doc, XmlNode parentNode)
		{
			// just in case
			if (ExcludeFromSymbolTable)
			{
				// set it to negative to indicate to the Directory
				//    that this Property was not added to the xml file
				SetOffset(-1);
				// Returning 0 means the property takes no space in the parent's layout.
				return 0;
			}

			Submit(doc, parentNode, "Property");
			
			// will return true if it is of type Type, not true if cast fails
			if ((m_type as Type) != null)
			{
				//Call type submit to create and fill in the Symboltype attribute.
				(m_type as Type).Submit(doc, m_xmlNode);
			}
			

			//Add the other character that is not a child of the symbol node, default is false
			if (AddToChannelInfo) // not part of the main stream
			{
				XmlAttribute channel = doc.CreateAttribute("AddToChannelInfo");
				channel.InnerText = "true";
				m_xmlNode.Attributes.Append(channel);
			}

			//Add the other character that is not a child of the symbol node, default is false
			if (SetDefault) // not part of the main stream
			{
				XmlAttribute Sdefault = doc.CreateAttribute("LDefault");
				Sdefault.InnerText = "true";
				m_xmlNode.Attributes.Append(Sdefault);
			}

			//Add the other character that is not a child of the symbol node, default is false
			if (GetDefault) // not part of the main stream
			{
				XmlAttribute Rdefault = doc.CreateAttribute("RDefault");
				Rdefault.InnerText = "true";
				m_xmlNode.Attributes.Append(Rdefault);
			}

			//Add the other character that is not a child of the symbol node, default is false
			if (StorePermanently) // not part of the main stream
			{
				XmlAttribute storeP = doc.CreateAttribute("StorePermanently");
				storeP.InnerText = "true";
				m_xmlNode.Attributes.Append(storeP);
			}

			// Returns the data type size the parent uses to lay out offsets.
			return m_type.DataTypeSize;	// to be submitted to parent properties, indiv props cannot be submitted
		}

		/// <summary>
		/// virtual function that is overwritten by each of the derived classes of type.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="parentNode"></param>
		internal override void SubmitSubtype(XmlDocument doc, XmlNode parentNode)
		{
			XmlAttribute sortAttribute = doc.CreateAttribute("Type");
			Type tmp = m_type as Type;

			// When the type is not a Type, neither the Type nor the Read-Only attribute is
			// written.
			if (tmp != null)
			{
				sortAttribute.InnerText = tmp.xmlTypeString; 
				m_xmlNode.Attributes.Append(sortAttribute);

				// A property with a set or preflight handler is always published as writeable,
				// whatever Writeable was set to.
				if (OnSetProperty != null || OnPreflightSetProperty != null)
					m_writeable = true;

				XmlAttribute readOnly = doc.CreateAttribute("Read-Only");
				readOnly.InnerText = (Writeable ? "false" : "true");
				m_xmlNode.Attributes.Append(readOnly);
			}
		}


		// called by ChromeDevice derived classes when calling script methods.
		internal void Set(IRunContext runContext, int? newVal, RetentionTime retentionTime)
		{
			// Without a handler the request is dropped silently.
			if (OnSetProperty != null)
			{
				SetIntPropertyEventArgs eventArgs = new SetIntPropertyEventArgs(this, newVal, runContext, retentionTime);
				try
				{
					OnSetProperty(eventArgs);
				}
				catch (Exception e)
				{
					// Handler exceptions are reported to the host instead of being passed on to
					// the caller.
					MyDDKImpl.ReportHandlerError(OnSetProperty.Method.ToString(), e);
				}
			}
		}

		internal void Set(IRunContext runContext, double? newVal, RetentionTime retentionTime)
		{
			if (OnSetProperty != null)
			{
				SetDoublePropertyEventArgs eventArgs = new SetDoublePropertyEventArgs(this, newVal, runContext, retentionTime);
				try
				{
					OnSetProperty(eventArgs);
				}
				catch (Exception e)
				{
					MyDDKImpl.ReportHandlerError(OnSetProperty.Method.ToString(), e);
				}
			}
		}

		internal void Set(IRunContext runContext, string newVal, RetentionTime retentionTime)
		{
			if (OnSetProperty != null)
			{
				SetStringPropertyEventArgs eventArgs = new SetStringPropertyEventArgs(this, newVal, runContext, retentionTime);
				try
				{
					OnSetProperty(eventArgs);
				}
				catch (Exception e)
				{
					MyDDKImpl.ReportHandlerError(OnSetProperty.Method.ToString(), e);
				}
			}
		}


		// called by ChromeDevice derived classes when calling script methods.
		internal void PfSet(int? newVal, IRunContext runContext, RetentionTime retentionTime)
		{
			if (OnPreflightSetProperty != null)
			{
				SetIntPropertyEventArgs eventArgs = new SetIntPropertyEventArgs(this, newVal, runContext, retentionTime);
				try
				{
					OnPreflightSetProperty(eventArgs);
				}
				catch (Exception e)
				{
					// Preflight failures go through the separate preflight report.
					MyDDKImpl.ReportPfHandlerError(OnPreflightSetProperty.Method.ToString(), e);
				}
			}
		}

		internal void PfSet(double? newVal, IRunContext runContext, RetentionTime retentionTime)
		{
			if (OnPreflightSetProperty != null)
			{
				SetDoublePropertyEventArgs eventArgs = new SetDoublePropertyEventArgs(this, newVal, runContext, retentionTime);
				try
				{
					OnPreflightSetProperty(eventArgs);
				}
				catch (Exception e)
				{
					MyDDKImpl.ReportPfHandlerError(OnPreflightSetProperty.Method.ToString(), e);
				}
			}
		}

		internal void PfSet(string newVal, IRunContext runContext, RetentionTime retentionTime)
		{
			if (OnPreflightSetProperty != null)
			{
				SetStringPropertyEventArgs eventArgs = new SetStringPropertyEventArgs(this, newVal, runContext, retentionTime);
				try
				{
					OnPreflightSetProperty(eventArgs);
				}
				catch (Exception e)
				{
					MyDDKImpl.ReportPfHandlerError(OnPreflightSetProperty.Method.ToString(), e);
				}
			}
		}

		internal bool MustUpdate
		{
			get { return m_mustUpdate; }
			set { m_mustUpdate = value; }
		}

		/// <summary>
		/// Overridden by each concrete property; it writes the current value to the reply queue.
		/// </summary>
		internal virtual void Update()
		{
			Trace.Fail("Abstract class called");
		}

		internal virtual IPropertyValue PropertyValue
		{
			get { Trace.Fail("Abstract class called"); return null; }
		}

		private SetPropertyEventHandler _OnUpdateProperty;
		/// <summary>
		/// Internal hook run before the field changes in Update(newValue), so it can reject a value
		/// by throwing.
		/// </summary>
		internal SetPropertyEventHandler OnUpdateProperty
		{
			get{ return _OnUpdateProperty;}
			set{_OnUpdateProperty = value;}
		}

		//This bool is set true so that the batch object can determine if there is a channel
		//   that it will query for moduleinfo based on the property name.
		//   i.e. PSDSerialNumber or CompressorSerialNumber 
		internal bool AddToChannelInfo
		{
			get { return m_addToChannelInfo; }
			set
			{
				m_addToChannelInfo = value;
			}
		}
		
		internal bool SetDefault
		{
			get { return m_setDefault; }
			set
			{
				m_setDefault = value;
			}

		}

		internal bool GetDefault
		{
			get { return m_getDefault; }
			set
			{
				m_getDefault = value;
			}

		}


		// called by ChromeDevice derived classes when calling script methods.
		internal void SetDoubleRamp(RunContextImpl runContext, RetentionTime retentionTime, RetentionTime duration, double startValue, double endValue)
		{
			// Ramps take plain doubles; there is no null form.
			if (OnSetRamp != null)
			{
				SetDoubleRampEventArgs eventArgs = new SetDoubleRampEventArgs(this, startValue, endValue, runContext, retentionTime, duration);
				try
				{
					OnSetRamp(eventArgs);
				}
				catch (Exception e)
				{
					MyDDKImpl.ReportHandlerError(OnSetRamp.Method.ToString(), e);
				}
			}
		}

		// called by ChromeDevice derived classes when calling script methods.
		internal void PfSetDoubleRamp(RunContextImpl runContext, RetentionTime retentionTime, RetentionTime duration, double startValue, double endValue)
		{
			if (OnPreflightSetRamp != null)
			{
				SetDoubleRampEventArgs eventArgs = new SetDoubleRampEventArgs(this, startValue, endValue, runContext, retentionTime, duration);
				try
				{
					OnPreflightSetRamp(eventArgs);
				}
				catch (Exception e)
				{
					MyDDKImpl.ReportPfHandlerError(OnPreflightSetRamp.Method.ToString(), e);
				}
			}
		}

	}
}
