// Stand-in for SevenZipSharp's SevenZipException: an archive that cannot be read or extracted.
using System;

namespace SevenZip
{
    public class SevenZipException : Exception
    {
        public SevenZipException(string message) : base(message)
        {
        }

        public SevenZipException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
