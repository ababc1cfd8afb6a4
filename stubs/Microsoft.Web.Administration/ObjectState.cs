// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The state of an application pool.
	/// </summary>
	public enum ObjectState
	{
		Starting,
		Started,
		Stopped
	}
}
