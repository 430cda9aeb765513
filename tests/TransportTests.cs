using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;
using Xunit;

namespace xAPViewer.Tests
{
    /// <summary>
    /// Points the transport at this machine through the settings before any transport class is
    /// touched, and refuses to go on if the broadcast address is not loopback.
    /// </summary>
    public class LoopbackSettingsFixture
    {
        public LoopbackSettingsFixture()
        {
            // The network properties are get-only, so the values are written into the shared
            // instance through the indexer before the transport reads them.
            selmeLor.Properties.Settings.Default["BroadcastIP"] = "127.0.0.1";
            selmeLor.Properties.Settings.Default["ListeningIP"] = "127.0.0.1";
            if (!IPAddress.IsLoopback(xAPTransportInfo.GetBroadcastIP()) || !IPAddress.IsLoopback(xAPTransportInfo.GetListeningIP()))
                throw new InvalidOperationException("The transport does not point at loopback");
        }
    }

    /// <summary>
    /// Collects the events of interest; Wait gives the first one that matches within the bound.
    /// </summary>
    internal class Inbox<T>
    {
        /// <summary>
        /// Guarded by locking the list itself, which is also the monitor that Wait sleeps on.
        /// </summary>
        readonly List<T> m_items = new List<T>();

        public void Add(T item)
        {
            lock (m_items) { m_items.Add(item); Monitor.PulseAll(m_items); }
        }

        public T Wait(Predicate<T> match)
        {
            // The deadline is fixed at the start, so wake-ups for items that do not match never
            // stretch the wait past five seconds.
            DateTime end = DateTime.Now.AddMilliseconds(5000);
            lock (m_items)
            {
                while (true)
                {
                    T found = m_items.Find(match);
                    if (found != null) return found;
                    TimeSpan left = end - DateTime.Now;
                    // Monitor.Wait gives up the lock while sleeping and returns false when time
                    // runs out. The final Find then gives default(T), which is null for the event
                    // types here, unless a match arrived in the meantime.
                    if (left <= TimeSpan.Zero || !Monitor.Wait(m_items, left)) return m_items.Find(match);
                }
            }
        }

        public bool Any(Predicate<T> match)
        {
            // Looks once without waiting, so it sees only the items already added.
            lock (m_items) { return m_items.Exists(match); }
        }
    }

    /// <summary>
    /// Ties the fixture to the collection: xUnit builds one LoopbackSettingsFixture for every class
    /// in it and runs those classes one after another.
    /// </summary>
    [CollectionDefinition("xAP port 3639")]
    public class Port3639Collection : ICollectionFixture<LoopbackSettingsFixture> { }

    [Collection("xAP port 3639")]
    public class TransportTests
    {
        const string LAMP_EVENT = "xap-header\n{\nv=12\nhop=1\nuid=FF123401\nclass=xAPBSC.event\nsource=acme.lamp.lounge:dimmer\n}\noutput.state\n{\nstate=on\n}\n";

        static bool IsLamp(xAPMessageEventArgs e)
        {
            return e.Message.Header.RawSource == "acme.lamp.lounge:dimmer";
        }

        [Fact]
        public void PortDetectorGivesHubWhenPortIsFreeAndClientWhenTaken()
        {
            // The first listener finds the default port free and becomes the hub; the second finds
            // it taken and becomes a client on another loopback port.
            using (xAPListenerWithHeartbeat first = xAPListenerPortDetector.CreateConfiguredListener())
            using (xAPListenerWithHeartbeat second = xAPListenerPortDetector.CreateConfiguredListener())
            {
                Assert.IsType<xAPHubListener>(first);
                Assert.Equal(xAPInfo.DEFAULT_XAP_PORT, first.LocalEndPoint.Port);
                Assert.IsType<xAPHubClientListener>(second);
                Assert.True(IPAddress.IsLoopback(second.LocalEndPoint.Address));
            }
        }

