using System;
namespace TELTATRO.IisKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Exception in TELTATRO.IisKit.
	/// </summary>
	public class IisKitException : Exception
	{

		// --------------------------------------------------------------------------

		/// <summary>
		/// Constructs an exception with the given message.
		/// </summary>
		public IisKitException(string msg)
			: base(msg)
		{
		}
	}
}
