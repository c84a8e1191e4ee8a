using System;
using System.Threading.Tasks;

namespace RstUtils
{
    public static class ObjectExtensions
    {
        public static bool IsNull(this object obj) => obj == null;

        public static bool IsNotNull(this object obj) => obj != null;
    }

    public interface ITaskWrapper
    {
        Task Run(Action action);
    }

    /// <summary>
    /// Runs work on the thread pool; consumers take ITaskWrapper so the start of that work is injected.
    /// </summary>
    public class TaskWrapper : ITaskWrapper
    {
        public Task Run(Action action) => Task.Run(action);
    }
}
