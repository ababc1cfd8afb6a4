using System.IO;

namespace TELTATRO.CoreKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A location made from a file-system path.
	/// </summary>
	public class Url : IUrl
	{
		private readonly string path;

		// --------------------------------------------------------------------------

		/// <summary>
		/// Constructs the location of the given file-system path.
		/// </summary>
		public Url(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Does the directory exist
		/// </summary>
		public bool DoesDirectoryExist()
		{
			return Directory.Exists(path);
		}

		/// <summary>
		/// The location as a file-system path.
		/// </summary>
		public string ToFileSystemPath()
		{
			return path;
		}
	}
}
