using log4net.Appender;
using log4net.Core;
using log4net.Plugin;
using log4net.ObjectRenderer;
using log4net.Repository;
using log4net.Util;

namespace log4net.Repository.Hierarchy
{
	#region RootLogger

	/// <summary>
	/// The root of the <see cref="Logger"/> hierarchy.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The root of the <see cref="Logger"/> hierarchy. The root level can not be set to <c>null</c>.
	/// </para>
	/// <para>
	/// Unlike other <see cref="Logger"/> instances the root logger is
	/// anonymous. Furthermore, the instance is not a named element in
	/// the <see cref="Hierarchy"/> instance that created it.
	/// </para>
	/// <para>
	/// Consequently, the only way to retrieve the root logger is by
	/// by calling the <see cref="Hierarchy.Root"/> property.
	/// </para>
	/// </remarks>
	public class RootLogger : Logger
	{
        /// <summary>
        /// Construct a new instance using the supplied <paramref name="level"/>.
        /// </summary>
        /// <param name="level"></param>
		public RootLogger(Level level) : base("root")
		{
			// This goes through the overridden setter, so a null level is reported through LogLog
			// and is not stored.
			Level = level;
		}

        /// <summary>
        /// <para>
        /// Gets the effective level for the root logger.
        /// For the root logger this is the configured level. The <see cref="Logger.Level"/> property for
        /// the root logger will <b>always</b> have a value specified and will
        /// <b>always</b> be the same as the <see cref="Logger.EffectiveLevel"/>.
        /// </para>
        /// </summary>
		override public Level EffectiveLevel
		{
			get
			{
				// The root has no parent to inherit from, so its own configured level is the
				// effective level.
				return base.Level;
			}
		}

        /// <summary>
        /// <para>
        /// Set the level of this Logger.
        /// </para>
        /// <para>
        /// As the root logger can not have a <c>null</c> level you can not set the
        /// level to <c>null</c>.
        /// </para>
        /// </summary>
		override public Level Level
		{
			get
			{
				return base.Level;
			}
			set
			{
				if (value == null)
				{
					// A null level is logged rather than thrown, and the previous level stays in
					// effect.
					LogLog.Error("RootLogger: You have tried to set a null level to root.", new LogException());
				}
				else
				{
					base.Level = value;
				}
			}
		}
	}

	#endregion
}
