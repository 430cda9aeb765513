using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PRINOLOR.xAP.Applications.Viewer;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;
using PRINOLOR.xAP.Framework.Windows;
using Xunit;

namespace xAPViewer.Tests
{
	/// <summary>
	/// The viewer's jobs, through MainForm run as the program runs it: a message loop on its own
	/// STA thread, the column scripts beside the exe, the hub on port 3639 (loopback through the
	/// settings), datagrams sent by the framework's own sender.
	/// </summary>
	[Collection("xAP port 3639")]
	public partial class ViewerTests
	{
		const int WAIT_MS = 20000;
		const string LAMP = "xap-header\n{\nv=12\nhop=1\nuid=FF123401\nclass=xAPBSC.event\nsource=acme.lamp.lounge:dimmer\n}\noutput.state\n{\nstate=on\nlevel=50%\n}\n";
		const string HALL = "xap-header\n{\nv=12\nhop=1\nuid=FF223400\nclass=xAPBSC.info\nsource=other.sensor.hall\n}\ninput.state\n{\nstate=off\n}\n";
		const string LAMP_HB = "xap-hbeat\n{\nv=12\nhop=1\nuid=FF123400\nclass=xap-hbeat.alive\nsource=acme.lamp.lounge\ninterval=60\n}\n";

		/// <summary>
		/// The program run on a new STA thread (MainForm's constructor names the thread); Dispose
		/// closes it as File > Exit does. The saved view is removed first unless kept.
		/// </summary>
		sealed class Viewer : IDisposable
		{
			public MainForm Form;
			readonly Thread m_thread;
			Exception m_failure;

			public Viewer(bool keep_view = false)
			{
				if (!keep_view)
				{
					File.Delete(DATA_PATHS.VIEWS_CONFIG_FILE);
				}
				// Each run compiles the column scripts again, as a new process would.
				ColumnClassManager.AssemblyCache.Clear();
				MainForm[] earlier = Application.OpenForms.OfType<MainForm>().ToArray();
				m_thread = new Thread(() =>
				{
					try
					{
						// The program's own Main; it also makes the viewer the entry assembly.
						AppDomain.CurrentDomain.ExecuteAssembly(typeof(MainForm).Assembly.Location);
					}
					catch (Exception ex)
					{
						m_failure = ex;
					}
				});
				m_thread.SetApartmentState(ApartmentState.STA);
				m_thread.Start();
				DateTime end = DateTime.Now.AddMilliseconds(WAIT_MS);
				while ((Form = Application.OpenForms.OfType<MainForm>().Except(earlier).FirstOrDefault()) == null || !Form.IsHandleCreated)
				{
					Assert.Null(m_failure);
					Assert.True(DateTime.Now < end);
					Thread.Sleep(50);
				}
			}

			public T Call<T>(Func<T> f)
			{
				if (!Form.InvokeRequired) return f();
				// Bounded: a UI thread that has ended would never answer.
				IAsyncResult result = Form.BeginInvoke(f);
				Assert.True(result.AsyncWaitHandle.WaitOne(WAIT_MS), "The viewer's UI thread did not answer: " + m_failure);
				return (T)Form.EndInvoke(result);
			}

			public bool Until(Func<bool> condition)
			{
				DateTime end = DateTime.Now.AddMilliseconds(WAIT_MS);
				while (!Call(condition))
				{
					if (DateTime.Now > end) return false;
					Thread.Sleep(50);
				}
				return true;
			}

			public MenuStrip Menu
			{
				get { return (MenuStrip)Form.Controls.Find("mainMenuStrip", true)[0]; }
			}

			/// <summary>
			/// Waits for the listener and the re-enabled menus, the end of start-up.
			/// </summary>
			public Viewer Started()
			{
				Assert.True(Until(() => Form.ListenerState == ViewerState.Started && Menu.Enabled));
				return this;
			}

			public string[] Row(string source)
			{
				return Call(() => Form.EventsGrid.Items.Cast<ListViewItem>()
					.Where(i => i.SubItems.Count > 2 && i.SubItems[2].Text == source)
					.Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray())
					.FirstOrDefault());
			}

			public void Click(string menu_item)
			{
				Call(() => { Find(Menu.Items, menu_item).PerformClick(); return 0; });
			}

			/// <summary>
			/// Clicks the menu item without waiting for it, then waits for the dialogs it opens to
			/// be answered and for the click's handler to end.
			/// </summary>
			public void Answered(string menu_item, params System.Threading.Tasks.Task[] answers)
			{
				IAsyncResult click = Form.BeginInvoke(new Action(() => Find(Menu.Items, menu_item).PerformClick()));
				Assert.True(System.Threading.Tasks.Task.WaitAll(answers, 2 * WAIT_MS));
				Assert.True(click.AsyncWaitHandle.WaitOne(WAIT_MS));
			}

