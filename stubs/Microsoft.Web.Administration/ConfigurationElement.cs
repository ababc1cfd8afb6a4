// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// An element of the configuration file.
	/// </summary>
	public class ConfigurationElement
	{
		// --------------------------------------------------------------------------

		internal ConfigurationElement(XElement element)
		{
			Element = element;
		}

		internal XElement Element { get; }

		/// <summary>
		/// The value of an attribute, null where it is not set.
		/// </summary>
		public object this[string attributeName]
		{
			get { return (string)Element.Attribute(attributeName); }
			set { Element.SetAttributeValue(attributeName, value); }
		}

		internal static XElement GetOrAddChild(XElement parent, string name)
		{
			var child = parent.Element(name);
			if ( child == null )
				parent.Add(child = new XElement(name));
			return child;
		}
	}
}
