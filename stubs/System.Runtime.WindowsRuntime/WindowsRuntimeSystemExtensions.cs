// Stand-in for the awaiter extensions of the framework's System.Runtime.WindowsRuntime.dll (not served
// here): lets `await` run on WinRT async operations and actions, completing a task from the operation's Completed handler.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.Foundation;

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> source)
        {
            var completion = new TaskCompletionSource<TResult>();
            source.Completed = (operation, status) => Complete(completion, status, operation.GetResults, () => operation.ErrorCode);
            return completion.Task;
        }

        public static Task<TResult> AsTask<TResult, TProgress>(this IAsyncOperationWithProgress<TResult, TProgress> source)
        {
            var completion = new TaskCompletionSource<TResult>();
            source.Completed = (operation, status) => Complete(completion, status, operation.GetResults, () => operation.ErrorCode);
            return completion.Task;
        }

        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> source)
        {
            return source.AsTask().GetAwaiter();
        }

        public static Task AsTask(this IAsyncAction source)
        {
            var completion = new TaskCompletionSource<bool>();
            source.Completed = (action, status) => Complete(completion, status, () => { action.GetResults(); return true; }, () => action.ErrorCode);
            return completion.Task;
        }

        public static TaskAwaiter GetAwaiter(this IAsyncAction source)
        {
            return source.AsTask().GetAwaiter();
        }

        // Ends the task as the operation ended: with its results, cancelled, or with its error.
        private static void Complete<TResult>(TaskCompletionSource<TResult> completion, AsyncStatus status, Func<TResult> getResults, Func<Exception> getError)
        {
            switch (status)
            {
                case AsyncStatus.Completed:
                    completion.TrySetResult(getResults());
                    break;
                case AsyncStatus.Canceled:
                    completion.TrySetCanceled();
                    break;
                default:
                    completion.TrySetException(getError());
                    break;
            }
        }
    }
}
