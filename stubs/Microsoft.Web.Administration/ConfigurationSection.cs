// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A section of the configuration, such as an authentication's.
	/// </summary>
	public class ConfigurationSection : ConfigurationElement
	{
		internal ConfigurationSection(XElement element)
			: base(element)
		{
		}
	}
}
