/*
 * Provides two small password checks: a counter step for a non-empty password and a leading-digit
 * test.
 */
using System.Text.RegularExpressions;

namespace NorraNor.Lib
{
    class PWRule
    {
        int iPassrule;
        /// <summary>
        /// Returns _value + 1 unless sPW equals ""; null also counts as non-empty here.
        /// </summary>
        int rule1(int _value, string sPW)
        {

            if (sPW != "")
            {
                _value++;
            }

            return _value;
        }
        bool StartsWithDigit(string sPW)
        {
       
            // The character class also contains '+', so "+abc" passes as well as "9abc".
            if (!string.IsNullOrEmpty(sPW) && !string.IsNullOrWhiteSpace(sPW) && Regex.IsMatch(sPW, @"^[0-9+]{1}"))
            { return true; }
            return false;
        }
        public PWRule()
        {
            
        }
    }
}
