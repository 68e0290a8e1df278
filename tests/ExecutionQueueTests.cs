/*
 * Runs real processes through a QueueTaskList and checks what the queue reports. The first test
 * queues three processes, one exiting with code 3. It records each TaskExit as name:state under a
 * lock, because the events may arrive off the test thread. It then waits on a ManualResetEvent set
 * by TaskListCompleted and checks that a failure does not stop later tasks, and that the tallies
 * are right. The second test removes the running task right after Start and waits for the next
 * task's exit.
 */
using System.Collections.Generic;
using System.Threading;
using Fenlelio.ExecutionQueue;
using Fenlelio.ExecutionQueue.ProcessTask;
using Xunit;

namespace Fenlelio.Tests
{
    public class ExecutionQueueTests
    {
        [Fact]
        public void QueueRunsProcessTasksToCompletion()
        {
            ProcessTask ok = new ProcessTask("ok", "succeeds", "/bin/true");
            ProcessTask bad = new ProcessTask("bad", "fails", "/bin/sh", "-c \"exit 3\"");
            ProcessTask last = new ProcessTask("last", "runs after a failure", "/bin/true");
            List<string> exits = new List<string>();
            QueueTaskList list = new QueueTaskList();
            foreach (ProcessTask t in new[] { ok, bad, last })
            {
                t.TaskExit += (s, e) => { lock (exits) exits.Add(e.Task.Name + ":" + e.SuccessState); };
                list.AddTask(t);
            }

            List<eQueueTaskListCompletedState> states = new List<eQueueTaskListCompletedState>();
            ManualResetEvent done = new ManualResetEvent(false);
            list.TaskListCompleted += (s, e) => { lock (states) states.Add(e.CompletedState); done.Set(); };
            list.Start();
            // The 20-second bound keeps a stuck queue from hanging the run: WaitOne returns false
            // on timeout and the assert fails.
            Assert.True(done.WaitOne(20000));

            Assert.Equal(eQueueTaskListCompletedState.AllTasksCompleted, Assert.Single(states));
            Assert.Equal(new[] { "ok:Success", "bad:Failure", "last:Success" }, exits);
            Assert.True(last.TaskFinished);
            Assert.Equal("Return code was 3.", bad.ErrorMessage);
            Assert.Equal(0, list.Count);
            // Two of the three tasks succeeded (ok and last) and all three completed, so 2 and 3;
            // the emptied list (Count 0) still holds these tallies.
            Assert.Equal(new[] { 2, 3 }, new[] { list.NumberOfSuccessfullTasks, list.NumberOfCompletedTasks });
        }

        [Fact]
        public void RemovingTheRunningTaskLetsTheNextOneRun()
        {
            ProcessTask running = new ProcessTask("running", "removed while it runs", "/bin/sh", "-c \"sleep 1\"");
            ProcessTask next = new ProcessTask("next", "runs after it", "/bin/true");
            QueueTaskList list = new QueueTaskList();
            list.AddTask(running);
            list.AddTask(next);
            ManualResetEvent done = new ManualResetEvent(false);
            next.TaskExit += (s, e) => done.Set();
            list.Start();
            // This is called straight after Start, while the one-second sleep is still running, so
            // the queue has to move on to next by itself.
            list.RemoveTask(running);

            Assert.True(done.WaitOne(10000));
            Assert.Equal(eQueueTaskSuccessState.Success, next.TaskSuccess);
        }
    }
}
