/*
 * Builds the in-memory list of registered products and gives each entry a local picture path.
 * GetProductInformation clears earlier state, gathers registration data for the current platform,
 * reloads DataCenter._st_Registration from the database and requests product details. If the list
 * is not null, it then runs GetProduct_Pic, which downloads each missing PNG through
 * DownloadImageAsync. Download failures are logged, not thrown.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Windows;

namespace UC_Dynamic
{
    internal class Class_Product
    {
        #region 015 註冊產品後會取得圖檔網址

        /// <summary>
        /// Pictures live under the system drive root, e.g. "C:\" + "PELRAVEL\PELRAVEL Center\My
        /// Device" when Windows is on C:.
        /// </summary>
        internal static string Download_PicPath = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\My Device";

        /// <summary>
        /// Walks DataCenter._st_Registration by index. For a product named X the path is
        /// Download_PicPath + "\\X.png", and an existing file there is reused without any network
        /// call.
        /// </summary>
        public static void GetProduct_Pic()
        {
            for (int i = 0; i < DataCenter._st_Registration.Count; i++)
            {
                // The element is taken into a local, changed, then assigned back at index i so the
                // list holds the new csProductPicPath.
                DataCenter.st_Registration _st_Registration = DataCenter._st_Registration[i];

                if (System.IO.File.Exists(Download_PicPath + "\\" + DataCenter._st_Registration[i].csProductName + ".png"))
                {
                    _st_Registration.csProductPicPath = Download_PicPath + "\\" + DataCenter._st_Registration[i].csProductName + ".png";
                    DataCenter._st_Registration[i] = _st_Registration;
                }
                else
                {
                    // The download finishes before the loop moves on. So N missing pictures mean
                    // up to N requests in a row, each of up to 10 seconds.
                    DownloadImageAsync(DataCenter._api.getUserToken_ProductPic(_st_Registration.type.ToString(), _st_Registration.csProductName), _st_Registration.csProductName);
                    _st_Registration.csProductPicPath = Download_PicPath + "\\" + DataCenter._st_Registration[i].csProductName + ".png";
                    DataCenter._st_Registration[i] = _st_Registration;
                }
            }
        }

        /// <summary>
        /// Waits on .Result for the response. The file is written as fileName + ".png" inside
        /// Download_PicPath.
        /// </summary>
        private static void DownloadImageAsync(string imageUrl, string fileName)
        {
            try
            {
                if (imageUrl != string.Empty)
                {
                    fileName += ".png";

                    // 建構完整的檔案路徑
                    string filePath = System.IO.Path.Combine(Download_PicPath, fileName);

                    // 使用 HttpClient 下載影像
                    byte[] fileBytes = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetByteArrayAsync(imageUrl).Result;

                    // 保存圖像到指定路徑
                    // 檢查目錄是否存在，如果不存在則創建
                    if (!System.IO.Directory.Exists(Download_PicPath))
                    {
                        // The folder is created only after the bytes have arrived, so a failed
                        // download creates no new folder.
                        System.IO.Directory.CreateDirectory(Download_PicPath);
                    }

                    System.IO.File.WriteAllBytes(filePath, fileBytes);

                    ixleRex.C_Log.Print("圖片已成功下載到: " + filePath);
                }
                else
                {
                    ixleRex.C_Log.Print("沒有圖片下載網址 : 是空的");
                }
            }
            catch (System.Net.Http.HttpRequestException ex)
            {
                // 處理 HTTP 相關的錯誤
                ixleRex.C_Log.Print("下載失敗: " + ex.Message);
            }
            catch (Exception ex)
            {
                // 處理其他錯誤
                ixleRex.C_Log.Print("發生錯誤: " + ex.Message);
            }
        }

        #endregion
        /// <summary>
        /// Returns false only when DataCenter._st_Registration is null after the detail request,
        /// and in that case GetProduct_Pic is not called.
        /// </summary>
        public static bool GetProductInformation()
        {
            Class_Login.Clear_Registration();
            DataCenter.str_Product.Clear();//用完這個要放掉
            Get_Product_Registration();
            Class_Login.Get_Router();
            // The list prepared by Get_Product_Registration is replaced here by the database rows,
            // and the null check below tests this value after the detail request.
            DataCenter._st_Registration = DB.Select_All_My_Device_New();
            DataCenter._api.getUserToken_productDetail(DataCenter.str_Product);//產生DataCenter._st_Registration的所有資料

            if (DataCenter._st_Registration == null)
            {
                return false;
            }
            GetProduct_Pic();

            return true;
        }

        //使用user token (20240726 udpate ) 
        public static void Get_Product_Registration()
        {
            //add delete memory 
            DB.Delete_Data_ByReserve(); // 刪除數據庫中存在但內存中不存在的記錄
            if (DataCenter._st_Registration == null)
            {
                DataCenter._st_Registration = new List<DataCenter.st_Registration>();
            }
            // NoteBook runs only the notebook registration. SPB and Desktop share one path, and
            // every other platform type takes the MB path; both of those also gather VGA and
            // store-list data, which the notebook path does not.
            if (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.NoteBook)
            {
                Class_Login.Get_NB_Registration();
            }
            else if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.SPB || DataCenter.PlatformInfo.PlatformType == Enum_Platform.Desktop)
            {
                Class_Login.Get_SPB_Registration();
                Class_Login.Get_All_VGA();
                Class_Login.Get_Product_StoreList();
            }
            else
            {
                Class_Login.Get_MB_Registration();
                Class_Login.Get_All_VGA();
                Class_Login.Get_Product_StoreList();
            }
        }
    }
}
