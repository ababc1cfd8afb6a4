// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The sites, by name.
	/// </summary>
	public class SiteCollection : ConfigurationElementCollectionBase<Site>
	{
		// --------------------------------------------------------------------------

		internal SiteCollection(XElement sites)
			: base(sites, "site", "name", element => new Site(element))
		{
		}

		/// <summary>
		/// Adds a site whose root application is at the physical path, with an http binding on
		/// all addresses at the port.
		/// </summary>
		public Site Add(string name, string physicalPath, int port)
		{
			var site = AddElement(name);
			site.Applications.Add("/", physicalPath);
			site.Element.Add(new XElement("bindings", new XElement("binding",
				new XAttribute("protocol", "http"), new XAttribute("bindingInformation", "*:" + port + ":"))));
			return site;
		}
	}
}
