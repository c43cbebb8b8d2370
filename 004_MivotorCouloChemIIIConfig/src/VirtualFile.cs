namespace Mivotor.CouloChemIII.Config
{
	/// <summary>
	/// Virtual file node class.
	/// </summary>
	public class VirtualFile
	{
		#region MemberVariables

		// member variables
		private string m_Name;

		#endregion

		#region Construction

		/// <summary>
		/// Construction for virtual file node class.
		/// </summary>
		public VirtualFile(string name)
		{
            m_Name = name;
		}
        
		#endregion

		#region Properties

		/// <summary>
		/// Return name.
		/// </summary>
		public string Name
		{
			get { return m_Name;}
			set { m_Name = value;}
		}

		#endregion 

		#region Miscellaneous Functions

		// override base class function for comparing two file objects
		public override bool Equals(object obj)
		{
			// Null and objects of any other type never equal a virtual file.
			VirtualFile file = obj as VirtualFile;
			if (file == null)
			{
				return false;
			}
			else if (string.Compare(file.Name, Name, true) == 0)
			{
				// Names that are equal apart from case, under the current culture, count as the
				// same file, and two null names also match.
				return true;
			}
			return false;
		}

		// override base class function for the hash code
		public override int GetHashCode()
		{
			return Name == null ? 0 : System.StringComparer.CurrentCultureIgnoreCase.GetHashCode(Name);
		}
		#endregion
	}
}
