// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A site, its applications and bindings.
	/// </summary>
	public class Site : ConfigurationElement
	{
		// --------------------------------------------------------------------------

		internal Site(XElement element)
			: base(element)
		{
		}

		/// <summary>
		/// The site's name.
		/// </summary>
		public string Name
		{
			get { return (string)this["name"]; }
		}

		/// <summary>
		/// The site's applications, by path.
		/// </summary>
		public ApplicationCollection Applications
		{
			get { return new ApplicationCollection(Element); }
		}

		/// <summary>
		/// The site's bindings.
		/// </summary>
		public ConfigurationElementCollectionBase<Binding> Bindings
		{
			get { return new ConfigurationElementCollectionBase<Binding>(GetOrAddChild(Element, "bindings"), "binding", "bindingInformation", element => new Binding(element)); }
		}
	}
}