			static ToolStripItem Find(ToolStripItemCollection items, string name)
			{
				return items.OfType<ToolStripMenuItem>()
					.Select(i => i.Name == name ? i : Find(i.DropDownItems, name)).FirstOrDefault(i => i != null);
			}

			/// <summary>
			/// Closes the form as File > Exit does, then takes its handlers off Mono's
			/// Application.Idle, which is shared by every UI thread of the process (a program run
			/// ends its process there).
			/// </summary>
			public void Dispose()
			{
				Form.BeginInvoke(new Action(Form.Close));
				m_thread.Join(WAIT_MS);
				Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form, "Application_Idle");
				Application.Idle -= Form.EventsGrid.OnIdle;
			}
		}

		static void Send(string text)
		{
			xAPSender.ApplicationSender.SendRawMessage(text);
		}

		static IEnumerable<string> Leaves(TreeNode node, string path)
		{
			return node.Nodes.Count == 0 ? new[] { path } :
				node.Nodes.Cast<TreeNode>().SelectMany(n => Leaves(n, path == null ? n.Text : path + "/" + n.Text));
		}

		static TreeNode Node(TreeNode node, params string[] path)
		{
			foreach (string text in path)
			{
				node = node == null ? null : node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
			}
			return node;
		}

		[Fact]
		public void SavedSettingsLeaveTheHeaderSourceValid()
		{
			// Options > OK saves the settings and reads them back; unset parts must stay unset.
			xAPConfig.SetDefaultConfigSource();
			xAPConfig.Reload();
			Assert.True(new xAPHeader().IsValid());
		}

		[Fact]
		public void StartLogsScriptsCompilingThenShowsDefaultColumnsAsHub()
		{
			using (Viewer v = new Viewer())
			{
				HashSet<string> log = new HashSet<string>();
				Assert.True(v.Until(() =>
				{
					log.UnionWith(v.Form.EventsGrid.Items.Cast<ListViewItem>().Select(i => i.Text));
					return v.Form.ListenerState == ViewerState.Started;
				}));
				Assert.Equal(7, log.Count(t => t.StartsWith("Compiling column data '")));
				Assert.Equal(new[] { "Message", "Timestamp", "Source", "Class", "BSC State", "BSC Level", "Body Types" },
					v.Call(() => v.Form.EventsGrid.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray()));
				Assert.EndsWith("(selmeLor Hub)", v.Call(() => v.Form.Text));
			}
		}

		[Fact]
		public void LiveMessagesGiveRowsDeviceNodesAndCounts()
		{
			using (Viewer v = new Viewer().Started())
			{
				Send(LAMP);
				Send(HALL);
				Assert.True(v.Until(() => v.Form.MessageTotalPanel.Text == "Total:  2"));
				Assert.Equal(new[] { "xap-header", "acme.lamp.lounge:dimmer", "xAPBSC.event", "on", "50%", "output.state" },
					v.Row("acme.lamp.lounge:dimmer").Where((text, i) => i != 1));
				Assert.Equal(new[] { "xap-header", "other.sensor.hall", "xAPBSC.info", "off", "", "input.state" },
					v.Row("other.sensor.hall").Where((text, i) => i != 1));
				Assert.Equal(new[] { "acme/lamp/lounge/dimmer", "other/sensor/hall" },
					v.Call(() => Leaves(v.Form.DevicesTree.RootNode, null).OrderBy(p => p).ToArray()));
				Assert.Equal(new[] { "Devices: 2", "Subs:  1" },
					v.Call(() => new[] { v.Form.DevicesPanel.Text, v.Form.SubaddressPanel.Text }));
				Assert.True(v.Until(() => v.Form.MessageRatePanel.Text.EndsWith("/min")));
			}
		}

		[Fact]
		public void HeartbeatPulsesItsDeviceAndBadDatagramsGetTheirRows()
		{
			using (Viewer v = new Viewer().Started())
			{
				Send(LAMP_HB);
				Func<TreeNode> lounge = () => Node(v.Form.DevicesTree.RootNode, "acme", "lamp", "lounge");
				Assert.True(v.Until(() => lounge() != null && lounge().ImageIndex == 5));
				Assert.True(v.Until(() => lounge().ImageIndex == 4));
				Assert.Equal("xap-hbeat", v.Row("acme.lamp.lounge")[0]);

				Send("xap-header\n{\nv=12\nhop=1\n");
				Send("not an xAP payload");
				Assert.True(v.Until(() => v.Form.EventsGrid.Items.Cast<ListViewItem>().Select(i => i.Text)
					.Intersect(new[] { "Invalid message", "Unrecognised message" }).Count() == 2));
			}
		}

		[Fact]
		public void PauseDropsNewRowsAndStartResumesThem()
		{
			using (Viewer v = new Viewer().Started())
			{
				v.Click("menuToolsPauseListening");
				Send("not an xAP payload");
				Send(LAMP);
				// The total counts on while paused, after the dropped rows would have been posted.
				Assert.True(v.Until(() => v.Form.MessageTotalPanel.Text == "Total:  1"));
				Assert.Equal(0, v.Call(() => v.Form.EventsGrid.Items.Cast<ListViewItem>().Count(i => i.Tag != null)));

				v.Click("menuToolsStartListening");
				Send(LAMP);
				Assert.True(v.Until(() => v.Form.EventsGrid.Items.Cast<ListViewItem>().Count(i => i.Tag != null) == 1));
			}
		}

		[Fact]
		public void ClosingSavesTheViewAndTheNextStartRestoresIt()
		{
			using (Viewer v = new Viewer().Started())
			{
				v.Call(() => { v.Form.EventsGrid.Columns[2].Width = 333; v.Form.EventsGrid.Columns.RemoveAt(6); return 0; });
			}
			using (Viewer v = new Viewer(true).Started())
			{
				Assert.Equal(new[] { "Message", "Timestamp", "Source", "Class", "BSC State", "BSC Level" },
					v.Call(() => v.Form.EventsGrid.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray()));
				Assert.Equal(333, v.Call(() => v.Form.EventsGrid.Columns[2].Width));
			}

			// A saved column whose type is no longer registered is dropped: the cells stay under
			// their headers.
			EventsListSettings view = new EventsListSettings();
			foreach (string column in new[] { "Message", "Gone", "Source" })
				view.Columns.Add(new ColumnSettings(column, 50, column, HorizontalAlignment.Left));
			using (Stream file = File.Create(DATA_PATHS.VIEWS_CONFIG_FILE))
				new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, view);
			using (Viewer v = new Viewer(true).Started())
			{
				Send(LAMP);
				Func<ListViewItem> lamp = () => v.Form.EventsGrid.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Tag != null);
				Assert.True(v.Until(() => lamp() != null));
				Assert.Equal(new[] { "xap-header", "acme.lamp.lounge:dimmer" },
					v.Call(() => lamp().SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray()));
			}
		}

		[Fact]
		public void AtTheHistoryLimitTheOldestRowGoesWithTheHubRowsAboveIt()
		{
			int max = xAPEventsGridConfigOptions.MaximumMessagesToKeep;
			bool unlimited = xAPEventsGridConfigOptions.UnlimitedMessagesToKeep;
			using (Viewer v = new Viewer().Started())
			{
				try
				{
					xAPEventsGridConfigOptions.MaximumMessagesToKeep = 2;
					xAPEventsGridConfigOptions.UnlimitedMessagesToKeep = false;
					Send(v.Call(() => v.Form.Listener.Heartbeat.ToString()));
					Assert.True(v.Until(() => Sources(v).Contains("Hub heartbeat")));
					Send(LAMP);
					Send(HALL);
					Send(LAMP);
					// The hub's own heartbeats may echo at any time; they are rows only.
					Assert.True(v.Until(() => Sources(v).Where(s => s != "Hub heartbeat").SequenceEqual(new[] { "other.sensor.hall", "acme.lamp.lounge:dimmer" })));
				}
				finally
				{
					xAPEventsGridConfigOptions.MaximumMessagesToKeep = max;
					xAPEventsGridConfigOptions.UnlimitedMessagesToKeep = unlimited;
				}
			}
		}

		[Fact]
		public void AListenerThatCannotStartShowsItsErrorWhileTheWindowAnswers()
		{
			string mode = selmeLor.Properties.Settings.Default.HubMode;
			// The port is taken, and the settings ask for the hub.
			using (xAPListenerWithHeartbeat hub = xAPListenerPortDetector.CreateConfiguredListener())
			{
				selmeLor.Properties.Settings.Default["HubMode"] = "HUB";
				try
				{
					using (Viewer v = new Viewer())
					{
						string text;
						do
						{
							DateTime asked = DateTime.Now;
							text = v.Call(() => v.Form.MessageBar.Text);
							Assert.True(DateTime.Now - asked < TimeSpan.FromSeconds(5), "The window did not answer while starting");
						}
						while (!text.Contains("in use"));
						// Start-up ends with the menus enabled and no listener.
						Assert.True(v.Until(() => v.Menu.Enabled && v.Form.MessageBar.Text == ""));
						Assert.Equal(ViewerState.Starting, v.Call(() => v.Form.ListenerState));
					}
				}
				finally
				{
					selmeLor.Properties.Settings.Default["HubMode"] = mode;
				}
			}
		}
	}
}
