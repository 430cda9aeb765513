using log4net.Appender;
using log4net.Layout;
using log4net.Repository;
using log4net.Util;
using System.Reflection;

namespace log4net.Config
{
	/// <summary>
	/// Use this class to quickly configure a <see cref="ILoggerRepository"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Allows very simple programmatic configuration of log4net.
	/// </para>
	/// <para>
	/// Only one appender can be configured using this configurator.
	/// The appender is set at the root of the hierarchy and all logging
	/// events will be delivered to that appender.
	/// </para>
	/// <para>
	/// Appenders can also implement the <see cref="IOptionHandler"/> interface. Therefore
	/// they would require that the <see cref="IOptionHandler.ActivateOptions"/> method
	/// be called after the appenders properties have been configured.
	/// </para>
	/// </remarks>
	public sealed class BasicConfigurator
	{
		#region Private Instance Constructors

		/// <summary>
		/// Private constructor
		/// </summary>
		/// <remarks>
		/// Uses a private access modifier to prevent instantiation of this class.
		/// </remarks>
		private BasicConfigurator()
		{
		}

		#endregion Private Instance Constructors

		#region Configure Methods

		/// <summary>
		/// Initializes the log4net system with a default configuration.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Initializes the log4net logging system using a <see cref="ConsoleAppender"/>
		/// that will write to <c>Console.Out</c>. The log messages are 
		/// formatted using the <see cref="log4net.Layout.PatternLayout"/> layout object 
		/// with the <see cref="PatternLayout.DetailConversionPattern"/>. 
		/// </para>
		/// <para>
		/// This configuration is not very configurable. It is intended
		/// as a trouble shooting or test aid. Because it is so simple to
		/// use it can be a useful tool for adding tracing output into new
		/// components that have no configured logging system.
		/// </para>
		/// <para>
		/// The <see cref="log4net.Repository.ILoggerRepository"/> returned by 
		/// <see cref="LogManager.GetRepository(Assembly)"/> using the calling assembly 
		/// is configured. If no repository has been returned previously the default 
		/// repository type will be used. This is the repository type used by 
		/// <see cref="M:log4net.Core.LoggerManager.GetLogger(Assembly,Type)"/>.
		/// </para>
		/// </remarks>
		/// <seealso cref="LogManager.GetRepository(Assembly)"/>
		/// <seealso cref="Configure(ILoggerRepository)"/>
		/// <seealso cref="Configure(ILoggerRepository, IAppender)"/>
		public static void Configure()
		{
			// GetCallingAssembly is evaluated in this public method, so the repository belongs to
			// whoever called Configure. Moving the call into a helper would resolve this assembly
			// instead.
			Configure(LogManager.GetRepository(Assembly.GetCallingAssembly()));
		}

		/// <summary>
		/// Initializes the log4net system using the specified appender.
		/// </summary>
		/// <param name="appender">The appender to use in the log4net system.</param>
		/// <remarks>
		/// <para>
		/// Initializes the log4net system to use a specific appender. The
		/// specified appender will be configured to output logging events.
		/// </para>
		/// <para>
		/// The <see cref="log4net.Repository.ILoggerRepository"/> returned by 
		/// <see cref="LogManager.GetRepository(Assembly)"/> using the calling assembly 
		/// is configured. If no repository has been returned previously the default 
		/// repository type will be used. This is the repository type used by 
		/// <see cref="LogManager.GetLogger(Assembly, Type)"/>.
		/// </para>
		/// </remarks>
		/// <seealso cref="LogManager.GetRepository(Assembly)"/>
		/// <seealso cref="Configure(ILoggerRepository)"/>
		/// <seealso cref="Configure(ILoggerRepository, IAppender)"/>
		public static void Configure(IAppender appender)
		{
			// Same rule as above: the calling assembly is resolved here so the caller's repository
			// is the one configured.
			Configure(LogManager.GetRepository(Assembly.GetCallingAssembly()), appender);
		}

		/// <summary>
		/// Initializes the log4net system with a default configuration.
		/// </summary>
		/// <param name="repository">The repository to configure.</param>
		/// <remarks>
		/// <para>
		/// Initializes the log4net logging system using a <see cref="ConsoleAppender"/>
		/// that will write to <c>Console.Out</c>. The log messages are 
		/// formatted using the <see cref="log4net.Layout.PatternLayout"/> layout object 
		/// with the <see cref="PatternLayout.DetailConversionPattern"/>. 
		/// </para>
		/// <para>
		/// This configuration is not very configurable. It is intended
		/// as a trouble shooting or test aid. Because it is so simple to
		/// use it can be a useful tool for adding tracing output into new
		/// components that have no configured logging system.
		/// </para>
		/// </remarks>
		/// <seealso cref="Configure()"/>
		/// <seealso cref="Configure(ILoggerRepository, IAppender)"/>
		public static void Configure(ILoggerRepository repository)
		{
			PatternLayout layout = new log4net.Layout.PatternLayout();
			// Each line gets the elapsed timestamp, thread, level, logger name and nested context
			// before the message.
			layout.ConversionPattern = "%timestamp [%thread] %level %logger %ndc - %message%newline";
			// The pattern must be set before ActivateOptions. Until activation the layout has not
			// parsed the pattern and must not be used.
			layout.ActivateOptions();
			ConsoleAppender appender = new ConsoleAppender();
			// The layout is attached before the appender is activated, so activation sees a
			// complete configuration.
			appender.Layout = layout;
			appender.ActivateOptions();
			Configure(repository, appender);
		}

		/// <summary>
		/// Initializes the log4net system using the specified appender.
		/// </summary>
		/// <param name="repository">The repository to configure.</param>
		/// <param name="appender">The appender to use in the log4net system.</param>
		/// <remarks>
		/// <para>
		/// Initializes the log4net system to use a specific appender. The
		/// specified appender will be configured to output logging events.
		/// </para>
		/// </remarks>
		/// <seealso cref="Configure()"/>
		/// <seealso cref="Configure(ILoggerRepository)"/>
		public static void Configure(ILoggerRepository repository, IAppender appender)
		{
			// Only repositories implementing IBasicRepositoryConfigurator can take a single root
			// appender. Other repositories are left unchanged; the only result is a LogLog
			// warning, and no exception is thrown.
			IBasicRepositoryConfigurator configurableRepository = repository as IBasicRepositoryConfigurator;
			if (configurableRepository != null)
			{
				configurableRepository.Configure(appender);
			}
			else
			{
				// A null repository also ends up here, because the as-cast yields null.
				LogLog.Warn("BasicConfigurator: Repository [" + repository + "] does not support the BasicConfigurator");
			}
		}

		#endregion Configure Methods
	}
}
