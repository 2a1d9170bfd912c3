// Stand-in for Silverlight's UI thread (System.Windows.Threading): one dispatcher whose queue and timers run
// on the thread the phone shell drives, in real time; other threads hand work to it with BeginInvoke.
using System.Collections.Generic;
using System.Threading;
using Microsoft.Phone.Shell;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        internal static readonly Dispatcher s_ui = new Dispatcher();

        /// <summary>Flows from the UI thread into the threads it starts, so the dispatcher knows while they run.</summary>
        private static readonly AsyncLocal<object> s_fromUiThread = new AsyncLocal<object>(Flowed);

        /// <summary>A thread the UI thread started is still running after this long: idle all the same.</summary>
        private static readonly TimeSpan s_workerPatience = TimeSpan.FromSeconds(10);

        private readonly object m_lock = new object();
        private readonly Queue<Action> m_queue = new Queue<Action>();
        private readonly List<DispatcherTimer> m_timers = new List<DispatcherTimer>();
        private Thread m_thread;
        private DateTime m_lastWork = DateTime.UtcNow;
        private object m_marker = new object();
        private int m_workers;

        public bool CheckAccess()
        {
            return Thread.CurrentThread == m_thread;
        }

        public void BeginInvoke(Action a)
        {
            lock (m_lock)
            {
                m_queue.Enqueue(a);
                m_lastWork = DateTime.UtcNow;
                Monitor.PulseAll(m_lock);
            }
        }

        public void BeginInvoke(Delegate d, params object[] args)
        {
            BeginInvoke(() => d.DynamicInvoke(args));
        }

        /// <summary>Makes the calling thread the UI thread, with nothing queued and no thread of its own counted.</summary>
        internal void Reset()
        {
            lock (m_lock)
            {
                m_queue.Clear();
                m_timers.Clear();
                m_thread = Thread.CurrentThread;
                m_lastWork = DateTime.UtcNow;
                m_marker = new object();
                m_workers = 0;
                s_fromUiThread.Value = m_marker;
            }
        }

        /// <summary>Stops counting the threads the caller starts from now on.</summary>
        internal void Release()
        {
            Reset();
            s_fromUiThread.Value = null;
        }

        private static void Flowed(AsyncLocalValueChangedArgs<object> change)
        {
            Dispatcher ui = s_ui;
            if (!change.ThreadContextChanged || Thread.CurrentThread == ui.m_thread)
            {
                return;
            }
            if (change.CurrentValue == ui.m_marker && change.PreviousValue != ui.m_marker)
            {
                Interlocked.Increment(ref ui.m_workers);
            }
            else if (change.PreviousValue == ui.m_marker && change.CurrentValue != ui.m_marker)
            {
                Interlocked.Decrement(ref ui.m_workers);
                ui.Touch();
            }
        }

        /// <summary>Counts as work now: the quiet time before idle starts again.</summary>
        internal void Touch()
        {
            lock (m_lock)
            {
                m_lastWork = DateTime.UtcNow;
                Monitor.PulseAll(m_lock);
            }
        }

        internal void Schedule(DispatcherTimer timer, bool run)
        {
            lock (m_lock)
            {
                m_timers.Remove(timer);
                if (run)
                {
                    timer.m_due = DateTime.UtcNow + timer.Interval;
                    m_timers.Add(timer);
                }
                Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>Runs queued work until the threads it started have ended and nothing new has arrived for the quiet time.</summary>
        internal void RunUntilIdle(TimeSpan quiet)
        {
            Run(() => m_queue.Count == 0 && DateTime.UtcNow >= IdleAt(quiet), () => IdleAt(quiet));
        }

        private DateTime IdleAt(TimeSpan quiet)
        {
            return m_lastWork + (Volatile.Read(ref m_workers) > 0 ? s_workerPatience : quiet);
        }

        /// <summary>Lets the given time pass on the UI thread, then runs until idle.</summary>
        internal void RunFor(TimeSpan span, TimeSpan quiet)
        {
            DateTime end = DateTime.UtcNow + span;
            Run(() => DateTime.UtcNow >= end, () => end);
            RunUntilIdle(quiet);
        }

        private void Run(Func<bool> done, Func<DateTime> wakeAt)
        {
            while (!PhoneShell.Ended)
            {
                Action work = null;
                DispatcherTimer timer = null;
                lock (m_lock)
                {
                    DateTime now = DateTime.UtcNow;
                    if (m_queue.Count > 0)
                    {
                        work = m_queue.Dequeue();
                    }
                    else
                    {
                        timer = m_timers.Find(t => t.m_due <= now);
                        if (timer != null)
                        {
                            timer.m_due = now + timer.Interval;
                        }
                        else if (done())
                        {
                            return;
                        }
                        else
                        {
                            DateTime wake = wakeAt();
                            foreach (DispatcherTimer t in m_timers)
                            {
                                wake = t.m_due < wake ? t.m_due : wake;
                            }
                            Monitor.Wait(m_lock, TimeSpan.FromMilliseconds(Math.Max(1, (wake - now).TotalMilliseconds)));
                            continue;
                        }
                    }
                }
                if (work != null)
                {
                    PhoneShell.Guard(work);
                    lock (m_lock)
                    {
                        m_lastWork = DateTime.UtcNow;
                    }
                }
                else
                {
                    PhoneShell.Guard(timer.RaiseTick);
                }
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime m_due;

        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }

        public event EventHandler Tick;

        public void Start()
        {
            IsEnabled = true;
            Dispatcher.s_ui.Schedule(this, true);
        }

        public void Stop()
        {
            IsEnabled = false;
            Dispatcher.s_ui.Schedule(this, false);
        }

        internal void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
