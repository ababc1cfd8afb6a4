/*
 * Runs each IisWrapper job against a temporary folder of the test's own, whose
 * applicationHost.config path is passed through APPLICATIONHOST_CONFIG. ServerManager reads that
 * variable in its constructor, so each new ServerManager sees only what was committed to that
 * file. Console output and errors are captured so ExecContext's log lines can be checked. The
 * environment variable and Console are process-wide, so parallel tests are turned off.
 */
using System;
using System.IO;
using Microsoft.Web.Administration;
using TELTATRO.CoreKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRO.IisKit.Tests
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Each job of IisWrapper, on a configuration file of each test's own.
	/// </summary>
	public class IisWrapperTests : IDisposable
	{
		/// <summary>
		/// Checked for site Shop and for location Other, to show the setting is bound to one
		/// location.
		/// </summary>
		private const string Windows = "system.webServer/security/authentication/windowsAuthentication";
		private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// The expected URLs are built from this lower-cased machine name.
		/// </summary>
		private readonly string machine = Environment.MachineName.ToLower();
		private readonly StringWriter output = new StringWriter();
		private readonly StringWriter errors = new StringWriter();
		/// <summary>
		/// ExecContext writes to Console.Out and Console.Error when it is called, so its lines go
		/// into the writers set in the constructor.
		/// </summary>
		private readonly ExecContext execContext = new ExecContext();

		// --------------------------------------------------------------------------

		public IisWrapperTests()
		{
			Directory.CreateDirectory(folder);
			// This must be set before any ServerManager is made, since its constructor reads the
			// variable.
			Environment.SetEnvironmentVariable("APPLICATIONHOST_CONFIG", Path.Combine(folder, "applicationHost.config"));
			Console.SetOut(output);
			Console.SetError(errors);
		}

		public void Dispose()
		{
			// Recursive delete removes the configuration file and every folder a test created.
			Directory.Delete(folder, true);
		}

		private Url Folder(string name)
		{
			return new Url(Path.Combine(folder, name));
		}

		private void AcquireShop()
		{
			new IisWrapper().AcquireSite("Shop", Folder("shop"), 8080);
		}

		[Fact]
		public void AcquireSiteCreatesTheSiteAndItsFolderOnce()
		{
			AcquireShop();
			// The same name with another folder and port is expected to change nothing: the folder
			// other is not made and the URL keeps port 8080.
			new IisWrapper().AcquireSite("Shop", Folder("other"), 9090);

			Assert.True(Directory.Exists(Path.Combine(folder, "shop")));
			Assert.False(Directory.Exists(Path.Combine(folder, "other")));
			Assert.Equal(new[] { "http://" + machine + ":8080" }, IisWrapper.GetSiteUrls("Shop"));
			Assert.Equal(new[] { "Shop" }, IisWrapper.GetWebSites());
			Assert.True(IisWrapper.DoesWebSiteExist("Shop"));
		}

		[Fact]
		public void AcquireApplicationNeedsTheSiteAndKeepsAnExistingPath()
		{
			// No site exists yet, because the configuration file is still absent.
			var ex = Assert.Throws<IisKitException>(() => new IisWrapper().AcquireApplication("Shop", "/app", Folder("app")));
			Assert.Equal("IisKit: Site does not exist: Shop", ex.Message);

			AcquireShop();
			new IisWrapper().AcquireApplication("Shop", "/app", Folder("app"));
			// The moved folder is created, but the stored path is expected to stay at app.
			new IisWrapper().AcquireApplication("Shop", "/app", Folder("moved"));

			Assert.True(Directory.Exists(Path.Combine(folder, "moved")));
			// An application's physical path is held by its root virtual directory, at path "/".
			Assert.Equal(Path.Combine(folder, "app"), new ServerManager().Sites["Shop"].Applications["/app"].VirtualDirectories["/"]["physicalPath"]);
		}

		[Fact]
		public void AppPoolIsCreatedStoppedStartedAndDeleted()
		{
			IisWrapper.CreateAppPool("Pool");
			var pool = new ServerManager().ApplicationPools["Pool"];
			// The indexer returns attribute text, so enums and booleans are compared as strings
			// such as "NetworkService" and "true".
			Assert.Equal(new[] { "Integrated", "v4.0", "true", "NetworkService", "false" },
				new[] { pool["managedPipelineMode"], pool["managedRuntimeVersion"], pool["enable32BitAppOnWin64"], pool.ProcessModel["identityType"], pool.ProcessModel["loadUserProfile"] });

			IisWrapper.StopAppPool("Pool");
			// State is parsed from the state attribute, and a missing attribute reads as Started.
			Assert.Equal(ObjectState.Stopped, new ServerManager().ApplicationPools["Pool"].State);
			IisWrapper.StartAppPool("Pool");
			Assert.Equal(ObjectState.Started, new ServerManager().ApplicationPools["Pool"].State);
			IisWrapper.DeleteAppPool("Pool");
			Assert.False(IisWrapper.DoesAppPoolExist("Pool"));

			// Text that is not XML makes the ServerManager constructor throw when it loads the
			// file, and TryCreateAppPool is expected to return false.
			File.WriteAllText(Environment.GetEnvironmentVariable("APPLICATIONHOST_CONFIG"), "not xml");
			Assert.False(IisWrapper.TryCreateAppPool("Pool"));
		}

		[Fact]
		public void ApplicationIsCreatedOnceOnItsPoolAndDeleted()
		{
			AcquireShop();
			Assert.True(IisWrapper.TryCreateApplication("Shop", "/app", "Pool", Folder("app"), execContext));
			Assert.Equal("Pool", new ServerManager().Sites["Shop"].Applications["/app"].ApplicationPoolName);
			Assert.Contains("Created Web Application: /app on site Shop", output.ToString());

			// A second add of the same path throws in AddElement; here the result is false and the
			// message goes to standard error.
			Assert.False(IisWrapper.TryCreateApplication("Shop", "/app", "Pool", Folder("app"), execContext));
			Assert.StartsWith("Unable to create application '/app': ", errors.ToString());

			IisWrapper.DeleteApplication("Shop", "/app");
			Assert.False(IisWrapper.DoesApplicationExist("Shop", "/app"));
		}

		[Fact]
		public void VirtualDirectoryIsCreatedOnceAndDeleted()
		{
			AcquireShop();
			Assert.True(IisWrapper.TryCreateVirtualDirectory("Shop", "/", "/files", Folder("files"), execContext));
			Assert.True(IisWrapper.DoesVirtualDirectoryExist("Shop", "/", "/files"));

			Assert.False(IisWrapper.TryCreateVirtualDirectory("Shop", "/", "/files", Folder("files"), execContext));
			// This failure message is expected on standard output, not on standard error.
			Assert.Contains("Unable to create virtual directory: / - ", output.ToString());

			IisWrapper.DeleteVirtualDirectory("Shop", "/", "/files");
			Assert.False(IisWrapper.DoesVirtualDirectoryExist("Shop", "/", "/files"));
		}

		[Fact]
		public void VirtualDirectoryIsFoundInTheGivenManager()
		{
			AcquireShop();
			using ( var manager = new ServerManager() )
			{
				manager.Sites["Shop"].Applications.Add("/app", Path.Combine(folder, "app"));
				// The application is not committed, so only this manager holds it;
				// Applications.Add also made its root virtual directory "/".
				Assert.True(IisWrapper.DoesVirtualDirectoryExist(manager, "Shop", "/app", "/"));
			}
		}

		[Fact]
		public void ServerAuthenticationIsWindowsForThatSite()
		{
			AcquireShop();
			IisWrapper.ConfigureServerAuthentication("Shop");

			var configuration = new ServerManager().GetApplicationHostConfiguration();
			Assert.Equal("false", configuration.GetSection("system.webServer/security/authentication/anonymousAuthentication", "Shop")["enabled"]);
			Assert.Equal("true", configuration.GetSection(Windows, "Shop")["enabled"]);
			// GetSection creates the missing Other location empty, so enabled reads null.
			Assert.Null(configuration.GetSection(Windows, "Other")["enabled"]);
		}

		[Fact]
		public void SiteUrlsFollowTheWebBindings()
		{
			File.WriteAllText(Environment.GetEnvironmentVariable("APPLICATIONHOST_CONFIG"),
				"<configuration><system.applicationHost><sites>" +
				"<site name='A'><bindings><binding protocol='http' bindingInformation='*:80:' /><binding protocol='http' bindingInformation='*:8080:' />" +
				"<binding protocol='https' bindingInformation='*:443:' /></bindings></site>" +
				"<site name='B'><bindings><binding protocol='http' bindingInformation='*:80:shop.test' /><binding protocol='https' bindingInformation='127.0.0.1:8443:' />" +
				"<binding protocol='net.tcp' bindingInformation='808:*' /></bindings></site>" +
				"</sites></system.applicationHost></configuration>");

			Assert.Equal(new[] { "http://" + machine, "http://" + machine + ":8080", "https://" + machine }, IisWrapper.GetSiteUrls("A"));
			// An unknown site yields null, not an empty list.
			Assert.Null(IisWrapper.GetSiteUrls("None"));
			// With no argument, the URLs of all sites are expected in file order.
			Assert.Equal(new[] { "http://" + machine, "http://" + machine + ":8080", "https://" + machine, "http://shop.test", "https://127.0.0.1:8443" },
				IisWrapper.GetSiteUrls());
		}
	}
}
