/*
 * Holds a plugin's heartbeat, an optional filter header and display settings, and gives derived
 * plugins overridable lifecycle, error and message hooks that do nothing here. Incoming messages
 * reach a plugin when RegisterListenerHandlers subscribes the virtual MessageReceived to a
 * listener's event, and UnregisterListenerHandlers detaches it. SetPluginHeartbeat must run before
 * Source or UpdateAddressSource, which read the plugin's UID and source from the heartbeat under a
 * lock on it. Each OutputMessage overload builds a three-value row and raises eventDisplayOutput
 * through OnDisplayOutput.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;

namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// Base implementation for plugin modules: event wiring, heartbeat handling and display output.
	/// </summary>
	public class xAPPluginModuleBase : IxAPPluginModule, IResumable, IDisposable
	{
		private bool m_enable_ui_interactions;
		private object m_parent_form;
		private TraceLevel m_debug_output_level;
		protected xAPHeader m_filter_header;
		protected xAPHeartbeat m_heartbeat;

		public event DisplayOutputHandler eventDisplayOutput;

		public bool EnableUIInteractions
		{
			get { return m_enable_ui_interactions; }
			set { m_enable_ui_interactions = value; }
		}

		public object ParentForm
		{
			get { return m_parent_form; }
			set { m_parent_form = value; }
		}

		public TraceLevel DebugOutputLevel
		{
			get { return m_debug_output_level; }
			set { m_debug_output_level = value; }
		}

		public xAPHeader FilterHeader
		{
			get { return m_filter_header; }
		}

		public xAPHeartbeat Heartbeat
		{
			get { return m_heartbeat; }
		}

		/// <summary>
		/// A copy of the heartbeat's source address
		/// </summary>
		public xAPHeaderSource Source
		{
			get
			{
				xAPHeaderSource source = null;
				// Locking a null reference throws, so this getter fails until SetPluginHeartbeat
				// has supplied a heartbeat.
				lock (m_heartbeat)
				{
					source = (xAPHeaderSource)Heartbeat.Source.Clone();
				}
				return source;
			}
		}

		/// <summary>
		/// Title of the calling assembly, or its name if it has no title
		/// </summary>
		public static string PluginAssemblyTitle
		{
			get
			{
				// GetCallingAssembly gives the assembly of the method that read this property, so
				// a plugin reading it gets its own title, not this framework's.
				Assembly assembly = Assembly.GetCallingAssembly();
				object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				string title = null;
				// With no AssemblyTitleAttribute the assembly's short name is used instead.
				if (attributes.Length < 1)
					title = assembly.GetName().Name;
				else
					title = ((AssemblyTitleAttribute)attributes[0]).Title;
				return title;
			}
		}

		protected virtual void MessageReceived(object sender, xAPMessageEventArgs event_args)
		{
		}

		/// <summary>
		/// Stamps the message with this plugin's UID and source address
		/// </summary>
		public void UpdateAddressSource(xAPMessage msg)
		{
			// UID and Source are both read under one lock on the heartbeat, so they come from the
			// same heartbeat object.
			lock (Heartbeat)
			{
				msg.Header.UID = (xAPHeaderUID)Heartbeat.UID.Clone();
				msg.Header.Source = (xAPHeaderSource)Heartbeat.Source.Clone();
			}
		}

		public virtual void OnApplicationError(string error_description, Exception exc)
		{
		}

		public virtual void OnApplicationError(TraceLevel level, string error_description, string detail)
		{
		}

		public virtual void RegisterListenerHandlers(xAPListener listener)
		{
			if (listener == null)
				throw new ArgumentNullException("listener");

			// MessageReceived is virtual, so the delegate calls a derived class's override.
			listener.eventMessageReceived += new xAPListener.MessageReceivedHandler(MessageReceived);
		}

		public virtual void UnregisterListenerHandlers(xAPListener listener)
		{
			if (listener == null)
				throw new ArgumentNullException("listener");

			// A new delegate over the same instance and method compares equal to the one added, so
			// this removes the earlier subscription.
			listener.eventMessageReceived -= new xAPListener.MessageReceivedHandler(MessageReceived);
		}

		public virtual void SetPluginHeartbeat(xAPHeartbeat heartbeat)
		{
			// The incoming heartbeat is locked while its Source is read; a null heartbeat throws
			// here. A filter header set by a derived class is aimed at this plugin's own source.
			lock (heartbeat)
			{
				if (m_filter_header != null)
					m_filter_header.Target = new xAPTargetAddress(heartbeat.Source);
			}

			// Locking a null m_heartbeat would throw, so the first assignment takes the unlocked
			// branch.
			if (m_heartbeat != null)
			{
				// This locks the old heartbeat, the object that Source and UpdateAddressSource may
				// be locking at that moment.
				lock (Heartbeat)
				{
					m_heartbeat = heartbeat;
				}
			}
			else
			{
				m_heartbeat = heartbeat;
			}
		}

		public virtual void OnDisplayOutput(xAPDisplayEventArgs event_args)
		{
			if (event_args == null)
				throw new ArgumentNullException("event_args");

			// The handler is copied to a local first so that an unsubscribe between the null check
			// and the call cannot leave it null.
			DisplayOutputHandler handler = eventDisplayOutput;
			if (handler != null)
				handler(this, event_args);
		}

		public void OutputMessage(string event_text, string display_text)
		{
			OutputMessage(event_text, display_text, (xAPDisplayEventTag)null);
		}

		public void OutputMessage(DateTime dt, string event_text, string display_text)
		{
			OutputMessage(dt, event_text, display_text, (xAPDisplayEventTag)null);
		}

		public void OutputMessage(string event_text, string display_text, xAPDisplayEventTag event_tag)
		{
			OutputMessage(DateTime.Now, event_text, display_text, event_tag);
		}

		public void OutputMessage(DateTime dt, string event_text, string display_text, xAPDisplayEventTag event_tag)
		{
			// The values follow the order of PopulateDisplayColumns: date/time, event text, then
			// details.
			object[] columns = new object[3];
			columns[0] = dt;
			columns[1] = event_text;
			columns[2] = display_text;
			xAPDisplayEventArgs event_args = new xAPDisplayEventArgs(columns, event_tag);
			OnDisplayOutput(event_args);
		}

		public void OutputMessage(string event_text, string display_text, xAPDisplayEventTag tag, xAPDisplayEventArgs.EVENT_ICON icon)
		{
			OutputMessage(DateTime.Now, event_text, display_text, tag, icon);
		}

		public void OutputMessage(DateTime dt, string event_text, string display_text, xAPDisplayEventTag tag, xAPDisplayEventArgs.EVENT_ICON icon)
		{
			object[] columns = new object[3];
			columns[0] = dt;
			columns[1] = event_text;
			columns[2] = display_text;
			// This overload sets Icon and Tag on the args after construction instead of passing
			// the tag to the constructor.
			xAPDisplayEventArgs event_args = new xAPDisplayEventArgs(columns);
			event_args.Icon = icon;
			event_args.Tag = tag;
			OnDisplayOutput(event_args);
		}

		public virtual void PopulateInitialisationLog(ArrayList text_lines)
		{
			// The base adds no lines; it only rejects a null list, so overrides calling it get the
			// same check.
			if (text_lines == null)
				throw new ArgumentNullException("text_lines");
		}

		public virtual bool PluginHandlesOwnHeartbeat()
		{
			return false;
		}

		public virtual void PopulateDisplayColumns(ArrayList display_columns)
		{
			if (display_columns == null)
				throw new ArgumentNullException("display_columns");

			// Only the Date/Time column is sized to its longest item; Event and Details use fixed
			// widths of 125 and 255.
			xAPPluginDisplayColumn column = new xAPPluginDisplayColumn("Date/Time", TypeCode.DateTime, HORIZONTAL_ALIGNMENT.CENTRE, xAPPluginDisplayColumn.WIDTH_LONGEST_ITEM_IN_COLUMN);
			display_columns.Add(column);
			column = new xAPPluginDisplayColumn("Event", TypeCode.String, HORIZONTAL_ALIGNMENT.LEFT, 125);
			display_columns.Add(column);
			column = new xAPPluginDisplayColumn("Details", TypeCode.String, HORIZONTAL_ALIGNMENT.LEFT, 255);
			display_columns.Add(column);
		}

		public virtual IPluginProperties GetPluginProperties()
		{
			return null;
		}

		public virtual xAPPluginConfigOptions GetPluginProfile()
		{
			return null;
		}

		public virtual void Start()
		{
		}

		public virtual void Resume()
		{
		}

		public virtual void Abort(object stateInfo)
		{
		}

		public virtual void Abort()
		{
		}

		public virtual void Suspend()
		{
		}

		public virtual void Dispose()
		{
		}
	}
}
