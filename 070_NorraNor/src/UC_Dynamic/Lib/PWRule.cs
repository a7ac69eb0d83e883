/*
 * Holds helpers that test password strings: one adds one to a running value when the string is
 * non-empty, the other checks its first character.
 */
namespace UC_Dynamic.Lib
{
    using System.Text.RegularExpressions;

    class PWRule
    {
        int iPassrule;

        int rule1(int _value,string sPW)
        {
            if (sPW !="")
            {
                _value++;
            }
            return _value;

        }
        bool IsStartingWithDigit(string sPW)
        {
            // The class also admits '+', so "+1a" returns true; null, empty and whitespace-only
            // strings return false.
            if (!string.IsNullOrEmpty(sPW) && !string.IsNullOrWhiteSpace(sPW) && Regex.IsMatch(sPW, @"^[0-9+]{1}"))
            {
                return true;
            }
            return false;

        }



    }
}
