// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// The settings of an application pool's worker processes.
	/// </summary>
	public class ApplicationPoolProcessModel : ConfigurationElement
	{
		// --------------------------------------------------------------------------

		internal ApplicationPoolProcessModel(XElement element)
			: base(element)
		{
		}

		/// <summary>
		/// The identity that the worker processes run as.
		/// </summary>
		public ProcessModelIdentityType IdentityType
		{
			set { this["identityType"] = value; }
		}

		/// <summary>
		/// Whether the identity's user profile is loaded.
		/// </summary>
		public bool LoadUserProfile
		{
			set { this["loadUserProfile"] = value; }
		}
	}
}
