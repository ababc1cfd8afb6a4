// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The application pools, by name.
	/// </summary>
	public class ApplicationPoolCollection : ConfigurationElementCollectionBase<ApplicationPool>
	{
		// --------------------------------------------------------------------------

		internal ApplicationPoolCollection(XElement applicationPools)
			: base(applicationPools, "add", "name", element => new ApplicationPool(element))
		{
		}

		/// <summary>
		/// Adds an application pool.
		/// </summary>
		public ApplicationPool Add(string name)
		{
			return AddElement(name);
		}
	}
}
