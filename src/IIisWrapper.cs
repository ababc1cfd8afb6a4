using TELTATRO.CoreKit;

namespace TELTATRO.IisKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Creates IIS sites and applications that don't already exist.
	/// </summary>
	public interface IIisWrapper
	{
		// --------------------------------------------------------------------------

		/// <summary>
		/// Creates the site if it doesn't already exist.
		/// </summary>
		void AcquireSite(string name, IUrl physicalPath, int port);

		/// <summary>
		/// Creates the application if it doesn't already exist.
		/// </summary>
		void AcquireApplication(string siteName, string applicationName, IUrl physicalPath);
	}
}
