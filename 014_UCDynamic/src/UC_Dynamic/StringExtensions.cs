/*
 * Converts a dotted version string into four integers, giving all zeros for null, empty or
 * unparsable input.
 */
namespace UC_Dynamic
{
    public static class StringExtensions
    {
        // 將字串版號轉回整數陣列。
        public static int[] ToIntVer(this string VersionStr)
        {
            int[] ret = new int[] { 0, 0, 0, 0 };
            if (string.IsNullOrEmpty(VersionStr))
            {
                return ret;
            }

            try
            {
                string[] retStr = VersionStr.Split('.');
                // Fewer parts leave the rest zero, so "3.2022" gives {3,2022,0,0}. More than four
                // parts overrun ret and land in the catch.
                for (int i = 0; i < retStr.Length; i++)
                {
                    ret[i] = System.Convert.ToInt32(retStr[i]);
                }
            }
            catch
            {
                ret = new int[] { 0, 0, 0, 0 };
            }
            return ret;
        }
    }
}
