/*
 * Two stateless string checks: IsDuplicateChar walks a password string once and reports whether
 * any character equals the one right after it, and a username check rejects null or blank input;
 * neither reads or changes shared state, so they can be called in any order.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    public partial class NorraNor_MainWindow : UserControl
    {
        #region Account/sPW 檢查

        /// <summary>
        /// 檢查 sPW 是否有相鄰重複的字元
        /// </summary>
        /// <param name="sPW"></param>
        /// <returns>true: 沒有重複字串
        ///          false: 有重複字串</returns>
        public bool IsDuplicateChar(string sPW)
        {
            bool bFlag = false;

            // Null, empty or all-whitespace input skips the scan and returns false, the same
            // answer given for a string that has a repeated neighbour.
            if ((!string.IsNullOrEmpty(sPW)) && (!string.IsNullOrWhiteSpace(sPW)))
            {
                char[] char_sPW = sPW.ToCharArray();
                // The bound Length - 1 keeps i + 1 in range, and a one-character string skips the
                // loop and returns true; only neighbours are compared, so "aba" gives true, while
                // "abbc" returns false at i = 1.
                for (int i = 0; i < (char_sPW.Length - 1); i++)
                {
                    if (char_sPW[i] == char_sPW[i + 1])
                        return false;
                }
                return true;
            }
            else
            {
                return bFlag;
            }
        }

        /// <summary>
        /// 檢查 sUsername 是否有效
        /// </summary>
        /// <param name="sUsername"></param>
        /// <returns></returns>
        public bool IsAccountUsername(string sUsername)
        {
            bool bFlag = false;

            if ((!string.IsNullOrEmpty(sUsername)) && (!string.IsNullOrWhiteSpace(sUsername)))
            {
                int nLen = sUsername.Length;

                return false;
            }
            else
            {
                return bFlag;
            }
        }

        #endregion
    }
}
