// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A worker process of an application pool.
	/// </summary>
	public class WorkerProcess : ConfigurationElement
	{
		internal WorkerProcess(XElement element)
			: base(element)
		{
		}

		/// <summary>
		/// The process's id.
		/// </summary>
		public int ProcessId
		{
			get { return int.Parse((string)this["processId"]); }
		}
	}
}
