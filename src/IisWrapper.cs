/*
 * Manages IIS configuration through Microsoft.Web.Administration's ServerManager: sites,
 * application pools, applications and virtual directories, a site's authentication settings, and
 * the URLs a site answers on. Each public operation opens its own ServerManager in a using block,
 * changes its configuration objects and calls CommitChanges to save them; the overloads taking a
 * ServerManager let a caller reuse one that is already open. Most create and delete methods return
 * quietly when the site, application or pool they need is missing. The Try variants wrap the plain
 * methods and turn any exception into false, and two of them log through an ExecContext.
 * Applications need their site to exist first, and virtual directories need both site and
 * application.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELTATRO.CoreKit;
using Microsoft.Web.Administration;

namespace TELTATRO.IisKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Provides a C# API with which to configure IIS 7.5.
	/// </summary>
	public class IisWrapper : IIisWrapper
	{

		// --------------------------------------------------------------------------

		/// <summary>
		/// Ctor
		/// </summary>
		public IisWrapper()
		{
		}

		// --------------------------------------------------------------------------

		/// <summary>
		/// Creates the site if it doesn't already exist.
		/// </summary>
		public void AcquireSite(
			string name,
			IUrl physicalPath,
			int port)
		{
			using (var serverManager = new ServerManager())
			{
				// An existing site with this name is left as it is, even if its path or port
				// differ from the arguments, so repeated calls change nothing.
				if ( serverManager.Sites[name] == null )
				{
					// The folder is created before the site is added, so the site's root points at
					// a directory that exists.
					if ( physicalPath.DoesDirectoryExist() == false )
						FileSystem.Shared.CreateDirectory(physicalPath);

					serverManager.Sites.Add(name, physicalPath.ToFileSystemPath(), port);
					// Without CommitChanges the Add only changes the in-memory configuration and
					// nothing is saved.
					serverManager.CommitChanges();
				}
			}
		}

		/// <summary>
		/// Creates the application if it doesn't already exist.
		/// </summary>
		public void AcquireApplication(
			string siteName,
			string applicationName,
			IUrl physicalPath)
		{
			using (var serverManager = new ServerManager())
			{
				// Unlike the static helpers, which return quietly on a missing site, this throws
				// an IisKitException with a localized message.
				if ( serverManager.Sites[siteName] == null )
					throw new IisKitException(string.Format(LocalStrings.Get(1, "IisKit: Site does not exist: {0}"),
						siteName));

				// The directory is created even when the application already exists, so a deleted
				// folder is recreated on a repeat call.
				if ( physicalPath.DoesDirectoryExist() == false )
					FileSystem.Shared.CreateDirectory(physicalPath);

				if ( serverManager.Sites[siteName].Applications[applicationName] == null )
				{
					serverManager.Sites[siteName].Applications.Add(applicationName,
						physicalPath.ToFileSystemPath());
					serverManager.CommitChanges();
				}
			}
		}

		/// <summary>
		/// Does the Iis site exist
		/// </summary>
		public static bool DoesWebSiteExist(string webSite)
		{
			using ( var serverManager = new ServerManager() )
			{
				return DoesWebSiteExist(serverManager, webSite);
			}
		}

		/// <summary>
		/// Does the Iis site exist
		/// </summary>
		public static bool DoesWebSiteExist(ServerManager serverManager, string webSite)
		{
			// A null from the Sites indexer means there is no site by that name; the other
			// existence checks use the same test.
			return ( serverManager.Sites[webSite] != null );
		}

		/// <summary>
		/// Get a list of web sites hosted by the IIS Web Server
		/// </summary>
		public static StringList GetWebSites()
		{
			using ( var serverManager = new ServerManager() )
			{
				return new StringList(serverManager.Sites.Select(site => site.Name));
			}
		}

		/// <summary>
		/// Does the Application Pool exist
		/// </summary>
		public static bool DoesAppPoolExist(ServerManager manager, string appPool)
		{
			return ( manager.ApplicationPools[appPool] != null );
		}

		/// <summary>
		/// Does the Application Pool exist
		/// </summary>
		public static bool DoesAppPoolExist(string appPool)
		{
			using ( var serverManager = new ServerManager() )
			{
				return DoesAppPoolExist(serverManager, appPool);
			}
		}

		/// <summary>
		/// Create an ApplicationPool
		/// </summary>
		public static void CreateAppPool(string appPool,
			ManagedPipelineMode mode = ManagedPipelineMode.Integrated,
			ProcessModelIdentityType identity = ProcessModelIdentityType.NetworkService)
		{
			using ( var serverManager = new ServerManager() )
			{
				// An existing pool is returned unchanged, so its mode and identity are not updated
				// to the arguments.
				if ( DoesAppPoolExist(serverManager, appPool) )
					return;

				var pool = serverManager.ApplicationPools.Add(appPool);
				pool.ManagedPipelineMode = mode;
				pool.ProcessModel.IdentityType = identity;
				// Every new pool gets the v4.0 runtime, 32-bit support and no user profile load;
				// only pipeline mode and identity come from the arguments.
				pool.ProcessModel.LoadUserProfile = false;
				pool.ManagedRuntimeVersion = "v4.0";
				pool.Enable32BitAppOnWin64 = true;

				serverManager.CommitChanges();
			}
		}

		/// <summary>
		/// Try Create an ApplicationPool
		/// </summary>
		public static bool TryCreateAppPool(
			string appPool,
			ManagedPipelineMode mode = ManagedPipelineMode.Integrated,
			ProcessModelIdentityType identity = ProcessModelIdentityType.NetworkService)
		{
			try
			{
				// Any exception, including a failed commit, gives false without logging.
				CreateAppPool(appPool, mode, identity);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Delete an ApplicationPool
		/// </summary>
		public static void DeleteAppPool(string appPool)
		{
			using ( var serverManager = new ServerManager() )
			{
				// A missing pool ends the call without a commit.
				if ( DoesAppPoolExist(serverManager, appPool) == false )
					return;

				var pool = serverManager.ApplicationPools[appPool];
				if ( pool != null )
				{
					serverManager.ApplicationPools.Remove(pool);
					serverManager.CommitChanges();
				}
			}
		}

		/// <summary>
		/// Try Delete an ApplicationPool
		/// </summary>
		public static bool TryDeleteAppPool(string appPool)
		{
			try
			{
				// Returns true even when the pool did not exist, because DeleteAppPool returns
				// normally in that case.
				DeleteAppPool(appPool);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Start an ApplicationPool
		/// </summary>
		public static void StartAppPool(string appPool)
		{
			using ( var serverManager = new ServerManager() )
			{
				var pool = serverManager.ApplicationPools[appPool];
				if ( pool == null )
					return;

				// A pool already started or starting is not started again, so on a running pool
				// only the commit runs.
				if ( pool.State != ObjectState.Started &&
					pool.State != ObjectState.Starting )
					pool.Start();

				serverManager.CommitChanges();
			}
		}

		/// <summary>
		/// Try Start an ApplicationPool
		/// </summary>
		public static bool TryStartAppPool(string appPool)
		{
			try
			{
				StartAppPool(appPool);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Stop an ApplicationPool
		/// </summary>
		public static void StopAppPool(string appPool)
		{
			using ( var serverManager = new ServerManager() )
			{
				var pool = serverManager.ApplicationPools[appPool];
				if ( pool == null )
					return;

				Process process = null;
				// The first worker process, if any, is looked up before Stop so its exit can be
				// awaited afterwards; GetProcessById throws if that process has already ended,
				// which TryStopAppPool reports as false.
				if ( pool.WorkerProcesses.Count > 0 )
					process = Process.GetProcessById(pool.WorkerProcesses[0].ProcessId);

				// A pool in any other state, such as Stopped or Stopping, releases the process
				// handle and returns without a commit.
				if ( pool.State != ObjectState.Started )
				{
					process?.Dispose();
					return;
				}

				pool.Stop();

				if ( process != null )
				{
					// Waits with no timeout for the worker to exit, yielding the thread with
					// Sleep(0) on each pass.
					while ( !process.HasExited )
					{
						Thread.Sleep(0);
					}
					process.Dispose();
				}

				serverManager.CommitChanges();
			}
		}

		/// <summary>
		/// Try Stop an ApplicationPool
		/// </summary>
		public static bool TryStopAppPool(string appPool)
		{
			try
			{
				StopAppPool(appPool);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Does the VirtualDirectory exist
		/// </summary>
		public static bool DoesVirtualDirectoryExist(string webSite, string appPath, string webPath)
		{
			using ( var serverManager = new ServerManager() )
			{
				return DoesVirtualDirectoryExist(serverManager, webSite, appPath, webPath);
			}
		}

		/// <summary>
		/// Does the VirtualDirectory exist
		/// </summary>
		public static bool DoesVirtualDirectoryExist(ServerManager serverManager, string webSite, string appPath, string webPath)
		{
			// Short-circuits so that indexing a missing site or application never happens.
			return DoesWebSiteExist(serverManager, webSite) &&
				DoesApplicationExist(serverManager, webSite, appPath) &&
				( serverManager.Sites[webSite].Applications[appPath].VirtualDirectories[webPath] != null );
		}

		/// <summary>
		/// Create a virtual directory
		/// </summary>
		public static void CreateVirtualDirectory(
			string webSite,
			string appPath,
			string webPath,
			IUrl path)
		{
			using ( var serverManager = new ServerManager() )
			{
				// A missing site or application makes this return silently without creating
				// anything, so the Try wrapper checks for the application first.
				if ( DoesWebSiteExist(serverManager, webSite) == false )
					return;

				// A missing application adds nothing and raises no exception.
				var application = serverManager.Sites[webSite].Applications[appPath];
				if ( application != null )
				{
					application.VirtualDirectories.Add(webPath, path.ToFileSystemPath());
					serverManager.CommitChanges();
				}
			}
		}

		/// <summary>
		/// Try Create a virtual directory
		/// </summary>
		public static bool TryCreateVirtualDirectory(
			string webSite,
			string appPath,
			string webPath,
			IUrl path, ExecContext execContext)
		{
			try
			{
				// This check uses its own ServerManager, so a missing application gives false with
				// no log entry.
				if ( DoesApplicationExist(webSite, appPath) == false )
					return false;

				CreateVirtualDirectory(webSite, appPath, webPath, path);
				// The entry reports appPath and webSite; webPath is not included.
				execContext.LogStandard(LocalStrings.Get(2, "Created virtual directory: {0} on site {1}"),
					appPath, webSite);
				return true;
			}
			catch ( Exception ex )
			{
				// Logs the full ex.ToString() through LogStandard, while TryCreateApplication logs
				// only ex.Message through LogException.
				execContext.LogStandard(LocalStrings.Get(3, "Unable to create virtual directory: {0} - {1}"),
					appPath, ex.ToString());
				return false;
			}
		}

		/// <summary>
		/// Delete a virtual directory
		/// </summary>
		public static void DeleteVirtualDirectory(string webSite, string appPath, string webPath)
		{
			using ( var serverManager = new ServerManager() )
			{
				// A missing site, application or virtual directory each end the call without a
				// commit.
				if ( DoesWebSiteExist(serverManager, webSite) == false )
					return;

				var application = serverManager.Sites[webSite].Applications[appPath];
				if ( application == null )
					return;

				var virtualDirectory = application.VirtualDirectories[webPath];
				if ( virtualDirectory != null )
				{
					application.VirtualDirectories.Remove(virtualDirectory);
					serverManager.CommitChanges();
				}
			}
		}

		/// <summary>
		/// Does the application exist
		/// </summary>
		public static bool DoesApplicationExist(string webSite, string path)
		{
			using ( var serverManager = new ServerManager() )
			{
				return DoesApplicationExist(serverManager, webSite, path);
			}
		}

		/// <summary>
		/// Does the application exist
		/// </summary>
		public static bool DoesApplicationExist(ServerManager serverManager, string webSite, string path)
		{
			// The && stops before the Sites indexer is used when the site is missing, so a null
			// site is never dereferenced.
			return DoesWebSiteExist(serverManager, webSite) &&
				( serverManager.Sites[webSite].Applications[path] != null );
		}

		/// <summary>
		/// Create an application
		/// </summary>
		public static void CreateApplication(string webSite, string path, string appPool, IUrl physicalPath)
		{
			using ( var serverManager = new ServerManager() )
			{
				if ( DoesWebSiteExist(serverManager, webSite) == false )
					return;

				// Nothing checks for an existing application at this path before Add; the pool
				// name is set before the commit so both are saved together.
				var application = serverManager.Sites[webSite].Applications.Add(path, physicalPath.ToFileSystemPath());
				application.ApplicationPoolName = appPool;

				// http://forums.iis.net/t/1078336.aspx
				application.SetMetadata("AccessScript", true);
				application.SetMetadata("AccessExecute", true);

				serverManager.CommitChanges();
			}
		}

		/// <summary>
		/// Try Create an application
		/// </summary>
		public static bool TryCreateApplication(string webSite, string path, string appPool, IUrl physicalPath, ExecContext execContext)
		{
			try
			{
				// A missing site gives false without a log entry.
				if ( DoesWebSiteExist(webSite) == false )
					return false;

				CreateApplication(webSite, path, appPool, physicalPath);
				execContext.LogStandard(LocalStrings.Get(4, "Created Web Application: {0} on site {1}"),
					path, webSite);
				return true;
			}
			catch ( Exception ex )
			{
				execContext.LogException(LocalStrings.Get(5, "Unable to create application '{0}': {1}"),
					path, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Delete an application
		/// </summary>
		public static void DeleteApplication(string webSite, string path)
		{
			using ( var serverManager = new ServerManager() )
			{
				// This existence check opens a second ServerManager, separate from the one used
				// for the removal below.
				if ( DoesWebSiteExist(webSite) == false )
					return;

				var site = serverManager.Sites[webSite];
				var application = site.Applications[path];
				if ( application != null )
				{
					site.Applications.Remove(application);
					serverManager.CommitChanges();
				}
			}
		}

		/// <summary>
		/// Try Delete an application
		/// </summary>
		public static bool TryDeleteApplication(string webSite, string path)
		{
			try
			{
				// Also true when the site or application was missing, since DeleteApplication
				// returns normally then.
				DeleteApplication(webSite, path);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Specifically configure windows authentication
		/// and then disable anonymous authentication
		/// </summary>
		public static void ConfigureServerAuthentication(string webSite)
		{
			using ( var serverManager = new ServerManager() )
			{
				var configuration = serverManager.GetApplicationHostConfiguration();

				// Passing webSite as the location path limits both settings to this site in
				// applicationHost.config instead of the server-wide defaults.
				var anonymousAuthenticationSection = configuration.GetSection("system.webServer/security/authentication/anonymousAuthentication", webSite);
				anonymousAuthenticationSection["enabled"] = false;

				var windowsAuthenticationSection = configuration.GetSection("system.webServer/security/authentication/windowsAuthentication", webSite);
				windowsAuthenticationSection["enabled"] = true;

				// Turning anonymous off and Windows authentication on are saved together in one
				// commit.
				serverManager.CommitChanges();
			}
		}

		/// <summary>
		/// Get all site bindings
		/// </summary>
		public static List<string> GetSiteUrls()
		{
			var bindings = new List<string>();

			using ( var serverManager = new ServerManager() )
			{
				foreach ( var site in serverManager.Sites )
				{
					// Each site is looked up again by name through the other overload, which opens
					// its own ServerManager; the null check covers a site that is gone by then.
					var siteBindings = GetSiteUrls(site.Name);
					if ( siteBindings != null )
						bindings.AddRange(siteBindings);
				}
			}

			return bindings;
		}

		/// <summary>
		/// Get site bindings
		/// </summary>
		public static List<string> GetSiteUrls(string webSite)
		{
			using ( var serverManager = new ServerManager() )
			{
				var site = serverManager.Sites[webSite];
				// Null, not an empty list, means the site is unknown.
				if ( site == null )
					return null;

				var bindings = new List<string>();
				// Used as the host for bindings on IPAddress.Any.
				var machineName = Environment.MachineName.ToLower();

				foreach ( var binding in site.Bindings )
				{
					// Only http and https bindings give URLs; any other protocol is skipped.
					if ( binding.Protocol == "http" || binding.Protocol == "https" )
					{
						string url = null;
						string host = null;
						// Host order: the binding's host name, then the machine name for
						// IPAddress.Any, then the literal address; IPv6 addresses are bracketed,
						// so ::1 becomes [::1], and an IPv6 all-addresses binding yields [::].
						if ( !string.IsNullOrEmpty(binding.Host) )
						{
							host = binding.Host;
						}
						else if ( binding.EndPoint.Address.Equals(IPAddress.Any) )
						{
							host = machineName;
						}
						else
						{
							host = binding.EndPoint.Address.ToString();
							if ( binding.EndPoint.AddressFamily == AddressFamily.InterNetworkV6 )
								host = "[" + host + "]";
						}

						if ( ( binding.Protocol == "http" && binding.EndPoint.Port != 80 ) ||
							( binding.Protocol == "https" && binding.EndPoint.Port != 443 ) )
						{
							url = string.Format("{0}://{1}:{2}", binding.Protocol, host,
								binding.EndPoint.Port);
						}
						else
						{
							url = string.Format("{0}://{1}", binding.Protocol, host);
						}

						bindings.Add(url);
					}
				}

				return bindings;
			}
		}
	}
}
