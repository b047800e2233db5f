/*
 * Awaits a sequence of tasks either one after another or all at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SelsaRen.Decrypt.Extensions
{
    static class TaskExtensions
    {
        public static async Task InLoop(this IEnumerable<Task> tasks)
        {
            // Lazily created tasks start one at a time, and the first failure ends the loop early.
            foreach (var task in tasks)
            {
                await task;
            }
        }
        public static async Task InParallel(this IEnumerable<Task> tasks)
        {
            // The call completes only after every task finishes, and then the await rethrows the
            // first failure.
            await Task.WhenAll(tasks);
        }
    }
}
