/*
 * A process-wide counter that returns increasing ids starting at 1, with atomic increments across
 * threads.
 */
using System.Threading;


namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic
{
    public class ThreadSafeIncrementer
    {
        private static int nextId;

        public static int GetNextId()
        {
            return Interlocked.Increment(ref nextId);
        }
    }
}
