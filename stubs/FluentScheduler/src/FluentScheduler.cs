// A small replacement for the FluentScheduler package (not served here).
// It holds only what the web part calls: Registry.Schedule(Action).ToRunEvery(n).Days().At(h, m)
// and JobManager.Initialize(Registry). Each job runs on a System.Threading.Timer, first at the
// next h:m (local time), then every n days.
using System;
using System.Collections.Generic;
using System.Threading;

namespace FluentScheduler
{
    /// <summary>A set of schedules, filled by a subclass's constructor.</summary>
    public class Registry
    {
        internal readonly List<Schedule> Schedules = new List<Schedule>();

        public Schedule Schedule(Action job)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            Schedule schedule = new Schedule(job);
            Schedules.Add(schedule);
            return schedule;
        }
    }

    /// <summary>One job and when it runs.</summary>
    public class Schedule
    {
        internal readonly Action Job;
        internal int Interval = 1;
        internal int Hour;
        internal int Minute;
        internal bool Timed;
        internal DateTime Planned;

        internal Schedule(Action job)
        {
            Job = job;
        }

        public RunSpecifier ToRunEvery(int interval)
        {
            if (interval < 1) throw new ArgumentOutOfRangeException(nameof(interval));
            Interval = interval;
            return new RunSpecifier(this);
        }

        /// <summary>The first run: the next h:m after <paramref name="now"/>.</summary>
        internal DateTime FirstRun(DateTime now)
        {
            DateTime next = now.Date.AddHours(Hour).AddMinutes(Minute);
            return next > now ? next : next.AddDays(1);
        }

        /// <summary>The run after the planned one: n days on, past <paramref name="now"/>.</summary>
        internal DateTime NextRun(DateTime now)
        {
            DateTime next = Planned.AddDays(Interval);
            while (next <= now) next = next.AddDays(Interval);
            return next;
        }
    }

    public class RunSpecifier
    {
        private readonly Schedule schedule;

        internal RunSpecifier(Schedule schedule)
        {
            this.schedule = schedule;
        }

        public DayUnit Days()
        {
            return new DayUnit(schedule);
        }
    }

    public class DayUnit
    {
        private readonly Schedule schedule;

        internal DayUnit(Schedule schedule)
        {
            this.schedule = schedule;
        }

        public void At(int hours, int minutes)
        {
            if (hours < 0 || hours > 23) throw new ArgumentOutOfRangeException(nameof(hours));
            if (minutes < 0 || minutes > 59) throw new ArgumentOutOfRangeException(nameof(minutes));
            schedule.Hour = hours;
            schedule.Minute = minutes;
            schedule.Timed = true;
        }
    }

    /// <summary>Starts the schedules of a registry on timers.</summary>
    public static class JobManager
    {
        private static readonly object Sync = new object();
        private static readonly List<Timer> Timers = new List<Timer>();

        /// <summary>Raised when a job throws; the timer goes on.</summary>
        public static event Action<Exception> JobException;

        public static void Initialize(params Registry[] registries)
        {
            if (registries == null) return;
            foreach (Registry registry in registries)
            {
                if (registry == null) continue;
                foreach (Schedule schedule in registry.Schedules)
                {
                    if (schedule.Timed) Start(schedule);
                }
            }
        }

        /// <summary>Stops every timer started so far.</summary>
        public static void Stop()
        {
            lock (Sync)
            {
                foreach (Timer timer in Timers) timer.Dispose();
                Timers.Clear();
            }
        }

        private static void Start(Schedule schedule)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                try
                {
                    schedule.Job();
                }
                catch (Exception ex)
                {
                    Action<Exception> handler = JobException;
                    if (handler != null) handler(ex);
                }
                finally
                {
                    Arm(timer, schedule);
                }
            }, null, Timeout.Infinite, Timeout.Infinite);
            lock (Sync) Timers.Add(timer);
            schedule.Planned = schedule.FirstRun(DateTime.Now);
            Change(timer, schedule.Planned);
        }

        // A one-shot timer re-armed after each run: days may be longer than Timer's period limit,
        // and the wall clock may be changed (daylight saving) between runs.
        private static void Arm(Timer timer, Schedule schedule)
        {
            schedule.Planned = schedule.NextRun(DateTime.Now);
            Change(timer, schedule.Planned);
        }

        private static void Change(Timer timer, DateTime at)
        {
            TimeSpan due = at - DateTime.Now;
            if (due < TimeSpan.Zero) due = TimeSpan.Zero;
            try
            {
                timer.Change(due, Timeout.InfiniteTimeSpan);
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
