// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System;
using System.IO;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Reads the configuration file named by APPLICATIONHOST_CONFIG, else applicationHost.config in
	/// the temp folder, and holds changes to it until they are committed.
	/// </summary>
	public class ServerManager : IDisposable
	{
		private readonly string path;
		private readonly XDocument document;

		// --------------------------------------------------------------------------

		/// <summary>
		/// Reads the configuration; a missing file is an empty one.
		/// </summary>
		public ServerManager()
		{
			path = Environment.GetEnvironmentVariable("APPLICATIONHOST_CONFIG") ??
				Path.Combine(Path.GetTempPath(), "applicationHost.config");
			document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("configuration"));
		}

		/// <summary>
		/// The sites.
		/// </summary>
		public SiteCollection Sites
		{
			get { return new SiteCollection(HostSection("sites")); }
		}

		/// <summary>
		/// The application pools.
		/// </summary>
		public ApplicationPoolCollection ApplicationPools
		{
			get { return new ApplicationPoolCollection(HostSection("applicationPools")); }
		}

		/// <summary>
		/// The whole host configuration, for its sections.
		/// </summary>
		public Configuration GetApplicationHostConfiguration()
		{
			return new Configuration(document.Root);
		}

		/// <summary>
		/// Writes the changes to the configuration file.
		/// </summary>
		public void CommitChanges()
		{
			document.Save(path);
		}

		/// <summary>
		/// Drops the changes that are not committed; they live only in this manager.
		/// </summary>
		public void Dispose()
		{
		}

		private XElement HostSection(string name)
		{
			return ConfigurationElement.GetOrAddChild(
				ConfigurationElement.GetOrAddChild(document.Root, "system.applicationHost"), name);
		}
	}
}
