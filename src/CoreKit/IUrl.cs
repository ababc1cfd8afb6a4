namespace TELTATRO.CoreKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A location of a directory.
	/// </summary>
	public interface IUrl
	{
		// --------------------------------------------------------------------------

		/// <summary>
		/// Does the directory exist
		/// </summary>
		bool DoesDirectoryExist();

		/// <summary>
		/// The location as a file-system path.
		/// </summary>
		string ToFileSystemPath();
	}
}
