using System;
using D = Mivotor.Torrerix.Symbols;
using View = Mivotor.Torrerix.Symbols.Views;
using System.Xml;
using System.Globalization;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Utility class for supporting DDK autosampler/device injection
	/// </summary>
	public class InjectHandler : D.IInjectHandler
	{
		#region member variables
        private readonly D.ICommand m_InjectCommand;
        private readonly D.IIntProperty m_PositionProperty;
        private readonly D.IDoubleProperty m_VolumeProperty;
        private readonly Device m_Device;
        private readonly DDK m_DDK;
		private IntPtr m_NotifyInjectResponseEvent;
		private string m_InjectResponseName;
        private bool m_InjectSeparateParameterPosts;
	    #endregion

		#region Constructor
		public InjectHandler(D.ICommand injectCommand, D.IIntProperty positionProperty, D.IDoubleProperty volumeProperty, Device device, DDK ddk)
		{
			m_InjectCommand = injectCommand;
			m_PositionProperty = positionProperty;
			m_VolumeProperty = volumeProperty;
			m_Device = device;
			m_DDK = ddk;
			// Separate parameter posts are on by default and can only be switched off before
			// submit.
			m_InjectSeparateParameterPosts = true;
			// initialize the singleton RackLayoutDescriptionBuilderSelfTest class
			// including its event hooks
			RackLayoutDescriptionBuilderSelfTest.SelfTest();
	    }
		#endregion

		#region IInjectHandler members
		public void NotifyMissingVial(string errorMessage)
		{
			m_Device.AbortSample(errorMessage);
	    }

		public void NotifyInjectResponse()
		{
			// This signals the named auto-reset event. It must not be called before Submit has
			// created the handle.
			Win32API.Win32.SetEvent(m_NotifyInjectResponseEvent);
		}

		public D.IIntProperty PositionProperty { get { return m_PositionProperty; } }
		public D.IDoubleProperty VolumeProperty { get { return m_VolumeProperty; } }
	    public D.ICommand InjectCommand {get { return m_InjectCommand; }}

        /// <summary>
		/// There are two different ways to communicate injection parameter information to the running client application.
		/// (The client application is the application which has started injection, i.e. in most cases it is
		/// Chromeleon's scheduler/audit trail.)
		/// You can either add the relevant parameters (position, volume - maybe other user specified ones as well)
		/// to the position/volume properties of the symbols IInjectHandler.PositionProperty/VolumeProperty or
		/// (recommended) you can use the automatically generated 
		/// IProperty (of type 'IInjectHandler.Injectcommand.Parameters') to publish these parameter values if
		/// a injection command is going to be executed.
		/// Applications which are not aware of the additional settings within the KEY-value strings will behave slightly different:
		/// instead of printing the injection parameter values of the specific InjectCommand, the injection video property PIC code
		/// will be printed (if position and volume are chosen - like in the scherduler).
		/// Calling this function will deactivate the publication of the parameters using the command property.
		/// </summary>
		public void DeactivateSeparateInjectParameterInformationPosts()
		{
			// This flag is written into the submitted XML, so it cannot change once submit has
			// started.
			if (m_DDK.SubmitStarted)
				throw new AccessViolationException(Properties.Resources.Submitted_Symbol_Change_Error);
			m_InjectSeparateParameterPosts = false;
		}

		public D.IRackLayoutDescriptionBuilder CreateRackLayoutDescriptionBuilder()
		{
			return new RackLayoutDescriptionBuilder();
		}

		public D.IRackLayoutDescriptionProperty CreateRackLayoutDescriptionProperty(int size)
		{
			return new RackLayoutDescriptionProperty(this.m_DDK, this.m_Device, size);
		}

	    public void UpdateDataTypes(D.ITypeDouble tInjectionVolume, D.ITypeInt tInjectionPosition)
	    {
            PositionProperty.DataType = tInjectionPosition;
	        VolumeProperty.DataType = tInjectionVolume;
            // This assumes the inject command declares parameters named exactly "Position" and
            // "Volume". If either is missing, FindParameter returns null and this throws.
            InjectCommand.FindParameter("Position").ValueType = tInjectionPosition;
	        InjectCommand.FindParameter("Volume").ValueType = tInjectionVolume;
        }
	    #endregion

		#region internal member functions
		internal void Submit(XmlDocument doc, XmlNode parentNode)
		{
			// The event name joins the server major version, DDK, device and instrument map with
			// invariant culture so other processes can build the same name and open the same
			// event.
			m_InjectResponseName = "CM" + m_DDK.ServerVersion.ProductMajorPart.ToString()
				+ "InjectResponse_" + m_DDK.Name + m_Device.Name + m_Device.InstrumentMap.ToString(CultureInfo.InvariantCulture);

			// This creates an unnamed-security, auto-reset event that starts unsignaled, so each
			// SetEvent releases one waiter. A failure surfaces as OutOfMemoryException.
			m_NotifyInjectResponseEvent = Win32API.Win32.CreateEvent(Win32API.Win32.Null, false, false, m_InjectResponseName);
			if (Win32API.Win32.Null == m_NotifyInjectResponseEvent)
            {
				throw new OutOfMemoryException(Mivotor.Torrerix.DDK.Implementation.Properties.Resources.InjectResponseEventCreationFailed);
            }

            XmlAttribute responseName = doc.CreateAttribute("NotifyInjectResponse");
			responseName.InnerText = m_InjectResponseName;
			parentNode.Attributes.Append(responseName);

            // The flag is written as "True" or "False" so readers can parse the text directly.
            XmlAttribute addielistInjectcommand = doc.CreateAttribute("InjectCommandSeparateParamPosts");
            addielistInjectcommand.InnerText = m_InjectSeparateParameterPosts ? "True" : "False";
            parentNode.Attributes.Append(addielistInjectcommand);
        }
		#endregion
	}
}
