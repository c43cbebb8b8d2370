using Microsoft.Win32;

namespace Norrato.TOFDS
{
	/// <summary>
	/// An item of a most recently used list: a name and a path.
	/// </summary>
	public class MRUListItem
	{
		public MRUListItem()
		{ }
		/// <summary>
		/// Public fields so callers set them directly; neither is initialised.
		/// </summary>
		public string sName;
		public string sPath;

	}
}
