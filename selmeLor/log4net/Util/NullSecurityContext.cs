namespace log4net.Util
{
	using log4net.Core;
	using System;

	/// <summary>
	/// A null implementation of a SecurityContext.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This is the only concrete SecurityContext implementation
	/// provided by log4net. By default log4net will not attempt
	/// to impersonate any identity. 
	/// </para>
	/// <para>
	/// Use an instance of this class to suppress the default
	/// impersonation (<see cref="SecurityContextProvider.IsNoOp"/>).
	/// </para>
	/// </remarks>
	sealed public class NullSecurityContext : SecurityContext
	{
		/// <summary>
		/// The singleton instance of the NullSecurityContext.
		/// </summary>
		public readonly static NullSecurityContext Instance = new NullSecurityContext();

		/// <summary>
		/// Private constructor for singleton pattern.
		/// Initializes a new instance of the <see cref="NullSecurityContext" /> class.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Private constructor for singleton pattern.
		/// </para>
		/// </remarks>
		private NullSecurityContext()
		{
		}

		/// <summary>
		/// Always returns <c>null</c>
		/// </summary>
		/// <param name="state">State supplied by the caller.</param>
		/// <returns>Always <c>null</c></returns>
		override public IDisposable Impersonate(object state)
		{
			// Returning null means no impersonation takes place and there is nothing to revoke, so
			// callers must accept a null result.
			return null;
		}
	}
}
