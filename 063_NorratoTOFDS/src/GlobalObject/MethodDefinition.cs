/*
 * Describes a method as a tree of MethodElement nodes rooted at m_root, together with a
 * description, exclusive flag, sample count, index and author details. Copy on each class builds
 * an independent structure: byte and string arrays are reallocated and child nodes are copied
 * recursively.
 */
namespace Norrato.TOFDS.GlobalObject
{
	public class MethodDefinition
	{
		private int m_multisample;
		private int m_MethodIndex;

		public string m_desc;
		public MethodElement m_root;
		public bool m_bExclusive;

		public string Author;
		public string Company;
		public string Comment;

		public int MethodIndex
		{
			get { return m_MethodIndex; }
			set { m_MethodIndex = value; }
		}

		public int MultiSample
		{
			get { return m_multisample; }
			set { m_multisample = value; }
		}

		public class MethodElement
		{
			public string spectralDataType;
			public byte[] archiveParameters;
			public string description;
			public int iDDId;
			public MethodElement[] children;
			public string[] crossLinks;
			public object Tag;
			public bool ignore;


			/// <summary>
			/// New elements start with iDDId -1, no children, parameters or cross links, a null
			/// description and ignore false.
			/// </summary>
			public MethodElement(string sType)
			{
				spectralDataType = sType;
				children = null;
				archiveParameters = null;
				crossLinks = null;
				iDDId = -1;
			}


			//deep copy - doesnt copy tag
			public MethodElement Copy()
			{
				MethodElement m = new MethodElement(spectralDataType);
				if (archiveParameters != null)
				{
					m.archiveParameters = new byte[archiveParameters.Length];
					System.Array.Copy(archiveParameters, 0, m.archiveParameters, 0, archiveParameters.Length);
				}
				m.description = description;
				m.iDDId = iDDId;
				m.ignore = ignore;
				// Recursion walks the whole subtree, so a null entry in children throws
				// NullReferenceException. The crossLinks strings are shared, but strings are
				// immutable.
				if (children != null)
				{
					m.children = new MethodElement[children.Length];
					for (int i = 0; i < children.Length; i++)
					{
						m.children[i] = children[i].Copy();
					}
				}
				if (crossLinks != null)
				{
					m.crossLinks = new string[crossLinks.Length];
					System.Array.Copy(crossLinks, 0, m.crossLinks, 0, crossLinks.Length);
				}
				return m;
			}
		}

		public MethodDefinition()
		{
			m_bExclusive = false;
			// A new definition counts as one sample with index 0 until the caller changes them.
			m_multisample = 1;
			m_MethodIndex = 0;
		}

		public MethodDefinition Copy()
		{
			MethodDefinition md = new MethodDefinition();
			md.m_desc = this.m_desc;
			// Needs a non-null m_root; a definition with no root throws NullReferenceException
			// here.
			md.m_root = m_root.Copy();
			md.m_bExclusive = m_bExclusive;
			md.m_multisample = m_multisample;
			md.m_MethodIndex = m_MethodIndex;
			md.Author = this.Author;
			md.Company = this.Company;
			md.Comment = this.Comment;
			return md;
		}
	}
}
