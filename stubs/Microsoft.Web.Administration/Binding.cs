// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Net;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A binding of a site, whose information reads "address:port:host", "*" being all addresses.
	/// </summary>
	public class Binding : ConfigurationElement
	{
		// --------------------------------------------------------------------------

		internal Binding(XElement element)
			: base(element)
		{
		}

		/// <summary>
		/// The protocol, such as http.
		/// </summary>
		public string Protocol
		{
			get { return (string)this["protocol"]; }
		}

		/// <summary>
		/// The host name, empty for any.
		/// </summary>
		public string Host
		{
			get { return Information.Substring(Information.LastIndexOf(':') + 1); }
		}

		/// <summary>
		/// The address and port.
		/// </summary>
		public IPEndPoint EndPoint
		{
			get
			{
				var hostAt = Information.LastIndexOf(':');
				var portAt = Information.LastIndexOf(':', hostAt - 1);
				var address = Information.Substring(0, portAt);
				return new IPEndPoint(address == "*" ? IPAddress.Any : IPAddress.Parse(address),
					int.Parse(Information.Substring(portAt + 1, hostAt - portAt - 1)));
			}
		}

		private string Information
		{
			get { return (string)this["bindingInformation"]; }
		}
	}
}
