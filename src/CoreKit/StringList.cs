using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// A list of strings.
	/// </summary>
	public class StringList : List<string>
	{
		// --------------------------------------------------------------------------

		/// <summary>
		/// Constructs a list holding the given strings.
		/// </summary>
		public StringList(IEnumerable<string> strings)
			: base(strings)
		{
		}
	}
}
