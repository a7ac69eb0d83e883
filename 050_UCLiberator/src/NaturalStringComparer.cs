/*
 * Orders strings so that runs of digits compare by numeric value, putting File2 before File10,
 * while text and parenthesized numbers compare ordinally. Each string is split into tokens by one
 * regex, and the tokens are compared pair by pair; the first unequal pair decides, and the token
 * count breaks ties.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows.Threading;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;

using Path = System.IO.Path;
using static System.Net.Mime.MediaTypeNames;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace UC_Liberator
{
    public class NaturalStringComparer : IComparer<String>
    {
        /// <summary>
        /// Each match is one token: a parenthesized number such as (12) in group 1, a bare digit
        /// run in group 2, or text without digits or parentheses in group 3. A parenthesis that
        /// does not enclose only digits matches nothing and is skipped, so a(b) yields the tokens a
        /// and b.
        /// </summary>
        private readonly Regex _regex = new Regex(@"\((\d+)\)|(\d+)|([^\d()]+)", RegexOptions.Compiled);

        public int Compare(string x, string y)
        {
            var xMatches = _regex.Matches(x);
            var yMatches = _regex.Matches(y);

            var minLength = Math.Min(xMatches.Count, yMatches.Count);

            for (int i = 0; i < minLength; i++)
            {
                var xValue = xMatches[i].Value;
                var yValue = yMatches[i].Value;

                bool xIsNumber = int.TryParse(xMatches[i].Groups[2].Value, out int xNumber);
                bool yIsNumber = int.TryParse(yMatches[i].Groups[2].Value, out int yNumber);
                bool xIsParenthesisNumber = xMatches[i].Groups[1].Success;
                bool yIsParenthesisNumber = yMatches[i].Groups[1].Success;

                // When both tokens are bare numbers they are compared as ints, so 2 precedes 10
                // and 01 equals 1. A run too long for int fails TryParse and is compared as text;
                // mixed or parenthesized pairs also compare ordinally, so (2) sorts after (10).
                if (xIsNumber && yIsNumber && !xIsParenthesisNumber && !yIsParenthesisNumber)
                {
                    int compareResult = xNumber.CompareTo(yNumber);
                    if (compareResult != 0)
                        return compareResult;
                }
                else if (!xIsNumber && !yIsNumber && !xIsParenthesisNumber && !yIsParenthesisNumber)
                {
                    int compareResult = string.Compare(xValue, yValue, StringComparison.Ordinal);
                    if (compareResult != 0)
                        return compareResult;
                }
                else // 包括括號數字和非數字的情況
                {
                    int compareResult = string.Compare(xValue, yValue, StringComparison.Ordinal);
                    if (compareResult != 0)
                        return compareResult;
                }
            }

            // When all shared tokens are equal, the string with fewer tokens sorts first; equal
            // counts give 0, even for a01 and a1.
            return xMatches.Count.CompareTo(yMatches.Count);
        }
    }
}
