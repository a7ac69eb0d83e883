/*
 * Sends actions to the dispatcher captured at initialization: they run inline when the caller is
 * already on that dispatcher's thread, and otherwise are queued asynchronously with BeginInvoke.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic
{
    public static class Executor
    {
        private static Action<Action> executor;

        //This operation should be placed on mainUI thread.
        public static void InitializeWithDispatcher()
        {
            // CurrentDispatcher belongs to the calling thread, so running this on another thread
            // captures that thread's dispatcher instead.
            var dispatcher = Dispatcher.CurrentDispatcher;
            executor = action =>
            {
                if (dispatcher.CheckAccess())
                {
                    action();
                }
                else
                {
                    dispatcher.BeginInvoke(action);
                }
            };
        }

        public static void Invoke(this Action action)
        {
            // InitializeWithDispatcher must run first; until then executor is null and this call
            // throws.
            executor(action);
        }
    }
}
