using System;

namespace TELTATRO.CoreKit
{
	// --------------------------------------------------------------------------

	/// <summary>
	/// Where an operation logs what it does.
	/// </summary>
	public class ExecContext
	{
		// --------------------------------------------------------------------------

		/// <summary>
		/// Writes the formatted line to standard output.
		/// </summary>
		public void LogStandard(string format, params object[] args)
		{
			Console.Out.WriteLine(format, args);
		}

		/// <summary>
		/// Writes the formatted line to standard error.
		/// </summary>
		public void LogException(string format, params object[] args)
		{
			Console.Error.WriteLine(format, args);
		}
	}
}
