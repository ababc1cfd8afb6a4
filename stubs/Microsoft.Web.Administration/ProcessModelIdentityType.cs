// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The identity that an application pool runs as.
	/// </summary>
	public enum ProcessModelIdentityType
	{
		NetworkService
	}
}
