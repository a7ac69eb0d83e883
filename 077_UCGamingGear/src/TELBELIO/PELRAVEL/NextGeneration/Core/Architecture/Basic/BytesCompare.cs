/*
 * Finds the first and last positions at which two byte sequences differ and returns them as a
 * CompareResult. Each element is read with ElementAt, so lists and arrays are indexed directly
 * while lazy sequences are re-enumerated.
 */
using System.Linq;


namespace TELBELIO.PELRAVEL.NextGeneration.Core.Architecture.Basic
{
    public class BytesCompare
    {
        public static CompareResult Diff(System.Collections.Generic.IEnumerable<byte> leftBytes, System.Collections.Generic.IEnumerable<byte> rightBytes)
        {
            var res = new CompareResult()
            {
                StartDiffIndex = 0,
                EndDiffIndex = leftBytes.Count() - 1
            };
            // An empty left sequence or a length mismatch reports the whole left range, 0 to
            // Count-1, which is -1 when left is empty.
            if(leftBytes.Count() == 0 || leftBytes.Count() != rightBytes.Count())
            {
                res.StartDiffIndex = 0;
                res.EndDiffIndex = leftBytes.Count() - 1;
                return res;
            }
            // Identical sequences never hit either break, so the defaults stand and the full range
            // 0 to Count-1 is reported.
            for (var i = 0; i < leftBytes.Count(); i++)
            {
                if (leftBytes.ElementAt(i) != rightBytes.ElementAt(i))
                {
                    res.StartDiffIndex = i;
                    break;
                }
            }
            // Example: left {1,2,3,4} and right {1,9,3,8} give StartDiffIndex 1 from the forward
            // scan and EndDiffIndex 3 from this backward scan.
            for (var i = leftBytes.Count()-1; i >=0; i--)
            {
                if (leftBytes.ElementAt(i) != rightBytes.ElementAt(i))
                {
                    res.EndDiffIndex = i;
                    break;
                }
            }

            return res;
        }
    }

    public class CompareResult
    {
        public int StartDiffIndex { get; set; }
        public int EndDiffIndex { get; set; }
        
    }
}
