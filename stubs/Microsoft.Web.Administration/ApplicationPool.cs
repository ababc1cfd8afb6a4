// Stand-in for IIS's configuration API, Microsoft.Web.Administration: works on an applicationHost.config file.
using System;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// An application pool. No worker process runs here, so its state is kept with it in the
	/// file: Started until it is stopped.
	/// </summary>
	public class ApplicationPool : ConfigurationElement
	{
		// --------------------------------------------------------------------------

		internal ApplicationPool(XElement element)
			: base(element)
		{
		}

		/// <summary>
		/// The managed pipeline mode.
		/// </summary>
		public ManagedPipelineMode ManagedPipelineMode
		{
			set { this["managedPipelineMode"] = value; }
		}

		/// <summary>
		/// The managed runtime version, such as v4.0.
		/// </summary>
		public string ManagedRuntimeVersion
		{
			set { this["managedRuntimeVersion"] = value; }
		}

		/// <summary>
		/// Whether 32-bit code runs on 64-bit Windows.
		/// </summary>
		public bool Enable32BitAppOnWin64
		{
			set { this["enable32BitAppOnWin64"] = value; }
		}

		/// <summary>
		/// The settings of the pool's worker processes.
		/// </summary>
		public ApplicationPoolProcessModel ProcessModel
		{
			get { return new ApplicationPoolProcessModel(GetOrAddChild(Element, "processModel")); }
		}

		/// <summary>
		/// Whether the pool is started or stopped.
		/// </summary>
		public ObjectState State
		{
			get { return Enum.Parse<ObjectState>((string)this["state"] ?? "Started"); }
		}

		/// <summary>
		/// The pool's running worker processes: none here.
		/// </summary>
		public ConfigurationElementCollectionBase<WorkerProcess> WorkerProcesses
		{
			get { return new ConfigurationElementCollectionBase<WorkerProcess>(new XElement("workerProcesses"), "workerProcess", "processId", element => new WorkerProcess(element)); }
		}

		/// <summary>
		/// Starts the pool.
		/// </summary>
		public void Start()
		{
			this["state"] = ObjectState.Started;
		}

		/// <summary>
		/// Stops the pool.
		/// </summary>
		public void Stop()
		{
			this["state"] = ObjectState.Stopped;
		}
	}
}
