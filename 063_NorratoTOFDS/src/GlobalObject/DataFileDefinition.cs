using System;
using System.IO;
using System.Reflection;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Contains information about datafiles being managed by the global object instance.
    /// </summary>
	public class DataFileDefinition
	{
		/// <summary>
		/// Describes the datafile implementation; its static members are looked up by name through
		/// reflection, so renaming them in an implementing type silently disables them here.
		/// </summary>
		private Type m_idfdType;

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="idfdType">A System.Type instance describing the type that is implementing the datafile.</param>
        public DataFileDefinition(Type idfdType)
		{
			m_idfdType = idfdType;
			// Static members are fetched once here; a missing member leaves its field null and the
			// matching accessor falls back to a default.
			miDefaultMethods = idfdType.GetMethod("DefaultMethods", BindingFlags.Public
				| BindingFlags.Static);
			fiDescription = m_idfdType.GetField("fileDescription", BindingFlags.Public
				| BindingFlags.Static);
			// Only the immediate base type is searched for the field; a field declared two or more
			// levels up is not found.
			if(fiDescription == null)
				fiDescription = m_idfdType.BaseType.GetField("fileDescription", BindingFlags.Public
					| BindingFlags.Static);
			fiExtension = m_idfdType.GetField("fileExtension", BindingFlags.Public
				| BindingFlags.Static);
			if(fiExtension == null)
				fiExtension = m_idfdType.BaseType.GetField("fileExtension", BindingFlags.Public
					| BindingFlags.Static);
			miCanOpenFile = m_idfdType.GetMethod("CanOpenFile", BindingFlags.Public
				| BindingFlags.Static);
		}
        
        /// <summary>
        /// Get the System.Type instance describing the type that implements the datafile.
        /// </summary>
        /// <returns>Type instance describing the type that implements the datafile.</returns>
		public virtual Type GetType()
		{
			return m_idfdType;
		}

		private MethodInfo miDefaultMethods;

        /// <summary>
        /// Retrieve the set of default methods for an analysis on a datafile.
        /// </summary>
        /// <param name="_file">File path for the datafile.</param>
        /// <returns>Array of MethodDefinition instances, describing the default methods for the given datafile.</returns>
		public MethodDefinition[] DefaultMethods(string _file)
		{
			// Null when the implementing type has no public static DefaultMethods taking the file
			// path.
			MethodDefinition[] mdefRes = null;
			if(miDefaultMethods != null)
				mdefRes = (MethodDefinition[]) miDefaultMethods.Invoke(null, 
					new object[] {_file});
			return mdefRes;
		}
		
		private FieldInfo fiDescription;

        /// <summary>
        /// Retrieve the file description for the datafile type.
        /// </summary>
		public string FileDescription
		{
			get
			{
				string sRes = string.Empty;
				if(fiDescription != null)
					sRes = Convert.ToString(fiDescription.GetValue(null));
				return sRes;
			}
		}
		
		private FieldInfo fiExtension;

        /// <summary>
        /// Retrieve the file extension for the datafile type.
        /// </summary>
		public string FileExtension
		{
			get
			{
				string sRes = string.Empty;
				if(fiExtension != null)
					sRes = Convert.ToString(fiExtension.GetValue(null));
				return sRes;
			}
		}
		
		private MethodInfo miCanOpenFile;
        /// <summary>
        /// Checks whether the datafile can be opened by a datafile of this type.
        /// </summary>
        /// <param name="_file">File path for the datafile.</param>
        /// <returns>Whether the datafile can be opened or not.</returns>
		public bool CanOpenFile(string _file)
		{
			// Without a CanOpenFile method, the file is matched by extension only, compared
			// case-insensitively.
			bool bRes = false;
			if(miCanOpenFile != null)
				bRes = (bool) miCanOpenFile.Invoke(null, new object[]{_file});
			else
				if(_file.LastIndexOf('.') > _file.LastIndexOf('\\'))
                    bRes = (0 == string.Compare(string.Format(".{0}", this.FileExtension),
						Path.GetExtension(_file),
						true));
			return bRes;
		}
	}
}
