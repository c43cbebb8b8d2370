using System;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
	/// <summary>
	/// Reads from and writes to a single file path; it holds no open handles between calls.
	/// </summary>
	public class FilePalPlusDataProvider : IPalPlusDataProvider
	{
		#region Fields

		private readonly String filePath;

		#endregion Fields

		#region Constructors

		public FilePalPlusDataProvider(String filePath)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentNullException("filePath");
			}

			this.filePath = filePath;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Gets the stream for reading.
		/// </summary>
		/// <returns>The stream for reading</returns>
		public Stream GetStreamForReading()
		{
			// A missing file gives null instead of an exception, so callers must treat null as no
			// saved data.
			return File.Exists(this.filePath) ? new FileStream(filePath, FileMode.Open, FileAccess.Read) : null;
		}

		/// <summary>
		/// Gets the stream for writing.
		/// </summary>
		/// <returns>Stream</returns>
		public Stream GetStreamForWriting()
		{
			// FileMode.Create truncates any existing file, so every write replaces the earlier
			// contents completely.
			return new FileStream(filePath, FileMode.Create, FileAccess.Write);
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion Methods
	}
}
