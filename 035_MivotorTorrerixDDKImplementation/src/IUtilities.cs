using System.IO;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// File helper functions.
	/// </summary>
	internal interface IUtilities
	{
		string GetTempFileName();

		void FileDelete( string path );

		/// <summary>
		/// The returned Stream is writable, and the caller must dispose it.
		/// </summary>
		Stream GetFileStreamWriter( string path );
	}
}
