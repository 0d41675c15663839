/*
 * Declares an Exception subclass with no state of its own, passing its message and optional inner
 * exception to the base.
 */
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Exceptions
{
	public class ProjectFileFormatException : Exception
	{
		public ProjectFileFormatException( string sMessage ) : base( sMessage )	{}
		/// <summary>
		/// The inner exception is kept as InnerException, so the underlying cause stays reachable.
		/// </summary>
		public ProjectFileFormatException( string sMessage, Exception innerException ) : base( sMessage, innerException ) {}
	}
}
