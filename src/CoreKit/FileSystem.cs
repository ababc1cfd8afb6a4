using System.IO;

namespace TELTATRO.CoreKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Works on the local file system.
	/// </summary>
	public class FileSystem
	{
		// --------------------------------------------------------------------------

		/// <summary>
		/// The shared instance.
		/// </summary>
		public static FileSystem Shared { get; } = new FileSystem();

		/// <summary>
		/// Creates the directory, its parents included.
		/// </summary>
		public void CreateDirectory(IUrl url)
		{
			Directory.CreateDirectory(url.ToFileSystemPath());
		}
	}
}
