using log4net.Core;
using log4net.Util;

namespace log4net.Filter
{
	/// <summary>
	/// This filter is no longer used, <see cref="PropertyFilter"/>
	/// can be used to achieve the same thing.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This filter is no longer used, <see cref="PropertyFilter"/>
	/// can be used to achieve the same thing.
	/// </para>
	/// <para>
	/// We only check <see cref="MDC"/> for backward compatability
	/// with log4j. We only hold one kind of "properties". Properties
	/// passed in thru the constructor override those defined
	/// on the existing record.
	/// </para>
	/// </remarks>
	public class MdcFilter : PropertyFilter 
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <remarks>
		/// <para>
		/// This filter is no longer used, <see cref="PropertyFilter"/>
		/// can be used to achieve the same thing.
		/// </para>
		/// </remarks>
		public MdcFilter() 
		{
		}
	}
}
