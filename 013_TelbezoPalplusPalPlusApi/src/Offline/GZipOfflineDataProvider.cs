using System;
using System.IO;
using System.IO.Compression;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
	/// <summary>
	/// Provides data from a gzipped stream.
	/// </summary>
	public class GZipOfflineDataProvider : IPalPlusDataProvider
	{
		#region Fields

		/// <summary>
		/// The inner stream.
		/// </summary>
		private readonly Stream inner;

		/// <summary>
		/// The inner zip stream.
		/// </summary>
		private GZipStream innerZipWrite;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Constructor of GZipOfflineDataProvider class.
		/// </summary>
		/// <param name="inner">Stream</param>
		public GZipOfflineDataProvider(Stream inner)
		{
			if (inner == null)
			{
				throw new ArgumentNullException("inner");
			}
			this.inner = inner;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			// Disposing the pending compressor first writes the gzip footer into the inner stream,
			// so the inner stream has to stay open until that has happened.
			Flush();
			inner.Close();
		}

		/// <summary>
		/// Gets the stream for reading.
		/// </summary>
		/// <returns>The stream for reading</returns>
		public Stream GetStreamForReading()
		{
			// Each call wraps the shared inner stream again, so reading starts from its current
			// position, not from the start.
			return new GZipStream(inner, CompressionMode.Decompress);
		}

		/// <summary>
		/// Gets the stream for writing.
		/// </summary>
		/// <returns>Stream</returns>
		public Stream GetStreamForWriting()
		{
			// Only the last writer is kept, so Flush finalizes only the most recently returned
			// compressor.
			innerZipWrite = new GZipStream(inner, CompressionMode.Compress, true);
			return innerZipWrite;
		}

		/// <summary>
		/// Disposing the compressor is what completes the gzip output; the inner stream stays open.
		/// Calling this twice is harmless because the field is cleared.
		/// </summary>
		public void Flush()
		{
			// Flush gzipped stream.
			// Otherwise sometimes gzipped file is corrupted.
			// This is a known bug: https://connect.microsoft.com/VisualStudio/feedback/details/832750/c-gzipstream-sometimes-produces-corrupt-output
			if (innerZipWrite != null)
			{
				innerZipWrite.Dispose();
				innerZipWrite = null;
			}
		}

		#endregion Methods
	}
}
