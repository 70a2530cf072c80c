/*
 * Checks that ManagedThread runs queued ThreadTasks in order on a thread other than the caller's
 * and passes each task's id to its finish callback. It also checks that no task runs once
 * KillImmediately is called, whether it was queued before or after the call.
 */
using System.Collections.Generic;
using System.Threading;
using Lotus.Threading;
using Xunit;

namespace HighStakesMonkeyFight.Tests
{
    public class ThreadingTests
    {
        [Fact]
        public void TasksRunInOrderOffTheCallerAndNoneRunsAfterKillImmediately()
        {
            ManagedThread worker = new ManagedThread(3);
            List<int> ran = new List<int>();
            List<int> finished = new List<int>();
            int callerThread = Thread.CurrentThread.ManagedThreadId;
            // Starting workerThread at the caller's id makes the NotEqual below prove the first
            // task ran elsewhere.
            int workerThread = callerThread;
            ManualResetEventSlim release = new ManualResetEventSlim();
            CountdownEvent done = new CountdownEvent(3);

            // Task 1 blocks on release, so tasks 2 and 3 queue behind it. The countdown needs
            // three signals: two come from the callbacks, and one comes from task 3's own body,
            // since task 3 has no callback.
            worker.AddTask(new ThreadTask(() => { release.Wait(); workerThread = Thread.CurrentThread.ManagedThreadId; ran.Add(1); }, id => { finished.Add(id); done.Signal(); }, 1));
            worker.AddTask(new ThreadTask(() => ran.Add(2), id => { finished.Add(id); done.Signal(); }, 2));
            worker.AddTask(new ThreadTask(() => { ran.Add(3); done.Signal(); }));
            release.Set();
            Assert.True(done.Wait(5000));

            Assert.Equal(new[] { 1, 2, 3 }, ran);
            Assert.Equal(new[] { 1, 2 }, finished);
            Assert.NotEqual(callerThread, workerThread);

            ManualResetEventSlim blocking = new ManualResetEventSlim();
            ManualResetEventSlim started = new ManualResetEventSlim();
            worker.AddTask(new ThreadTask(() => { started.Set(); blocking.Wait(); }));
            // Waiting for started keeps the worker busy, so the next task is still queued when
            // KillImmediately is called.
            Assert.True(started.Wait(5000));
            bool ranAfterKill = false;
            worker.AddTask(new ThreadTask(() => ranAfterKill = true));
            worker.KillImmediately();
            blocking.Set();
            worker.AddTask(new ThreadTask(() => ranAfterKill = true));
            Thread.Sleep(200);
            Assert.False(ranAfterKill);
        }
    }
}
