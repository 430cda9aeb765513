namespace log4net
{
	using log4net.Util;

	/// <summary>
	/// The log4net Global Context.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The log4net global context. All <c>log4net</c> sessions in a 
	/// single process share the same global context.
	/// </para>
	/// </remarks>
	public sealed class GlobalContext
	{
		#region Private Instance Constructors

		/// <summary>
		/// Private constructor to prevent instances. Only statc methods should be used.
		/// </summary>
		private GlobalContext()
		{
		}

		#endregion Private Instance Constructors

		#region Static Constructor

		/// <summary>
		/// Initializes static members of the <see cref="GlobalContext" /> class.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Static constructor. This constructor prevents the compiler from
		/// marking this type with <c>beforefieldinit</c>.
		/// </para>
		/// </remarks>
		static GlobalContext()
		{
			// Must be assigned before the next line, which reads it back through Properties.
			s_properties = new GlobalContextProperties();
			// Every process starts with the host name under this key, so layouts can print it
			// without extra configuration.
			GlobalContext.Properties["log4net:HostName"] = SystemInfo.HostName;
		}

		#endregion Static Constructor

		#region Static Properties
		
		/// <summary>
		/// The global properties
		/// </summary>
		/// <value>The global properties</value>
		/// <remarks>
		/// <para>
		/// Global properties take it lowest precendence and may be 
		/// superseded by thread, event or context properties.
		/// </para>
		/// </remarks>
		public static GlobalContextProperties Properties 
		{
			// Always the single instance created in the static constructor.
			get { return s_properties; }
		}

		#endregion Static Properties

		#region Private Static Fields

		/// <summary>
		/// The global log4net context
		/// </summary>
		private static readonly GlobalContextProperties s_properties;

		#endregion Private Static Fields
	}
}
