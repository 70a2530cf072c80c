using System.Collections.Generic;
using System.Threading;

namespace Lotus.Threading {
	/// <summary>
	/// One worker thread that runs the tasks added to it, in the order they were added, and reports
	/// each finished task with an id through its TaskFinished.
	/// </summary>
	public class ManagedThread {
		private readonly Queue<ThreadTask> tasks = new Queue<ThreadTask>();
		private readonly Thread thread;
		private readonly int hardwareThread;
		private bool killed;

		/// <summary>
		/// hardwareThread names the console core the worker was meant for; this platform leaves the
		/// choice of core to the operating system, so it is only kept.
		/// </summary>
		public ManagedThread(int hardwareThread) {
			this.hardwareThread = hardwareThread;
			this.thread = new Thread(this.Run);
			this.thread.IsBackground = true;
			this.thread.Start();
		}

		public void AddTask(ThreadTask task) {
			lock (this.tasks) {
				this.tasks.Enqueue(task);
				Monitor.Pulse(this.tasks);
			}
		}

		/// <summary>
		/// Stops the worker: the tasks still waiting are dropped, and a task already running ends
		/// before the worker stops.
		/// </summary>
		public void KillImmediately() {
			lock (this.tasks) {
				this.killed = true;
				this.tasks.Clear();
				Monitor.Pulse(this.tasks);
			}
		}

		private void Run() {
			while (true) {
				ThreadTask task;
				lock (this.tasks) {
					while (this.tasks.Count == 0 && !this.killed)
						Monitor.Wait(this.tasks);
					if (this.killed)
						return;
					task = this.tasks.Dequeue();
				}
				task.Task();
				if (task.TaskFinished != null)
					task.TaskFinished(task.TaskId);
			}
		}
	}
}
