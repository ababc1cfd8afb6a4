// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The virtual directories of an application, by path.
	/// </summary>
	public class VirtualDirectoryCollection : ConfigurationElementCollectionBase<VirtualDirectory>
	{
		// --------------------------------------------------------------------------

		internal VirtualDirectoryCollection(XElement application)
			: base(application, "virtualDirectory", "path", element => new VirtualDirectory(element))
		{
		}

		/// <summary>
		/// Adds a virtual directory at the physical path; throws when the path is there already.
		/// </summary>
		public VirtualDirectory Add(string path, string physicalPath)
		{
			var directory = AddElement(path);
			directory["physicalPath"] = physicalPath;
			return directory;
		}
	}
}
