// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The pipeline mode of an application pool.
	/// </summary>
	public enum ManagedPipelineMode
	{
		Integrated
	}
}
