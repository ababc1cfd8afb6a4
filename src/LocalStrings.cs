/*
 * Routes this assembly's string lookups through StringManager, passing typeof(LocalStrings) with
 * the numeric id and the literal text.
 */
using TELTATRO.CoreKit;

namespace TELTATRO.IisKit
{
	// ------------------------------------------------------------------------

	/// <summary>											
	/// Holds string values for multi-lingual support.
	/// </summary>

	internal abstract class LocalStrings : StringManager
	{
		// --------------------------------------------------------------------

		public static new string Get(
            int id, string s)
		{
			return StringManager.Get(typeof(LocalStrings), id, s);
		}

        /// <summary>
        /// The only overload here that also passes a list of languages.
        /// </summary>
        public static new string Get(StringList langs,
            int id, string s)
        {
            return StringManager.Get(langs, typeof(LocalStrings), id, s);
        }

        public static new string GetSL(
			int id, string s)
		{
			return StringManager.GetSL(typeof(LocalStrings), id, s);
		}

        /// <summary>
        /// With the abstract modifier this keeps instances from being created, so callers use the
        /// static members.
        /// </summary>
        protected LocalStrings() // Hides Ctor.
        {
        }
    }
}
