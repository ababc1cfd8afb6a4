// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The host configuration, whose sections are set per location.
	/// </summary>
	public class Configuration
	{
		private readonly XElement root;

		// --------------------------------------------------------------------------

		internal Configuration(XElement root)
		{
			this.root = root;
		}

		/// <summary>
		/// The section at the path, such as system.webServer/security, under the location's
		/// &lt;location path&gt; element; both are made where they are missing.
		/// </summary>
		public ConfigurationSection GetSection(string sectionPath, string locationPath)
		{
			var element = root.Elements("location").FirstOrDefault(location => (string)location.Attribute("path") == locationPath);
			if ( element == null )
				root.Add(element = new XElement("location", new XAttribute("path", locationPath)));

			foreach ( var name in sectionPath.Split('/') )
				element = ConfigurationElement.GetOrAddChild(element, name);
			return new ConfigurationSection(element);
		}
	}
}
