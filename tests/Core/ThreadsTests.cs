/*
 * Tests the thread helpers with real threads and sleeps. ThreadLoader starts one thread per
 * delegate, and ActionCaller<T> calls an action on its object on a timer or at a daily hour.
 * Counter is the called object, and its SignalStopCallers event is how an object tells its callers
 * to stop. Waits poll through WaitUntil, so the timing tests allow about 5 s before failing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Norvatro.Threading;
using Xunit;

namespace Norvatro.Tests.Core
{
    // ThreadLoader runs delegates; ActionCaller<T> calls an object every N ms or daily.
    public class ThreadsTests
    {
        /// <summary>
        /// Raises SignalStopCallers on demand, so tests can send the stop or kill signal that a
        /// caller listens to.
        /// </summary>
        class Counter : IActionCallingObject
        {
            public event Action<bool> SignalStopCallers;
            public int Count;
            public void Signal(bool kill) { SignalStopCallers(kill); }
        }

        static bool WaitUntil(Func<bool> condition)
        {
            // Checks up to 100 times at 50 ms, then once more, so it returns the condition's final
            // state after about 5 s.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }

        [Fact]
        public void ThreadLoader_RunsEveryDelegateOnItsOwnThreadAndCanStartAgain()
        {
            var names = new List<string>();
            // Records thread names; ThreadLoader is expected to name its threads thread0, thread1
            // and thread2.
            ThreadStart record = () => { lock (names) names.Add(Thread.CurrentThread.Name); };
            using (var loader = new ThreadLoader(record, record, record))
            {
                // This Start returns only after every delegate has run, since the names are
                // checked right after it. Starting again runs all three once more.
                loader.Start(true, true);
                Assert.Equal(new[] { "thread0", "thread1", "thread2" }, names.OrderBy(n => n));
                loader.Start(true, true);
                Assert.Equal(6, names.Count);
            }
        }

        [Fact]
        public void ThreadLoader_SynchronousStartRunsOneThreadAtATime()
        {
            int running = 0, most = 0, done = 0;
            ThreadStart work = () =>
            {
                int now = Interlocked.Increment(ref running);
                lock (this) most = Math.Max(most, now);
                Thread.Sleep(50);
                Interlocked.Decrement(ref running);
                Interlocked.Increment(ref done);
            };
            // Start(false, false) is expected to run the delegates one after another and wait for
            // them: at most one ran at any time, and all three are done on return.
            new ThreadLoader(work, work, work).Start(false, false);
            Assert.Equal(3, done);
            Assert.Equal(1, most);
        }

        [Fact]
        public void ThreadLoader_DisposeAbortsTheRunningThreads()
        {
            Thread worker = null;
            var started = new ManualResetEvent(false);
            // The delegate sleeps for a minute, so the thread ending within 5 s of Dispose shows
            // that Dispose stopped it.
            var loader = new ThreadLoader(() => { worker = Thread.CurrentThread; started.Set(); Thread.Sleep(60000); });
            loader.Start();
            Assert.True(started.WaitOne(5000));
            loader.Dispose();
            Assert.True(worker.Join(5000));
        }

        [Fact]
        public void ActionCaller_CallsTheObjectEveryPeriodUntilDisposed()
        {
            var counter = new Counter();
            // Add registers the caller in ActionCaller.Callers and calls the action every 50 ms.
            // Dispose removes it and stops further calls, which the two sleeps check; the first
            // sleep lets a call already in progress finish.
            var caller = ActionCaller<Counter>.Add(counter, c => Interlocked.Increment(ref c.Count), 50d);
            Assert.Contains(caller, ActionCaller.Callers);
            Assert.True(WaitUntil(() => counter.Count >= 3));

            caller.Dispose();
            Assert.DoesNotContain(caller, ActionCaller.Callers);
            Thread.Sleep(150);
            int count = counter.Count;
            Thread.Sleep(200);
            Assert.Equal(count, counter.Count);
        }

        [Fact]
        public void ActionCaller_DisabledCallsNothingAndAKillSignalDisposesIt()
        {
            var counter = new Counter();
            // With AsyncCalling false, Call runs the action on the calling thread, so the count
            // goes up at once. With Enabled false, Call returns false and the timer set through
            // Frequence calls nothing until Enabled is true again.
            var caller = new ActionCaller<Counter>(counter, c => c.Count++) { AsyncCalling = false };
            Assert.True(caller.Call());
            Assert.Equal(1, counter.Count);

            caller.Enabled = false;
            Assert.False(caller.Call());
            caller.Frequence = 20d;
            Thread.Sleep(150);
            Assert.Equal(1, counter.Count);
            caller.Enabled = true;
            Assert.True(WaitUntil(() => counter.Count >= 2));

            // A false signal leaves the caller registered; a true (kill) signal disposes it and
            // removes it from Callers.
            counter.Signal(false);
            Assert.Contains(caller, ActionCaller.Callers);
            counter.Signal(true);
            Assert.DoesNotContain(caller, ActionCaller.Callers);
        }

        [Fact]
        public void ActionCaller_AFailedCallIsLoggedAndTheNextOnesStayScheduled()
        {
            string message = "boom " + Guid.NewGuid();
            var counter = new Counter();
            // Only the first call throws. The caller logs it under the exception family and keeps
            // calling on schedule, which the count reaching 3 shows.
            var caller = new ActionCaller<Counter>(counter, c => { if (Interlocked.Increment(ref c.Count) == 1) throw new InvalidOperationException(message); }) { AsyncCalling = false };
            try
            {
                caller.Frequence = 20d;
                Assert.True(WaitUntil(() => counter.Count >= 3));
            }
            finally { caller.Dispose(); }
            Assert.True(Norvatro.Common.LogsManager.Current.GetLogs(Norvatro.Common.LogsManager.FAMILY_EXCEPTION).Exists(t => t.Log.Contains(message)));
        }

        [Fact]
        public void ActionCaller_DailyHourGivesTodayOrTomorrow()
        {
            var caller = new ActionCaller<Counter>(new Counter(), c => c.Count++);
            try
            {
                // Only the time of day in HeureCalling counts. A time still ahead today gives
                // today at that time; midnight has already passed, so it gives tomorrow at
                // midnight.
                caller.HeureCalling = new DateTime(1, 1, 1, 23, 59, 59);
                Assert.Equal(DateTime.Today.AddSeconds(86399), caller.NextCall);
                caller.HeureCalling = new DateTime(1, 1, 1, 0, 0, 0);
                Assert.Equal(DateTime.Today.AddDays(1), caller.NextCall);
            }
            finally { caller.Dispose(); }
        }
    }
}

