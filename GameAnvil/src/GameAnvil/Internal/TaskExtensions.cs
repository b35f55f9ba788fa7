/*
 * Adds timeouts to awaited tasks by racing each task against a delay. The race only decides
 * whether to throw TimeoutException; the task itself is never cancelled and keeps running after a
 * timeout. When the task wins, it is awaited again to hand back its result or rethrow its own
 * exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GameAnvil.Internal
{
    internal static class TaskExtensions
    {
        internal static async Task WithTimeout(this Task futureTask, int timeoutMillis, CancellationToken token = default)
        {
            await WithTimeoutInternal(futureTask, timeoutMillis, token);
            await futureTask; // throw exception
        }

        internal static async Task<T> WithTimeout<T>(this Task<T> futureTask, int timeoutMillis, CancellationToken token = default)
        {
            await WithTimeoutInternal(futureTask, timeoutMillis, token);
            return await futureTask; // throw exception
        }

        private static async Task WithTimeoutInternal(Task futureTask, int timeoutMillis, CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            // Example: with 5000 ms, a task done at 1200 ms returns normally, while one still
            // running at 5000 ms throws TimeoutException. A timeout of -1 waits without limit.
            var timeoutTask = Task.Delay(timeoutMillis, token);
            Task firstTask = await Task.WhenAny(futureTask, timeoutTask);
            // If the token fired, WhenAny returned on the cancelled delay, and this line turns
            // that into an OperationCanceledException instead of a timeout.
            token.ThrowIfCancellationRequested();
            
            if (firstTask != futureTask)
            {
                throw new TimeoutException($"timeout: {timeoutMillis}");
            }
        }

        internal static Task<T> WithDefaultTimeout<T>(this Task<T> futureTask) =>
            futureTask.WithTimeout(GameAnvilConfig.DefaultRequestTimeoutMillis);
        
        internal static Task WithDefaultTimeout(this Task futureTask) =>
            futureTask.WithTimeout(GameAnvilConfig.DefaultRequestTimeoutMillis);
    }
}