        [Fact]
        public void HubClassifiesDatagramsAndGoesOnAfterAHandlerFails()
        {
            using (xAPHubListener hub = new xAPHubListener())
            {
                Inbox<xAPMessageEventArgs> messages = new Inbox<xAPMessageEventArgs>();
                Inbox<xAPInvalidMessageEventArgs> invalid = new Inbox<xAPInvalidMessageEventArgs>();
                Inbox<xAPListenerErrorEventArgs> errors = new Inbox<xAPListenerErrorEventArgs>();
                Inbox<xAPUnknownMessageEventArgs> unknown = new Inbox<xAPUnknownMessageEventArgs>();
                hub.eventUnfilteredMessageReceived += (s, e) => messages.Add(e);
                hub.eventInvalidMessage += (s, e) => invalid.Add(e);
                hub.eventListenerError += (s, e) => errors.Add(e);
                // This handler throws, so the hub must report the exception as a listener error
                // and still process the datagrams that follow.
                hub.eventUnknownMessage += (s, e) => { unknown.Add(e); throw new InvalidOperationException("handler failed"); };
                hub.Start();

                xAPSender sender = xAPSender.ApplicationSender;
                // Four datagrams, one per outcome: a non-xAP payload, a header cut short, a header
                // that parses but fails validation, and a valid event.
                sender.SendRawMessage("not an xAP payload");
                sender.SendRawMessage("xap-header\n{\nv=12\nhop=1\n");
                sender.SendRawMessage("xap-header\n{\nv=12\nhop=1\nclass=xAPBSC.event\n}\n");
                sender.SendRawMessage(LAMP_EVENT);

                Assert.NotNull(unknown.Wait(e => e.Message == "not an xAP payload"));
                Assert.NotNull(errors.Wait(e => e.Error.Message == "handler failed"));
                // A parse failure carries the reader's exception and the raw text; a message that
                // parses but is invalid comes with a null Error.
                xAPInvalidMessageEventArgs broken = invalid.Wait(e => e.Error is PRINOLOR.xAP.Framework.xAPMessageReaderException);
                Assert.Equal("xap-header\n{\nv=12\nhop=1\n", broken.Message);
                Assert.NotNull(invalid.Wait(e => e.Error == null && e.Message.Contains("class=xAPBSC.event")));
                xAPMessageEventArgs lamp = messages.Wait(IsLamp);
                Assert.Equal("on", lamp.Message.Body.GetBlock("output.state")["state"].Value);
                // From is the sender's own socket address, so its port matches the sender's local
                // port.
                Assert.Equal(sender.LocalIPEndPoint.Port, lamp.From.Port);
                Assert.True(IPAddress.IsLoopback(lamp.From.Address));
            }
        }

        [Fact]
        public void HubClientRegistersGetsForwardedMessagesAndDisconnectsOnStop()
        {
            using (xAPHubListener hub = new xAPHubListener())
            {
                Inbox<xAPHubConnectionEventArgs> connected = new Inbox<xAPHubConnectionEventArgs>();
                Inbox<xAPHubDisconnectionEventArgs> disconnected = new Inbox<xAPHubDisconnectionEventArgs>();
                hub.eventHubClientConnected += (s, e) => connected.Add(e);
                hub.eventHubClientDisconnected += (s, e) => disconnected.Add(e);
                hub.Start();

                xAPHubClientListener client = new xAPHubClientListener();
                int client_port = client.LocalEndPoint.Port;
                Inbox<xAPMessageEventArgs> forwarded = new Inbox<xAPMessageEventArgs>();
                client.eventUnfilteredMessageReceived += (s, e) => forwarded.Add(e);
                try
                {
                    client.Start();
                    // The client's heartbeat reaches the hub, which raises the connection event
                    // with that heartbeat; its port field identifies this client.
                    Assert.NotNull(connected.Wait(e => ((xAPHeartbeat)e.Message.Header).Port == client_port));
                    Assert.Equal(1, hub.ClientsConnected);

                    xAPSender.ApplicationSender.SendRawMessage(LAMP_EVENT);
                    // The client listens on its own port, so the event reaches it only if the hub
                    // forwards it.
                    Assert.NotNull(forwarded.Wait(IsLamp));
                }
                finally
                {
                    // Disposing stops the client, and the hub then drops it, raising the
                    // disconnection event and bringing its count back to 0.
                    client.Dispose();
                }
                Assert.NotNull(disconnected.Wait(e => ((xAPHeartbeat)e.Message.Header).Port == client_port));
                Assert.Equal(0, hub.ClientsConnected);
            }
        }

