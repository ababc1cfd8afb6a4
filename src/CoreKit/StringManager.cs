using System;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace TELTATRO.CoreKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Looks texts up by id in the resources named after a type, for multi-lingual support.
	/// </summary>
	public abstract class StringManager
	{
		// --------------------------------------------------------------------------

		/// <summary>
		/// Only used through its static members.
		/// </summary>
		protected StringManager()
		{
		}

		/// <summary>
		/// The text in the current UI culture, else the given text.
		/// </summary>
		public static string Get(Type type, int id, string s)
		{
			return Find(type, id, CultureInfo.CurrentUICulture) ?? s;
		}

		/// <summary>
		/// The text in the first of the given languages that holds it, else the given text.
		/// </summary>
		public static string Get(StringList langs, Type type, int id, string s)
		{
			return langs.Select(lang => Find(type, id, new CultureInfo(lang))).FirstOrDefault(text => text != null) ?? s;
		}

		/// <summary>
		/// The text in the system's installed UI language, else the given text.
		/// </summary>
		public static string GetSL(Type type, int id, string s)
		{
			return Find(type, id, CultureInfo.InstalledUICulture) ?? s;
		}

		private static string Find(Type type, int id, CultureInfo culture)
		{
			try
			{
				return new ResourceManager(type).GetString(id.ToString(CultureInfo.InvariantCulture), culture);
			}
			catch ( MissingManifestResourceException )
			{
				return null;
			}
		}
	}
}
