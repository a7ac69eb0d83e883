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
            source.Completed = (operation, status) =>
            {
                switch (status)
                {
                    case AsyncStatus.Completed:
                        completion.TrySetResult(operation.GetResults());
                        break;
                    case AsyncStatus.Canceled:
                        completion.TrySetCanceled();
                        break;
                    default:
                        completion.TrySetException(operation.ErrorCode);
                        break;
                }
            };
            return completion.Task;
        }

        public static Task<TResult> AsTask<TResult, TProgress>(this IAsyncOperationWithProgress<TResult, TProgress> source)
        {
            var completion = new TaskCompletionSource<TResult>();
            source.Completed = (operation, status) =>
            {
                switch (status)
                {
                    case AsyncStatus.Completed:
                        completion.TrySetResult(operation.GetResults());
                        break;
                    case AsyncStatus.Canceled:
                        completion.TrySetCanceled();
                        break;
                    default:
                        completion.TrySetException(operation.ErrorCode);
                        break;
                }
            };
            return completion.Task;
        }

        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> source)
        {
            return source.AsTask().GetAwaiter();
        }

        public static Task AsTask(this IAsyncAction source)
        {
            var completion = new TaskCompletionSource<bool>();
            source.Completed = (action, status) =>
            {
                switch (status)
                {
                    case AsyncStatus.Completed:
                        action.GetResults();
                        completion.TrySetResult(true);
                        break;
                    case AsyncStatus.Canceled:
                        completion.TrySetCanceled();
                        break;
                    default:
                        completion.TrySetException(action.ErrorCode);
                        break;
                }
            };
            return completion.Task;
        }

        public static TaskAwaiter GetAwaiter(this IAsyncAction source)
        {
            return source.AsTask().GetAwaiter();
        }
    }
}
