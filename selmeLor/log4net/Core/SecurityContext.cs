namespace log4net.Core
{
	using System;
	/// <summary>
	/// Impersonate a Windows Account
	/// </summary>
	/// <remarks>
	/// <para>
	/// A SecurityContext used to create a SecurityContext. This allows 
	/// the thread to be running under a different identity during a logging 
	/// request. 
	/// </para>
	/// </remarks>
	public abstract class SecurityContext 
	{
		/// <summary>
		/// Impersonate this security context.
		/// </summary>
		/// <param name="state">State supplied by the caller.</param>
		/// <returns>An <see cref="IDisposable"/> instance that will
		/// revoke the impersonation of this SecurityContext, or <c>null</c></returns>
		public abstract IDisposable Impersonate(object state);
	}
}
