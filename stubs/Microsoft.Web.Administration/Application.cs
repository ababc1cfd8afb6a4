// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// An application of a site.
	/// </summary>
	public class Application : ConfigurationElement
	{
		// --------------------------------------------------------------------------

		internal Application(XElement element)
			: base(element)
		{
		}

		/// <summary>
		/// The name of the application pool that runs the application.
		/// </summary>
		public string ApplicationPoolName
		{
			get { return (string)this["applicationPool"]; }
			set { this["applicationPool"] = value; }
		}

		/// <summary>
		/// The application's virtual directories, by path.
		/// </summary>
		public VirtualDirectoryCollection VirtualDirectories
		{
			get { return new VirtualDirectoryCollection(Element); }
		}

		/// <summary>
		/// Metadata belongs to the running server, not to the configuration file, so nothing is
		/// kept here.
		/// </summary>
		public void SetMetadata(string metadataType, object value)
		{
		}
	}
}
