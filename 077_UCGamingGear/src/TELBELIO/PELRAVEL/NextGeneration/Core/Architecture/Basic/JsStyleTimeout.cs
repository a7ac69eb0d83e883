/*
 * Timer helpers modelled on JavaScript's setTimeout, clearTimeout and debounce. Set starts one
 * dedicated thread per call, which sleeps, removes its handle from the shared dictionary and hands
 * the action to the thread pool. Clear removes a handle and aborts its thread only if the handle
 * is still registered. Debounce wraps an action so that it runs once after calls have stopped for
 * the given interval.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic
{
    public static class JsStyleTimeout
    {
        private static readonly ConcurrentDictionary<int, Thread> InnerDic;

        static JsStyleTimeout()
        {
            InnerDic = new ConcurrentDictionary<int, Thread>();
        }

        private static int _handle;

        public static int Set(Action action, int delayMs)
        {
            // Interlocked increment gives each timer a distinct handle, starting at 1, even with
            // concurrent callers.
            var handle = Interlocked.Increment(ref _handle);
            var thread = new Thread(() =>
            {
                Thread.Sleep(delayMs);
                // The handle is removed before the action starts, so a later Clear finds nothing
                // and leaves the running action alone.
                InnerDic.TryRemove(handle, out var _);
                Task.Factory.StartNew(action);
            });
            // The entry is added before Start so that the thread's TryRemove finds it even when
            // delayMs is 0.
            InnerDic.TryAdd(handle, thread);
            thread.Start();
            return handle;
        }

        public static void Clear(int handle)
        {
            if (InnerDic.TryRemove(handle,out var thread))
            {
                thread.Abort();
            }
        }

        public static Action Debounce(this Action func, int milliseconds = 300)
        {
            // This variable is captured by the returned lambda, so each debounced wrapper tracks
            // only its own pending delay.
            CancellationTokenSource cancelTokenSource = null;

            return new Action(() =>
            {
                // Each call cancels the previous delay. With 300 ms, calls at 0 ms and 200 ms run
                // func once, at about 500 ms.
                cancelTokenSource?.Cancel();
                cancelTokenSource = new CancellationTokenSource();

                Task.Delay(milliseconds, cancelTokenSource.Token)
                    .ContinueWith(t =>
                    {
                        // The continuation runs on the thread pool through TaskScheduler.Default,
                        // so func does not run on the UI thread.
                        if (!t.IsCanceled)
                        {
                            func();
                        }
                    }, TaskScheduler.Default);
            });
        }
    }
}
