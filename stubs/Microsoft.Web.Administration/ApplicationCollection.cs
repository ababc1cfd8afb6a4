// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The applications of a site, by path.
	/// </summary>
	public class ApplicationCollection : ConfigurationElementCollectionBase<Application>
	{
		// --------------------------------------------------------------------------

		internal ApplicationCollection(XElement site)
			: base(site, "application", "path", element => new Application(element))
		{
		}

		/// <summary>
		/// Adds an application whose root virtual directory is at the physical path; throws when
		/// the path is there already.
		/// </summary>
		public Application Add(string path, string physicalPath)
		{
			var application = AddElement(path);
			application.VirtualDirectories.Add("/", physicalPath);
			return application;
		}
	}
}
