// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A virtual directory of an application.
	/// </summary>
	public class VirtualDirectory : ConfigurationElement
	{
		internal VirtualDirectory(XElement element)
			: base(element)
		{
		}
	}
}
