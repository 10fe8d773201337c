using System;

namespace Enterprise
{
	/// <summary>
	/// Represents an interface applied by trace/logging components
	/// </summary>
	public interface ITrace
	{
		/// <summary>
		/// Outputs the resolution or sequence state of an error's parameters to the trace
		/// </summary>
		void TraceError( Exception e, string category = null, bool showInnerException = true );
		/// <summary>
		/// Outputs an error state other than a <see cref="Exception"/> with formatting arguments to the trace
		/// </summary>
		void TraceError( string message, params object[] args );
		/// <summary>
		/// Outputs a warning with formatting arguments to the trace
		/// </summary>
		void TraceWarning( string message, params object[] args );
		/// <summary>
		/// Outputs a message (usually non-diagnostic) to the trace
		/// </summary>
		void TraceInformation( string message, params object[] args );
	}
}
