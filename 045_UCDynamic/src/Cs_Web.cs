/*
 * Reports whether a fixed file URL can be fetched, and treats any exception as no connection.
 */
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// 網路連線管理器
    /// </summary>
    class Cs_Web
    {
        /// <summary>
        /// 是否有網路可以連
        /// </summary>
        public static bool Check_Internet_Conn()
        {
            bool check_Flag = false;
            string updateFolder = "http://update.example/autobios/OneDC";

            try
            {
                string retContent;
                // The result is true only when C_Web.GetResponse itself returns true. The
                // downloaded content is not read.
                check_Flag = C_Web.GetResponse(updateFolder + @"/BaseUrl.dat", out retContent);
                
            }
            catch  { check_Flag = false; }

            // 檢查線上的更新檔案是存在
            if (check_Flag)
            {
                return true;
            }
            return false;
        }
    }
}
