// Stand-in for SevenZipSharp's ProgressEventArgs: the percentage extracted so far and since the last report.
using System;

namespace SevenZip
{
    public sealed class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(byte percentDone, byte percentDelta)
        {
            PercentDone = percentDone;
            PercentDelta = percentDelta;
        }

        public byte PercentDone { get; }
        public byte PercentDelta { get; }
    }
}
