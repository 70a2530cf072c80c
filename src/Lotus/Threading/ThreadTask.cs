/*
 * Read-only value bundling a work delegate, an optional completion callback and an integer id; the
 * shorter constructors chain to the full one with a null callback and an id of -1.
 */
namespace Lotus.Threading {
	public struct ThreadTask {
		private ThreadTaskDelegate task;
		private TaskFinishedDelegate taskFinished;
		private int taskId;
	
		public ThreadTaskDelegate Task {
			get { return this.task; }
		}

		public TaskFinishedDelegate TaskFinished {
			get { return this.taskFinished; }
		}

		public int TaskId {
			get { return this.taskId; }
		}

		public ThreadTask(ThreadTaskDelegate task, TaskFinishedDelegate taskFinished, int taskId) {
			this.task = task;
			this.taskFinished = taskFinished;
			this.taskId = taskId;
		}

		/// <summary>
		/// An id of -1 marks a task created without an explicit id.
		/// </summary>
		public ThreadTask(ThreadTaskDelegate task, TaskFinishedDelegate taskFinished) : this(task, taskFinished, -1) {
		}

		public ThreadTask(ThreadTaskDelegate task) : this(task, null, -1) {
		}
	}
}
