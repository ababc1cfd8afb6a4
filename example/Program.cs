using System;
using System.IO;
using TELTATRO.CoreKit;
using TELTATRO.IisKit;

namespace TELTATRO.IisKit.Example
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Sets up a site with a pool, an application and a virtual directory, then lists the sites.
	/// </summary>
	public static class Program
	{
		// --------------------------------------------------------------------------

		/// <summary>
		/// Takes a site name, a folder and a port.
		/// </summary>
		public static int Main(string[] args)
		{
			if ( args.Length != 3 )
			{
				Console.WriteLine("Usage: dotnet run --project example -- SITE FOLDER PORT");
				return 1;
			}

			var site = args[0];
			var folder = new Url(Path.GetFullPath(args[1]));
			var execContext = new ExecContext();

			IIisWrapper iis = new IisWrapper();
			iis.AcquireSite(site, folder, int.Parse(args[2]));
			IisWrapper.CreateAppPool(site + "Pool");
			IisWrapper.TryCreateApplication(site, "/app", site + "Pool", folder, execContext);
			IisWrapper.TryCreateVirtualDirectory(site, "/app", "/files", folder, execContext);
			IisWrapper.ConfigureServerAuthentication(site);

			foreach ( var name in IisWrapper.GetWebSites() )
				Console.WriteLine("{0}: {1}", name, string.Join(" ", IisWrapper.GetSiteUrls(name)));
			return 0;
		}
	}
}
