/*
 * Checks the plug-in base in three ways. A plug-in registered on a live listener keeps only the
 * messages its filter header passes, and a filter header compares only the fields it has set.
 * OutputMessage and the display tags give text that a display can show. The class shares a
 * collection with the transport tests, so the loopback fixture runs first and no other test binds
 * the port at the same time.
 */
using System;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Plugins;
using PRINOLOR.xAP.Framework.Transport;
using Xunit;

namespace xAPViewer.Tests
{
    [Collection("xAP port 3639")]
    public class PluginTests
    {
        const string TO_PLUGIN = "xap-header\n{\nv=12\nhop=1\nuid=FF123400\nclass=xAPBSC.cmd\nsource=acme.remote.lounge\ntarget=acme.plugin.*\n}\noutput.state\n{\nstate=on\n}\n";

        /// <summary>
        /// Plays the plug-in author's part: keeps the messages that pass its filter header, which
        /// holds its own address as the target.
        /// </summary>
        class LampPlugin : xAPPluginModuleBase
        {
            public readonly Inbox<xAPMessage> Received = new Inbox<xAPMessage>();

            public LampPlugin()
            {
                m_filter_header = new xAPHeader(xAPHeader.FILTERING.FILTERING);
                xAPHeartbeat heartbeat = new xAPHeartbeat();
                heartbeat.Source = new xAPHeaderSource("acme.plugin.lounge");
                // Setting the heartbeat gives the plug-in acme.plugin.lounge as its address.
                SetPluginHeartbeat(heartbeat);
            }

            protected override void MessageReceived(object sender, xAPMessageEventArgs event_args)
            {
                // Called on the listener's thread, which is why the inbox locks.
                if (FilterHeader.PassesFilter(event_args.Message.Header))
                    Received.Add(event_args.Message);
            }
        }

        [Fact]
        public void PluginGetsTheMessagesThatPassItsFilterOnly()
        {
            // Whether this is a hub or a client depends on whether the default port is free;
            // either one hands messages to the plug-in.
            using (xAPListenerWithHeartbeat listener = xAPListenerPortDetector.CreateConfiguredListener())
            {
                LampPlugin plugin = new LampPlugin();
                plugin.RegisterListenerHandlers(listener);
                listener.Start();

                // The message to another address goes first, so once the matching one has arrived
                // the check below can look for the other.
                xAPSender.ApplicationSender.SendRawMessage(TO_PLUGIN.Replace("acme.plugin.*", "acme.other.lounge"));
                xAPSender.ApplicationSender.SendRawMessage(TO_PLUGIN);

                Assert.NotNull(plugin.Received.Wait(m => m.Header.RawTarget == "acme.plugin.*"));
                Assert.False(plugin.Received.Any(m => m.Header.RawTarget == "acme.other.lounge"));
                Assert.False(plugin.Received.Any(m => m.IsHeartbeat()));
            }
        }

        [Theory]
        [InlineData("target=acme.plugin.*\n", true)]
        [InlineData("target=acme.*.kitchen\n", false)]
        [InlineData("target=acme.plugin.*\n", false, "class=xAPBSC.event")]
        [InlineData("", true)]
        public void FilterHeaderChecksOnlyItsOwnFields(string target_line, bool passes, string filter_class = null)
        {
            xAPHeader filter = new xAPHeader(xAPHeader.FILTERING.FILTERING);
            filter.Target = new xAPTargetAddress("acme.plugin.lounge");
            if (filter_class != null)
                filter.RawClass = filter_class.Substring("class=".Length);
            xAPMessage message = new xAPMessageReader(new xAPRawMessage(TO_PLUGIN.Replace("target=acme.plugin.*\n", target_line))).ReadMessage();

            Assert.Equal(passes, filter.PassesFilter(message.Header));
        }

        [Fact]
        public void DisplayOutputReachesSubscriberAndTagsRenderAsText()
        {
            LampPlugin plugin = new LampPlugin();
            xAPDisplayEventArgs output = null;
            plugin.eventDisplayOutput += (s, e) => output = e;

            // The event is raised before OutputMessage returns, so output is already set below;
            // column 1 holds the text and column 2 the address.
            plugin.OutputMessage("Lamp on", "acme.plugin.lounge", new xAPDisplayEventTextTag("tag text"));

            Assert.Equal("Lamp on", output.Columns[1]);
            Assert.Equal("acme.plugin.lounge", output.Columns[2]);
            Assert.Equal("tag text", output.Tag.ToString());

            xAPMessage message = new xAPMessageReader(new xAPRawMessage(TO_PLUGIN)).ReadMessage();
            Assert.Contains("class=xAPBSC.cmd", new xAPDisplayEventMessageTag(message).ToString());
            Exception error = new InvalidOperationException("lamp failed");
            Assert.Contains("lamp failed", new xAPDisplayEventExceptionTag(error).ToString());
            string with_message = new xAPDisplayEventExceptionMsgTag(error, message).ToString();
            Assert.Contains("lamp failed", with_message);
            Assert.Contains("class=xAPBSC.cmd", with_message);
        }
    }
}
