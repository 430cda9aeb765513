/*
 * Counts received xAP messages and reports the average rate in messages per minute since the
 * calculator was created. Each MessageReceived call adds one to the count and raises
 * MessageTotalUpdate at once. A Windows Forms timer calls UpdateMessageRate every five seconds to
 * raise MessageRateUpdate with the formatted text and the raw figures. The timer's ticks, and so
 * the rate events, need a running message loop and arrive on the UI thread. Dispose stops them.
 */
using System;

using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;

using System.Windows.Forms;

namespace PRINOLOR.xAP.Framework.Windows
{
    public delegate void MessageRateUpdateHandler(object sender, xAPMessageRateEventArgs event_args);
    public delegate void MessageTotalUpdateHandler(object sender, xAPMessageTotalEventArgs event_args);
    public class xAPMessageTotalEventArgs : EventArgs
    {
        private int m_msg_count;
        public xAPMessageTotalEventArgs(int count)
        {
            m_msg_count = count;
        }
        public int Count { get { return m_msg_count; } }

        public override string ToString()
        {
            return string.Format("Total: {0}", Count);
        }
    }
    /// <summary>
    /// Carries a ready-made text, the raw count, duration and rate, or both; ToString prefers the
    /// text.
    /// </summary>
    public class xAPMessageRateEventArgs : EventArgs
    {
        private string m_rate_text;
        private int m_msg_count;
        private TimeSpan m_duration;
        private double m_rate_per_minute;

        public xAPMessageRateEventArgs(string text)
        {
            m_rate_text = text;
            m_msg_count = 0;
            m_duration = new TimeSpan(0, 0, 0);
            m_rate_per_minute = 0.0;
        }
        public xAPMessageRateEventArgs(string text, int count, TimeSpan duration, double rate_per_minute)
        {
            m_rate_text = text;
            m_msg_count = count;
            m_duration = duration;
            m_rate_per_minute = rate_per_minute;
        }
        public xAPMessageRateEventArgs(int count, TimeSpan duration, double rate_per_minute)
        {
            m_rate_text = null;
            m_msg_count = count;
            m_duration = duration;
            m_rate_per_minute = rate_per_minute;
        }
        public xAPMessageRateEventArgs(int count, TimeSpan duration)
        {
            m_rate_text = null;
            m_msg_count = count;
            m_duration = duration;
            m_rate_per_minute = 0.0;
        }

        public string Text { get { return m_rate_text; } }
        public int Count { get { return m_msg_count; } }
        public TimeSpan Duration { get { return m_duration; } }
        public double RatePerMinute { get { return m_rate_per_minute; } }

        /// <summary>
        /// With no text, the rate is shown with at most two decimals; for example, 20.456 becomes
        /// "Rate: 20.46/min".
        /// </summary>
        public override string ToString()
        {
            if (Text == null || Text.Length == 0)
            {
                return string.Format("Rate: {0:#####.##}/min", RatePerMinute);
            }
            else
            {
                return Text;
            }
        }
    }
    public class xAPMessageRateCalculator : IDisposable
    {
        /// <summary>
        /// Composite format string applied with the rate per minute as argument {0}. The setter
        /// rejects null or empty values, while the string constructor stores its argument as given.
        /// </summary>
        private string m_format;
        private int m_msg_count;
        private System.Windows.Forms.Timer m_timer;

        public event MessageRateUpdateHandler MessageRateUpdate;
        public event MessageTotalUpdateHandler MessageTotalUpdate;

        /// <summary>
        /// Start of the averaging window, set when the object is created. The rate is computed from
        /// this time and the count.
        /// </summary>
        private DateTime m_startup_time = DateTime.Now;

        public xAPMessageRateCalculator()
        {
            m_format = "Rate: {0:#####.##}/min";
            SetupTimer();
        }

        public xAPMessageRateCalculator(string format)
        {
            m_format = format;
            SetupTimer();
        }

        public string Format
        {
            get { return m_format; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Format");
                }
                else if (value.Length == 0)
                {
                    throw new ArgumentException("Format string may not be empty", "Format");
                }
                m_format = value;
            }
        }
        public DateTime StartupTime { get { return m_startup_time; } }
        public int Count { get { return m_msg_count; } }

        private void SetupTimer()
        {
            m_timer = new System.Windows.Forms.Timer();
            m_timer.Tick += new EventHandler(TimerEventProcessor);
            // Ticks every 5000 ms, so listeners get a fresh rate at most every five seconds.
            m_timer.Interval = 5000;
            m_timer.Start();
        }

        /// <summary>
        /// Each call counts exactly one message; sender and event_args are not read.
        /// </summary>
        public void MessageReceived(object sender, xAPMessageEventArgs event_args)
        {
            ++m_msg_count;
            OnMessageTotalUpdate(new xAPMessageTotalEventArgs(Count));
        }

        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // If the system clock moves back before the start time, the count and window restart,
            // so the elapsed time cannot go negative.
            if (DateTime.Now < m_startup_time)
            {
                m_startup_time = DateTime.Now;
                m_msg_count = 0;
            }
            UpdateMessageRate();
        }

        /// <summary>
        /// Averages over the whole time since startup, not a recent window. For example, 30
        /// messages after 90 seconds gives 30 / 1.5 = 20 per minute. With one message or none it
        /// reports the fixed "Rate: waiting" text instead of a number. The timer calls it, and
        /// other code may call it directly too.
        /// </summary>
        public void UpdateMessageRate()
        {
            xAPMessageRateEventArgs event_args = null;
            // Protect agains div-by-zero is startup with 1 msg and timer tick between
            // the time of the msg calculate the running time (some amount greater than 0ms)
            if (m_msg_count > 1)
            {
                TimeSpan running_time = DateTime.Now - m_startup_time;
                double running_seconds = running_time.TotalSeconds;
                double running_minutes = running_seconds / 60.0;
                double rate_per_minute = (double)m_msg_count / running_minutes;
                string rate_text = string.Format(m_format, rate_per_minute);
                event_args = new xAPMessageRateEventArgs(rate_text, m_msg_count, running_time, rate_per_minute);
            }
            else
            {
                event_args = new xAPMessageRateEventArgs("Rate: waiting");
            }
            OnMessageRateUpdate(event_args);
        }
        /// <summary>
        /// Overridable hook that raises the event only when at least one handler is attached.
        /// </summary>
        protected virtual void OnMessageRateUpdate(xAPMessageRateEventArgs event_args)
        {
            if (MessageRateUpdate != null)
            {
                MessageRateUpdate(this, event_args);
            }
        }
        protected virtual void OnMessageTotalUpdate(xAPMessageTotalEventArgs event_args)
        {
            if (MessageTotalUpdate != null)
            {
                MessageTotalUpdate(this, event_args);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Stops the timer so no further timed rate updates are raised. MessageReceived and
        /// UpdateMessageRate still work when called directly afterwards.
        /// </summary>
        public void Dispose()
        {
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer = null;
            }
        }

        #endregion
    }
}
