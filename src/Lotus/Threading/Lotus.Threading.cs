/*
 * Declares callback types for running a task and reporting its finished id.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Lotus.Threading
{
    public delegate void ThreadTaskDelegate();
    public delegate void TaskFinishedDelegate(int taskId);
}
