/*
 * Drives the running viewer's main form as a user would: each test starts a Viewer, sends wire
 * messages, clicks menu items and waits with Until for the form to change. Because the dialogs are
 * modal, Answer polls Application.OpenForms from a worker task for the expected form and presses
 * its button by text through Invoke; Answered is given those tasks with the menu item's name.
 * Settings and static options a test changes are restored in finally blocks, and history files go
 * to one temp folder that is emptied first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PRINOLOR.xAP.Applications.Viewer;
using PRINOLOR.xAP.Applications.Viewer.Dialogs;
using PRINOLOR.xAP.Applications.Viewer.Properties;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Windows;
using Xunit;

namespace xAPViewer.Tests
{
	/// <summary>
	/// The viewer's menus and dialogs, driven as a user drives them: menu items clicked, modal
	/// dialogs answered with their own buttons from another thread.
	/// </summary>
	public partial class ViewerTests
	{
		/// <summary>
		/// Depth-first: each child followed by all its descendants, so buttons nested in panels are
		/// found too.
		/// </summary>
		static IEnumerable<Control> All(Control c)
		{
			return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));
		}

		/// <summary>
		/// Once a form that <paramref name="which"/> picks is shown, runs <paramref name="act"/> on it
		/// and presses its button with the given text (on the form's own thread).
		/// </summary>
		static Task Answer(Func<Form, bool> which, string button, Action<Form> act = null)
		{
			return Task.Run(() =>
			{
				// Polls every 50 ms until WAIT_MS has passed, then fails the task with the named
				// button in the message.
				DateTime end = DateTime.Now.AddMilliseconds(WAIT_MS);
				Form f;
				// OpenForms is copied with ToArray before searching, as the UI thread may open or
				// close forms meanwhile; only visible forms count, so one still being set up is
				// skipped.
				while ((f = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(k => which(k) && k.Visible)) == null)
				{
					Assert.True(DateTime.Now < end, "no dialog for " + button);
					Thread.Sleep(50);
				}
				f.Invoke(new Action(() =>
				{
					if (act != null) act(f);
					// Button texts are compared with '&' removed, so a mnemonic text such as
					// '&Save' matches 'Save'; First throws when no button matches.
					All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
				}));
			});
		}

		/// <summary>
		/// File > Save with the given choice (none when the dialog does not ask), into the given file.
		/// </summary>
		static void Save(Viewer v, string file, string choice)
		{
			// Points the save dialog at the target folder and name and clears the message bar, so
			// the success text awaited below can only come from this save.
			v.Call(() => { v.Form.SaveHistoryDialog.InitialDirectory = Path.GetDirectoryName(file); v.Form.SaveHistoryDialog.FileName = Path.GetFileName(file); return v.Form.MessageBar.Text = ""; });
			// Two answers: the choice dialog first, with the named radio button checked and OK
			// pressed, then the file dialog's Save.
			v.Answered("menuFileSave", Answer(f => f is ChooseSaveItemsDialog, "OK", f => ((RadioButton)All(f).First(k => k.Text == choice)).Checked = true),
				Answer(f => f.GetType().Name == "DialogForm", "Save"));
			Assert.True(v.Until(() => v.Form.MessageBar.Text == "Message history was successfully saved."));
		}

		static void Open(Viewer v, string file, params Task[] answers)
		{
			v.Call(() => { v.Form.LoadHistoryDialog.InitialDirectory = Path.GetDirectoryName(file); return v.Form.LoadHistoryDialog.FileName = Path.GetFileName(file); });
			// Answers given by the caller, such as a message box after a failed load, run
			// alongside the file dialog's Open press.
			v.Answered("menuFileOpen", answers.Concat(new[] { Answer(f => f.GetType().Name == "DialogForm", "Open") }).ToArray());
		}

		/// <summary>
		/// The text of a message box (Mono's box draws it, so it is one of the form's own strings).
		/// </summary>
		static string Said(Form box)
		{
			// Joins the values of every private string instance field of the box's own type with
			// newlines; callers only use Contains, so extra strings such as the caption do no
			// harm.
			return string.Join("\n", box.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));
		}

		static string[] Sources(Viewer v)
		{
			// Rows with more than two subitems give the third column, the source; shorter rows,
			// like the hub heartbeat echo, give their first text.
			return v.Call(() => v.Form.EventsGrid.Items.Cast<ListViewItem>().Select(i => i.SubItems.Count > 2 ? i.SubItems[2].Text : i.Text).ToArray());
		}

		[Fact]
		public void SaveWritesTheMessagesOfTheSelectionOrDeviceViewAndOpenReadsThemBack()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "viewer-tests")).FullName;
			// Emptied first, so files left by an earlier run can't satisfy the loads below.
			Array.ForEach(Directory.GetFiles(dir), File.Delete);
			using (Viewer v = new Viewer().Started())
			{
				// The hub's own heartbeat echo gives a row without a message.
				string own = v.Call(() => v.Form.Listener.Heartbeat.ToString());
				Send(LAMP);
				Send(HALL);
				Send(own);
				// Waits until the hall row has arrived and the echo row is last, so SelectAll
				// covers all three.
				Assert.True(v.Until(() => Sources(v).Contains("other.sensor.hall") && Sources(v).Last() == "Hub heartbeat"));
				v.Click("menuEditSelectAll");
				// Only two messages are written, as the echo row has no message behind it.
				Save(v, Path.Combine(dir, "selection.xvw"), "Selected messages");

				// Selecting that device narrows the view to its rows; a new echo still shows up.
				v.Call(() => v.Form.DevicesTree.SelectedNode = Node(v.Form.DevicesTree.RootNode, "other"));
				Send(own);
				Assert.True(v.Until(() => Sources(v).SequenceEqual(new[] { "other.sensor.hall", "Hub heartbeat" })));
				Save(v, Path.Combine(dir, "device.xvw"), "Messages in the current view");

				// Opening replaces the list and the device tree with the file's content, here the
				// single hall message.
				Open(v, Path.Combine(dir, "device.xvw"));
				Assert.True(v.Until(() => v.Form.MessageBar.Text == "Loaded 1 messages from file."));
				Assert.True(v.Until(() => Sources(v).SequenceEqual(new[] { "other.sensor.hall" })));
				Open(v, Path.Combine(dir, "selection.xvw"));
				Assert.True(v.Until(() => v.Form.MessageBar.Text == "Loaded 2 messages from file." && Sources(v).Length == 2));
				Assert.Equal(new[] { "acme/lamp/lounge/dimmer", "other/sensor/hall" },
					v.Call(() => Leaves(v.Form.DevicesTree.RootNode, null).OrderBy(p => p).ToArray()));

				// Bare wire text, not saved history, so the load fails and its message box text is
				// captured through Said.
				File.WriteAllText(Path.Combine(dir, "other.xvw"), LAMP);
				string said = null;
				Open(v, Path.Combine(dir, "other.xvw"), Answer(f => f.GetType().Name == "MessageBoxForm", "OK", f => said = Said(f)));
				Assert.Contains("Message history load failed:", said);
			}
		}
		[Fact]
		public void HubHeartbeatEchoGivesARowUnlessItsOptionIsOff()
		{
			using (Viewer v = new Viewer().Started())
			{
				string own = v.Call(() => v.Form.Listener.Heartbeat.ToString());
				Func<int> echoes = () => Sources(v).Count(s => s == "Hub heartbeat");
				int n = echoes();
				Send(own);
				Assert.True(v.Until(() => echoes() > n));
				// A static flag other tests read, so it is switched back in finally.
				xAPEventsGridConfigOptions.FilterHubHeartbeatEcho = false;
				try
				{
					n = echoes();
					Send(own);
					// LAMP follows the echo as a marker: once its row shows, the echo would have
					// shown too.
					Send(LAMP);
					Assert.True(v.Until(() => Sources(v).Contains("acme.lamp.lounge:dimmer")));
					Assert.Equal(n, echoes());
				}
				finally
				{
					xAPEventsGridConfigOptions.FilterHubHeartbeatEcho = true;
				}
			}
		}

		[Fact]
		public void ColumnSelectorDropsUncheckedColumnsAndShowsTheNewOrder()
		{
			using (Viewer v = new Viewer().Started())
			{
				v.Answered("menuToolsColumnSelector", Answer(f => f is ColumnSelector, "OK", f =>
				{
					CheckedListBox list = All(f).OfType<CheckedListBox>().Single();
					// The columns checked by default, in their listed order.
					Assert.Equal(new[] { "Message", "Timestamp", "Source", "Class", "BSC State", "BSC Level", "Body Types" },
						Enumerable.Range(0, list.Items.Count).Where(list.GetItemChecked).Select(i => list.Items[i].ToString()));
					// "Class" dragged above "Source", "BSC State" unchecked.
					object column = list.Items[3];
					// Moves 'Class' from index 3 to 2, above 'Source', keeps it checked, then
					// unchecks index 4, which after the move holds 'BSC State'.
					list.Items.RemoveAt(3);
					list.Items.Insert(2, column);
					list.SetItemChecked(2, true);
					list.SetItemChecked(4, false);
				}));
				Assert.Equal(new[] { "Message", "Timestamp", "Class", "Source", "BSC Level", "Body Types" },
					v.Call(() => v.Form.EventsGrid.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray()));

				// With every column unchecked, the messages kept give no rows and the rebuild goes on
				// to the entries after them.
				Send(LAMP);
				// A non-xAP payload also becomes a history entry, so the history reaches two
				// entries.
				Send("not an xAP payload");
				Assert.True(v.Until(() => v.Form.EventsGrid.MessageHistory.Count == 2));
				v.Answered("menuToolsColumnSelector", Answer(f => f is ColumnSelector, "OK", f =>
				{
					CheckedListBox list = All(f).OfType<CheckedListBox>().Single();
					for (int i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, false);
				}));
				Assert.Equal(0, v.Call(() => v.Form.EventsGrid.Columns.Count));
				// With no columns the LAMP entry gives no row, but the unrecognised payload after
				// it still does.
				Assert.Equal(new[] { "Unrecognised message" }, v.Call(() => v.Form.EventsGrid.Items.Cast<ListViewItem>().Select(i => i.Text).Where(t => t != "Hub heartbeat").ToArray()));
			}
		}

		[Fact]
		public void OptionsStoreTheSettingsTheHeartbeatFollowsAndBadInputIsRefused()
		{
			bool tray = Settings.Default.MinimizeToSystemTray;
			using (Viewer v = new Viewer().Started())
			{
				// Kept so the finally block can restore the instance name the test changes.
				string instance = v.Call(() => xAPConfig.Settings.HeaderSourceInstance);
				Func<string, string, Task> options = (name, interval) => Answer(f => f is ToolsOptions, "OK", f =>
				{
					// Controls are found by name anywhere in the dialog, since they sit inside
					// containers.
					f.Controls.Find("textInstance", true)[0].Text = name;
					f.Controls.Find("textInterval", true)[0].Text = interval;
					((CheckBox)f.Controls.Find("checkMinimiseToTray", true)[0]).Checked = !tray;
				});
				try
				{
					v.Answered("menuToolsOptions", options("bench", "30"));
					Assert.Equal(!tray, Settings.Default.MinimizeToSystemTray);
					// The heartbeat takes the new instance name and interval without a restart.
					Assert.Equal("selmeLor.Viewer.bench 30", v.Call(() => v.Form.Listener.Heartbeat.RawSource + " " + v.Form.Listener.Heartbeat.Interval));

					string said = null;
					// The refused input keeps the dialog open until it is cancelled.
					v.Answered("menuToolsOptions", options("bench", "0"), Answer(f => f.GetType().Name == "MessageBoxForm", "OK", f => said = Said(f))
						.ContinueWith(box => { box.Wait(); Answer(f => f is ToolsOptions, "Cancel").Wait(); }));
					// Interval 0 is refused and the heartbeat keeps the 30 set earlier.
					Assert.Contains("heartbeat interval must be", said);
					Assert.Equal(30, v.Call(() => v.Form.Listener.Heartbeat.Interval));
				}
				finally
				{
					// Restores instance and an interval of 60, then reloads the config so the
					// heartbeat follows.
					v.Call(() => { xAPConfig.Settings.HeaderSourceInstance = instance; xAPConfig.Settings.HeartbeatInterval = 60; xAPConfig.Reload(); return 0; });
					Settings.Default.MinimizeToSystemTray = tray;
					Settings.Default.Save();
				}
			}
		}

		[Fact]
		public void ResendSendsTheSelectedMessageAgain()
		{
			using (Viewer v = new Viewer().Started())
			{
				Send(LAMP);
				Assert.True(v.Until(() => Sources(v).Contains("acme.lamp.lounge:dimmer")));
				// Picks the first row that carries a message, skipping echo rows with a null Tag.
				v.Call(() => v.Form.EventsGrid.Items.Cast<ListViewItem>().First(i => i.Tag != null).Selected = true);
				v.Click("menuToolsResend");
				// The resent message comes back through the listener as a second row with the same
				// source.
				Assert.True(v.Until(() => Sources(v).Count(s => s == "acme.lamp.lounge:dimmer") == 2));
			}
		}

		[Fact]
		public void DeviceMenuFilteringTabAndClassBoxesChangeWhichRowsShow()
		{
			using (Viewer v = new Viewer().Started())
			{
				Send(LAMP);
				Send(HALL);
				// The heartbeat adds a row under the bare source, alongside the dimmer subaddress
				// event.
				Send(LAMP_HB);
				Func<string> rows = () => string.Join(" ", Sources(v).Where(s => s != "Hub heartbeat").OrderBy(s => s));
				Assert.True(v.Until(() => rows() == "acme.lamp.lounge acme.lamp.lounge:dimmer other.sensor.hall"));
				// Selects the node at the slash-separated path, or the root when null, then clicks
				// the named context menu item if one is given.
				Action<string, string> device = (path, item) => v.Call(() =>
				{
					v.Form.DevicesTree.SelectedNode = path == null ? v.Form.DevicesTree.RootNode : Node(v.Form.DevicesTree.RootNode, path.Split('/'));
					if (item != null) v.Form.DevicesTree.TreeItemContextMenu.Items[item].PerformClick();
					return 0;
				});
				// As the filter text below shows, one Allow Messages click leaves this device at
				// 'no messages' and two Allow Heartbeats clicks end at 'show heartbeats'.
				device("acme", "menuItemAllowMessages");
				device("acme", "menuItemAllowHeartbeats");
				device("acme", "menuItemAllowHeartbeats");
				// Reselecting the root shows all devices again, now through the filter.
				device(null, null);
				Assert.Equal("acme.lamp.lounge other.sensor.hall", rows());

				// The Filtering tab lists the filter, each phrase in its colour.
				RichTextBox box = v.Call(() => (RichTextBox)v.Form.Controls.Find("richTextBox1", true)[0]);
				v.Call(() =>
				{
					// The Filtering tab's control is the rich text box's great-grandparent; index
					// 1 is that tab.
					TabControl tabs = (TabControl)box.Parent.Parent.Parent;
					tabs.SelectedIndex = 1;
					// After selecting the tab, its protected OnClick is invoked through
					// reflection.
					return typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tabs, new object[] { EventArgs.Empty });
				});
				Assert.Equal("acme - no messages, show heartbeats", v.Call(() => box.Text));
				Func<int, int> colour = at => v.Call(() => { box.Select(at, 1); return box.SelectionColor.ToArgb(); });
				// Offset 7 lies in 'no messages' (red), 18 is the comma between phrases (default
				// colour), 20 begins 'show heartbeats' (green).
				Assert.Equal(new[] { System.Drawing.Color.Red, box.ForeColor, System.Drawing.Color.Green }.Select(c => c.ToArgb()), new[] { colour(7), colour(18), colour(20) });

				device("acme", "menuItemResetFilters");
				device(null, null);
				Assert.Equal("acme.lamp.lounge acme.lamp.lounge:dimmer other.sensor.hall", rows());
				// Ignoring all other devices hides every row but this device's.
				device("other", "menuItemIgnoreAllOtherDevices");
				device(null, null);
				Assert.Equal("other.sensor.hall", rows());
				device(null, "menuItemResetFilters");
				// The root's reset clears that filter first; forgetting the device then removes
				// its rows as well.
				device("acme", "menuItemForgetDevice");
				device(null, null);
				Assert.Equal("other.sensor.hall", rows());

				// Class boxes apply to later messages; an invalid expression turns red.
				ComboBox show = v.Call(() => (ComboBox)v.Form.Controls.Find("ClassFilterRegexCombo", true)[0]);
				// The class box only applies to later messages: the new LAMP is hidden while the
				// older hall row stays, giving two hall rows.
				v.Call(() => show.Text = "info");
				Send(LAMP);
				Send(HALL);
				Assert.True(v.Until(() => rows() == "other.sensor.hall other.sensor.hall"));
				// 'info[' is not a valid regular expression, so the box's text turns red.
				Assert.Equal(System.Drawing.Color.Red, v.Call(() => { show.Text = "info["; return show.ForeColor; }));
			}
		}
		[Fact]
		public void EditCopiesCutsDeletesSelectsAllClearsAndViewsMessages()
		{
			using (Viewer v = new Viewer().Started())
			{
				Send(LAMP);
				Send(HALL);
				Assert.True(v.Until(() => Sources(v).Contains("other.sensor.hall")));
				// Finds a row by its source column and selects it, adding to any selection already
				// made.
				Func<string, bool> select = source => v.Call(() => v.Form.EventsGrid.Items.Cast<ListViewItem>().First(i => i.SubItems.Count > 2 && i.SubItems[2].Text == source).Selected = true);
				select("acme.lamp.lounge:dimmer");
				v.Click("menuEditCopy");
				// Copy places the message's wire text, trimmed, on the clipboard.
				Assert.Equal(LAMP.Trim(), v.Call(() => Clipboard.GetText()));
				// The selection is cleared first, so only the hall row is cut.
				v.Call(() => { v.Form.EventsGrid.SelectedItems.Clear(); return select("other.sensor.hall"); });
				v.Click("menuEditCut");
				Assert.Equal(HALL.Trim(), v.Call(() => Clipboard.GetText()));
				Assert.DoesNotContain("other.sensor.hall", Sources(v));

				v.Click("menuEditSelectAll");
				Assert.Equal(Sources(v).Length, v.Call(() => v.Form.EventsGrid.SelectedItems.Count));
				v.Click("menuEditDelete");
				Assert.Empty(Sources(v));
				Send(LAMP);
				Assert.True(v.Until(() => Sources(v).Contains("acme.lamp.lounge:dimmer")));
				v.Click("menuEditClearAll");
				// Clear All empties both the visible rows and the kept history.
				Assert.Equal(new[] { 0, 0 }, v.Call(() => new[] { v.Form.EventsGrid.Items.Count, v.Form.EventsGrid.MessageHistory.Count }));

				Send(LAMP);
				Assert.True(v.Until(() => Sources(v).Contains("acme.lamp.lounge:dimmer")));
				select("acme.lamp.lounge:dimmer");
				v.Click("menuEditViewMessage");
				Assert.True(v.Until(() => Application.OpenForms.OfType<MessageView>().Any(f => f.Visible)));
				// Closes every MessageView so later tests don't find it.
				v.Call(() => { Application.OpenForms.OfType<MessageView>().ToList().ForEach(f => f.Close()); return 0; });
			}
		}

		[Fact]
		public void HelpShowsAboutStartsEachLinkAndTheTrayIconHidesAndRestores()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "viewer-tests")).FullName;
			using (Viewer v = new Viewer().Started())
			{
				string said = null;
				v.Answered("menuHelpAbout", Answer(f => f is About, "OK", f => said = All(f).OfType<Label>().Single().Text));
				Assert.Equal("xAP Message Viewer\nVersion 1.0.0.0\n\nShows the devices, messages and heartbeats of an xAP network", said);

				// No browser here: each address is pointed at a script that notes it was started.
				foreach (string[] link in new[] { new[] { "xAPOnTheWebToolStripMenuItem", "XAP_AUTOMATION_ORG" },
					new[] { "menuHelpxAPFramework", "XAP_FRAMEWORK_NET" }, new[] { "menuHelpLearnMore", "XAP_PRESENTATION" },
					new[] { "menuHelpAboutMailingList", "XAP_MAILING_LIST" }, new[] { "menuHelpAppUpdates", "APP_UPDATES" } })
				{
					// Public static fields, inherited ones included; each is saved, pointed at the
					// script and restored in finally.
					System.Reflection.FieldInfo address = typeof(URLs).GetField(link[1], System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy);
					object web = address.GetValue(null);
					string script = Path.Combine(dir, link[1]);
					// The script creates a marker file beside itself, which the wait below looks
					// for.
					File.WriteAllText(script, "#!/bin/sh\ntouch \"$0.started\"\n");
					// Made executable and waited on, so the click can start it at once.
					System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
					address.SetValue(null, script);
					try
					{
						v.Click(link[0]);
						Assert.True(v.Until(() => File.Exists(script + ".started")), link[0]);
					}
					finally
					{
						address.SetValue(null, web);
					}
				}

				// Minimised with "Minimise to System Tray" on, the window hides behind the tray icon;
				// double-clicking the icon brings it back.
				bool tray = Settings.Default.MinimizeToSystemTray;
				Settings.Default.MinimizeToSystemTray = true;
				try
				{
					const System.Reflection.BindingFlags HIDDEN = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
					// The tray icon is a private field, read through reflection.
					NotifyIcon icon = (NotifyIcon)typeof(MainForm).GetField("m_notifyicon", HIDDEN).GetValue(v.Form);
					// Hands the message to the form's protected WndProc through reflection, built
					// on the form's own handle, so the form's own minimise handling runs.
					v.Call(() => typeof(MainForm).GetMethod("WndProc", HIDDEN).Invoke(v.Form, new object[] { Message.Create(v.Form.Handle, 0x112, (IntPtr)0xF020, IntPtr.Zero) }));
					Assert.Equal(new[] { false, true }, v.Call(() => new[] { v.Form.Visible, icon.Visible }));
					// Raising the icon's protected OnDoubleClick fires its DoubleClick handlers,
					// which restore the window.
					v.Call(() => typeof(NotifyIcon).GetMethod("OnDoubleClick", HIDDEN).Invoke(icon, new object[] { EventArgs.Empty }));
					Assert.Equal(new[] { true, false }, v.Call(() => new[] { v.Form.Visible, icon.Visible }));
				}
				finally
				{
					// Restored even on failure, because the setting is shared with other tests.
					Settings.Default.MinimizeToSystemTray = tray;
				}
			}
		}
	}
}
