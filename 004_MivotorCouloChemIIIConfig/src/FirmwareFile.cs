using System;

namespace Mivotor.CouloChemIII.Config
{
	/// <summary>
	/// Firmware file node class.
	/// </summary>
	public class FirmwareFile
	{
		#region MemberVariables

		// member variables
		private readonly string m_Name;
		/// <summary>
		/// Both values are set only in the constructor and never change afterwards.
		/// </summary>
		private readonly string m_Version;

		#endregion

		#region Construction

		/// <summary>
		/// Construction for firmware file node class.
		/// </summary>
		public FirmwareFile(string name, string version)
		{
            m_Name = name;
			m_Version = version;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Return name.
		/// </summary>
		public string Name
		{
			get {return m_Name;}
		}

		/// <summary>
		/// Return version.
		/// </summary>
		public string Version
		{
			get {return m_Version;}
		}

		/// <summary>
		/// Returns name concatenated with version.
		/// </summary>
		public string DisplayName
		{
			// For name "fw" and version "1.2" this gives "fw, Version: 1.2", and a null part shows
			// as empty.
			get {return m_Name + ", Version: " + m_Version;}
		}
		#endregion 
	}
}