        [Fact]
        public void ApplicationSenderSendsAMessageThatTheListenerReceives()
        {
            using (xAPHubListener hub = new xAPHubListener())
            {
                Inbox<xAPMessageEventArgs> messages = new Inbox<xAPMessageEventArgs>();
                hub.eventUnfilteredMessageReceived += (s, e) => messages.Add(e);
                hub.Start();

                xAPMessage message = new xAPMessageReader(new xAPRawMessage(LAMP_EVENT)).ReadMessage();
                xAPSender.ApplicationSender.Send(message);

                xAPMessageEventArgs received = messages.Wait(IsLamp);
                Assert.Equal(message.ToString("N"), received.Message.ToString("N"));
            }
        }

        [Fact]
        public void PumpSendsOwnHeartbeatWhichTheHubDoesNotTakeForAClient()
        {
            using (xAPHubListener hub = new xAPHubListener())
            {
                Inbox<xAPMessageEventArgs> own = new Inbox<xAPMessageEventArgs>();
                Inbox<xAPMessageEventArgs> messages = new Inbox<xAPMessageEventArgs>();
                bool client_connected = false;
                hub.eventHubHeartbeatReceived += (s, e) => own.Add(e);
                hub.eventUnfilteredMessageReceived += (s, e) => messages.Add(e);
                hub.eventHubClientConnected += (s, e) => client_connected = true;
                hub.Start();

                // The hub's own pump sends a heartbeat carrying the default port, which the hub
                // reports as its own heartbeat and not as a client connection or an ordinary
                // message.
                xAPMessageEventArgs heartbeat = own.Wait(e => true);
                Assert.NotNull(heartbeat);
                Assert.Equal(xAPInfo.DEFAULT_XAP_PORT, ((xAPHeartbeat)heartbeat.Message.Header).Port);
                Assert.True(((xAPHeartbeat)heartbeat.Message.Header).IsAlive);
                Assert.False(client_connected);
                Assert.Equal(0, hub.ClientsConnected);
                Assert.False(messages.Any(e => e.Message.IsHeartbeat()));
            }
        }

        [Fact]
        public void PumpTakesANewHeartbeatAfterASendFails()
        {
            xAPHeartbeatPump pump = new xAPHeartbeatPump();
            xAPSender sender = xAPSender.ApplicationSender;
            sender.DestinationPort = 0;    // no datagram goes to port 0, so the send fails
            try
            {
                pump.Start();
                // The failed send stops the pump, which HasStopped reports within five seconds.
                Assert.True(SpinWait.SpinUntil(() => pump.HasStopped, 5000));
            }
            finally
            {
                // The sender is shared by every test, so its port is put back even when the wait
                // fails.
                sender.DestinationPort = xAPInfo.XAP_IANA_PORT;
            }

            xAPHeartbeat heartbeat = pump.Heartbeat;
            heartbeat.Interval = 30;
            // Run on a task with a bound, so that a hang while taking the new heartbeat fails the
            // test instead of blocking it; the 30-second interval becomes the pump's Interval.
            Assert.True(Task.Run(() => pump.Heartbeat = heartbeat).Wait(5000));
            Assert.Equal(TimeSpan.FromSeconds(30), pump.Interval);
        }
    }
}
