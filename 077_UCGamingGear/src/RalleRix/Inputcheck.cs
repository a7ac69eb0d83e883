/*
 * Two static checks read the keyboard layout of the thread that owns the foreground window, keep
 * its low 16-bit language identifier and compare it with fixed German or United Kingdom English
 * codes. The layout is read again on every call, so the result follows whichever window is in
 * front.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Interop;
namespace RalleRix
{
    public class Inputcheck
    {
        /// <summary> 
        /// 獲取鍵盤佈局 
        /// </summary> 
        /// <param name="idThread"></param> 
        /// <returns></returns> 
        [DllImport("user32.dll")]
        private static extern IntPtr GetKeyboardLayout(uint idThread);

        /// <summary> 
        /// 獲取線程Id 
        /// </summary> 
        /// <param name="hWnd"></param> 
        /// <param name="lpdwProcessId"></param> 
        /// <returns></returns> 
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetKeyNameText(int lParam, [Out]System.Text.StringBuilder lpString, int nSize);
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern short GetKeyState(int virtualKeyCode);
        /// <summary> 
        /// 判斷当前是否是德語輸入法 
        /// </summary> 
        /// <returns></returns> 
        public static bool IsGermanInputLanguage()
        {
            uint _ProcessId;
            // If there is no foreground window, the thread ID is 0, and GetKeyboardLayout(0) then
            // returns the layout of the calling thread.
            IntPtr hkl = GetKeyboardLayout(GetWindowThreadProcessId(GetForegroundWindow(), out _ProcessId));
            // The low word of an HKL is the language identifier, e.g. an HKL of 0x04070407 yields
            // 0x0407. Any other sublanguage of German falls to default.
            int keyboardId = hkl.ToInt32() & 0xFFFF;
            switch (keyboardId)
            {
                case 0x0407://德語（德國）
                case 0x0807://德語（瑞士）
                case 0x0C07://德語（奧地利）
                case 0x1007://德語（盧森堡）
                case 0x1407://德語（列支敦士登）
                    return true;
                default:
                    return false;
            }
        }
        /// <summary> 
        /// 判斷当前是否是UK輸入法 
        /// </summary> 
        /// <returns></returns> 
        public static bool IsUKInputLanguage()
        {
            uint _ProcessId;
            IntPtr hkl = GetKeyboardLayout(GetWindowThreadProcessId(GetForegroundWindow(), out _ProcessId));
            // Only United Kingdom English, 0x0809, matches. A US layout of 0x04090409 yields
            // 0x0409 and returns false.
            if ((hkl.ToInt32() & 0xFFFF) == 0x0809)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
