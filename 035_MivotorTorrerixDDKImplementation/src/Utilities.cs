using System.IO;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// The file helpers on the real file system (SaveTuneReport writes the report to a temp file with them).
	/// </summary>
	internal class Utilities : IUtilities
	{
		public string GetTempFileName()
		{
			return Path.GetTempFileName();
		}

		public void FileDelete(string path)
		{
			File.Delete(path);
		}

		public Stream GetFileStreamWriter(string path)
		{
			return new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
		}
	}
}
