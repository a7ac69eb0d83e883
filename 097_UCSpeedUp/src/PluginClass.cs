/*
 * Implements the host's plugin interface for the speed-up component and keeps WPF application
 * resources in step with the host. The host passes in the component ID, platform info and a
 * callback, and these are stored in DataCenter, where the rest of the code reads them.
 * Transfer_StructData and the language command swap this assembly's skin and language dictionaries
 * inside Application.Current.Resources.MergedDictionaries. MainEntry installs the language
 * dictionary and reports whether the component is registered, MapToContent builds the page once
 * and mounts it, and Release removes every dictionary from this assembly. DisplayName, MainEntry
 * and the skin switch all read the platform info, so they follow whatever Transfer_StructData or
 * the language command last stored.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Speed_Up
{
    public class PluginClass : IPlugin_UI
    {
        //傳送元件自身的ID進DLL
        public void ComponentID(int ID)
        {
            // Kept in DataCenter so the page can tag its USB and storage commands with this ID
            // when it calls C_Client.SendData.
            DataCenter.ComponentID = ID;
        }
        //傳回此元件的名稱
        public string ComponentName()
        {
            return DataCenter.ComponentName;
        }
        //傳回此元件所有的功能名稱
        public string[] FeatureName()
        {
            return DataCenter.FeatureName;
        }
        //傳回此元件所有的功能多語系顯示名稱
        public string[] DisplayName()
        {
            // Rebuilds DataCenter.DisplayName from the stored LCID on each call and returns it;
            // for example 2052 yields a one-element array with the simplified Chinese text, while
            // any LCID not listed, such as 1033, falls to the English name.
            switch (DataCenter.PlatformInfo.DisplayLCID)
            {
                case 1028://台灣繁體
                    DataCenter.DisplayName = new String[] { "設備加速" };
                    break;
                case 2052://簡體中文
                    DataCenter.DisplayName = new String[] { "设备加速" };
                    break;
                case 1031://德國
                    DataCenter.DisplayName = new String[] { "Gerätebeschleunigung" };
                    break;
                case 1045://波蘭
                    DataCenter.DisplayName = new String[] { "Przyspieszenie pracy urządzeń" };
                    break;
                case 1040://義大利
                    DataCenter.DisplayName = new String[] { "Velocizzazione dispositivi" };
                    break;
                case 1042://韓國
                    DataCenter.DisplayName = new String[] { "장치 속도 향상" };
                    break;
                case 1055://土耳其
                    DataCenter.DisplayName = new String[] { "Cihaz Hızlandırma" };//Cihaz=設備;Hızlandırma=加速
                    break;
                default://英文
                    DataCenter.DisplayName = new String[] { "Devices Speed Up" };
                    break;
            }
            return DataCenter.DisplayName;
        }
        //插件開始工作時的進入點，return:回傳「Int」資料型態，告知「主程式」是否允許「開始工作」，0:不允許，1:允許
        public int MainEntry()
        {
            // Starts at 0, so the host is refused unless the registry check below succeeds.
            int iFlag = 0;
            ResourceDictionary rsd_MultiLang = null, old_rsd_MultiLang = null;

            //注入語系
            rsd_MultiLang = new ResourceDictionary();
            // The numeric LCID becomes the XAML file name, so 1031 selects MultiLang/1031.xaml.
            String rsd_LCID = DataCenter.PlatformInfo.DisplayLCID.ToString();

            try
            {
                // First throws when no merged dictionary has a MultiLang source, which sends
                // control to the catch; when one exists it is replaced in place at the same index,
                // so its position among the merged dictionaries stays the same.
                int i_oldIndex = -1;

                //找出舊的ResourceDictionary
                i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                    Application.Current.Resources.MergedDictionaries.First(X =>
                    { return X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Speed Up;Component/MultiLang/"); }));

                if (i_oldIndex != -1)
                {
                    //建立新的ResourceDictionary
                    old_rsd_MultiLang = new ResourceDictionary();
                    // On this path the replacement dictionary goes into old_rsd_MultiLang;
                    // rsd_MultiLang is used only by the catch below.
                    old_rsd_MultiLang.Source =
                        new Uri(String.Format("pack://application:,,,/UC_Speed Up;Component/MultiLang/{0}.xaml", rsd_LCID),
                        UriKind.RelativeOrAbsolute);

                    //將新的覆蓋舊的
                    Application.Current.Resources.MergedDictionaries[i_oldIndex] = old_rsd_MultiLang;
                }
            }
            catch (Exception)
            {
                // No MultiLang dictionary was merged yet, so one for the current LCID is appended
                // to the end of the merged list.
                rsd_MultiLang.Source =
                    new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/MultiLang/{0}.xaml", rsd_LCID),
                    UriKind.RelativeOrAbsolute);

                Application.Current.Resources.MergedDictionaries.Add(rsd_MultiLang);
            }

            //確認元件是否存在
            if (C_Registry.GetKeyValue(@"Component\" + DataCenter.ComponentName, "Version") != "")
            {
                iFlag = 1;
            }

            // Is 1 only when GetKeyValue for the Version value under Component\Speed Up returns a
            // non-empty string.
            return iFlag;
        }
        //插件準備顯示在主畫面中央工作區（這時才作Control產生）
        public void MapToContent(String FeatureName, Grid Grid_Content)
        {
            // The page is built and its MainEntry called only on the first request, which loads
            // the saved switch states from the registry; later calls reuse the same instance, so
            // its check states and visibility carry over between visits.
            if (DataCenter.Speed_Up == null)
            {
                DataCenter.Speed_Up = new UC_Speed_Up_Page();
                DataCenter.Speed_Up.MainEntry();
            }
            // Adds the same control instance each time; a WPF element can have only one parent, so
            // it is taken off any earlier grid first.
            Panel aOldParent = DataCenter.Speed_Up.Parent as Panel;
            if (aOldParent != null)
                aOldParent.Children.Remove(DataCenter.Speed_Up);

            Grid_Content.Children.Add(DataCenter.Speed_Up);
        }
        //插件準備離開，先解除Resource引用
        public void Release()
        {
            // Matches every source under the Component/ prefix, so both the MultiLang and the
            // Resources/Img dictionaries are removed. Matches are gathered first and removed in a
            // second loop, because removing inside the foreach would modify the collection being
            // enumerated.
            var res = new List<ResourceDictionary>();
            foreach (var rd in Application.Current.Resources.MergedDictionaries)
            {
                if (rd.Source != null && rd.Source.ToString().Contains("pack://application:,,,/UC_Speed Up;Component/"))
                {
                    res.Add(rd);
                }
            }
            for (int i = 0; i < res.Count; i++)
            {
                Application.Current.Resources.MergedDictionaries.Remove(res[i]);
            }
        }
        //主畫面外觀換膚命令標準DLL收件格式
        public void Transfer_StructData(CS_CommonAPI.Struct_PlatformInfo PlatformInfo)
        {
            // Stored before anything else, because the skin choice below, DisplayName, MainEntry
            // and the page's Loaded handler all read DataCenter.PlatformInfo.
            DataCenter.PlatformInfo = PlatformInfo;
            // The try and the catch share one dictionary object, so the catch can give it a Source
            // and append it.
            ResourceDictionary rsd_UI_Style = new ResourceDictionary();

            //set元件底板顏色
            try
            {
                // Each branch maps UI_Platform to one skin file: 1 or 6 to Gaming, 2, 5 or 9 to
                // CreateCenter, 7 to HighContrast, 3 to EVA_Dark, 4 to EVA_Light, 10 to
                // MonsterHunter and 11 to STALKER2. Any other value matches no branch and leaves
                // the merged dictionaries as they are. Each branch swaps the existing
                // Resources/Img dictionary at its index; First throws if none exists yet, and the
                // catch then adds one.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6)
                {
                    int i_oldIndex = -1;

                    //找出舊的ResourceDictionary
                    i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.First(X =>
                        { return X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Speed Up;Component/Resources/Img/"); }));

                    // The new dictionary's Source is set before the swap, so the XAML is loaded
                    // before it takes the old skin's slot in the merged list.
                    if (i_oldIndex != -1)
                    {
                        //建立新的ResourceDictionary
                        rsd_UI_Style.Source =
                            new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/Gaming.xaml"),
                            UriKind.RelativeOrAbsolute);

                        //將新的覆蓋舊的
                        Application.Current.Resources.MergedDictionaries[i_oldIndex] = rsd_UI_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    int i_oldIndex = -1;

                    //找出舊的ResourceDictionary
                    i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.First(X =>
                        { return X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Speed Up;Component/Resources/Img/"); }));

                    if (i_oldIndex != -1)
                    {
                        //建立新的ResourceDictionary
                        rsd_UI_Style.Source =
                            new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/CreateCenter.xaml"),
                            UriKind.RelativeOrAbsolute);

                        //將新的覆蓋舊的
                        Application.Current.Resources.MergedDictionaries[i_oldIndex] = rsd_UI_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    int i_oldIndex = -1;

                    //找出舊的ResourceDictionary
                    i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.First(X =>
                        { return X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Speed Up;Component/Resources/Img/"); }));

                    if (i_oldIndex != -1)
                    {
                        //建立新的ResourceDictionary
                        rsd_UI_Style.Source =
                            new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/HighContrast.xaml"),
                            UriKind.RelativeOrAbsolute);

                        //將新的覆蓋舊的
                        Application.Current.Resources.MergedDictionaries[i_oldIndex] = rsd_UI_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    int i_oldIndex = -1;

                    //找出舊的ResourceDictionary
                    i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.First(X =>
                        { return X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Speed Up;Component/Resources/Img/"); }));

                    if (i_oldIndex != -1)
                    {
                        //建立新的ResourceDictionary
                        rsd_UI_Style.Source =
                            new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/EVA_Dark.xaml"),
                            UriKind.RelativeOrAbsolute);

                        //將新的覆蓋舊的
                        Application.Current.Resources.MergedDictionaries[i_oldIndex] = rsd_UI_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    int i_oldIndex = -1;

                    //找出舊的ResourceDictionary
                    i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.First(X =>
                        { return X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Speed Up;Component/Resources/Img/"); }));

                    if (i_oldIndex != -1)
                    {
                        //建立新的ResourceDictionary
                        rsd_UI_Style.Source =
                            new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/EVA_Light.xaml"),
                            UriKind.RelativeOrAbsolute);

                        //將新的覆蓋舊的
                        Application.Current.Resources.MergedDictionaries[i_oldIndex] = rsd_UI_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    int i_oldIndex = -1;

                    //找出舊的ResourceDictionary
                    i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.First(X =>
                        { return X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Speed Up;Component/Resources/Img/"); }));

                    if (i_oldIndex != -1)
                    {
                        //建立新的ResourceDictionary
                        rsd_UI_Style.Source =
                            new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/MonsterHunter.xaml"),
                            UriKind.RelativeOrAbsolute);

                        //將新的覆蓋舊的
                        Application.Current.Resources.MergedDictionaries[i_oldIndex] = rsd_UI_Style;
                    }
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    int i_oldIndex = -1;

                    //找出舊的ResourceDictionary
                    i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                        Application.Current.Resources.MergedDictionaries.First(X =>
                        { return X.Source != null && Convert.ToString(X.Source).Contains("pack://application:,,,/UC_Speed Up;Component/Resources/Img/"); }));

                    if (i_oldIndex != -1)
                    {
                        //建立新的ResourceDictionary
                        rsd_UI_Style.Source =
                            new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/STALKER2.xaml"),
                            UriKind.RelativeOrAbsolute);

                        //將新的覆蓋舊的
                        Application.Current.Resources.MergedDictionaries[i_oldIndex] = rsd_UI_Style;
                    }
                }

            }
            catch (Exception)
            {
                // Reached when no Resources/Img dictionary was merged yet; the same UI_Platform
                // mapping picks the file, and the dictionary is appended instead of replacing one.
                if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 6)
                {
                    rsd_UI_Style.Source = new Uri("pack://application:,,,/UC_Speed Up;Component/Resources/Img/Gaming.xaml", UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    rsd_UI_Style.Source = new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/CreateCenter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 7)
                {
                    rsd_UI_Style.Source = new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/HighContrast.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 3)
                {
                    rsd_UI_Style.Source = new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/EVA_Dark.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    rsd_UI_Style.Source = new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/EVA_Light.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    rsd_UI_Style.Source = new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/MonsterHunter.xaml"), UriKind.RelativeOrAbsolute);
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    rsd_UI_Style.Source = new Uri(string.Format("pack://application:,,,/UC_Speed Up;Component/Resources/Img/STALKER2.xaml"), UriKind.RelativeOrAbsolute);
                }

                // Appended last, so its keys take precedence over earlier merged dictionaries when
                // names collide.
                Application.Current.Resources.MergedDictionaries.Add(rsd_UI_Style);
            }
        }
        //主畫面Command中轉站（收入「Byte[]」格式的命令）
        public byte[] Transfer_Command(byte[] SourceData)
        {
            // Returned empty on every path below, so the host gets no reply data from this plugin.
            byte[] ReturnValues = new byte[] { };

            // A null command skips all matching and gets the empty reply.
            if ((SourceData != null))
            {
                // Each command is recognised by its first 8 bytes; the Dark, Light and UWP version
                // commands match, but their branches do nothing.
                if ((C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Dark, 0, 8) == 0)
                    || (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Light, 0, 8) == 0))
                {
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_Change_UIStyle_Language, 0, 8) == 0)
                {
                    //換語系使用
                    Byte[] bLCID = new Byte[SourceData.Length - 8];
                    // Everything after the 8-byte header is the LCID payload. BitConverter reads
                    // its first four bytes in machine byte order and needs at least four, so on a
                    // little-endian PC the payload 04 04 00 00 gives 0x0404, which is 1028.
                    Array.Copy(SourceData, 8, bLCID, 0, bLCID.Length);
                    DataCenter.PlatformInfo.DisplayLCID = BitConverter.ToUInt32(bLCID, 0);

                    // Called only for its side effect of rewriting DataCenter.DisplayName for the
                    // new LCID; the returned array is discarded.
                    DisplayName();

                    try
                    {
                        int i_oldIndex = -1;
                        // Unlike in MainEntry, failures here are swallowed: if no MultiLang
                        // dictionary is merged, First throws and nothing is added, so the language
                        // only switches after MainEntry has installed one.
                        i_oldIndex = Application.Current.Resources.MergedDictionaries.IndexOf(
                            Application.Current.Resources.MergedDictionaries.First(X =>
                            { return X.Source.ToString().Contains("pack://application:,,,/UC_Speed Up;Component/MultiLang/"); }));

                        if (i_oldIndex != -1)
                        {
                            //建立新的xaml
                            ResourceDictionary rsdControl = new ResourceDictionary();
                            // The file name is built by concatenation, so LCID 1045 loads
                            // MultiLang/1045.xaml into the same slot as the old language.
                            rsdControl.Source = new Uri(String.Format("pack://application:,,,/UC_Speed Up;Component/MultiLang/" + DataCenter.PlatformInfo.DisplayLCID.ToString() + ".xaml"),
                                UriKind.RelativeOrAbsolute);

                            Application.Current.Resources.MergedDictionaries[i_oldIndex] = rsdControl;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (C_API.CompareBytes(SourceData, DataCenter.CMD_SendUWP_Version, 0, 8) == 0)
                {
                }
            }

            return ReturnValues;
        }
        //主程式傳入CommandCallback, 讓此DLL可以主動發送Command給主程式
        public void Transfer_ToUI(CommandHandler FeedBackHandler)
        {
            // Stores the host's callback in DataCenter so this plugin can send commands to the
            // host.
            DataCenter.Transfer_ToUI = FeedBackHandler;
        }
        //傳回此元件顯示文字的索引鍵，讓主程式或是其他元件可以依語系顯示出多國語言內容
        public string Transfer_MultiLang(string ResourceName)
        {
            string strResource = "";

            // TryFindResource searches the application's resources, including the merged language
            // dictionary, and gives null when the key is missing; the as cast also turns a
            // non-string resource into null, so callers get an empty string in both cases.
            strResource = Application.Current.TryFindResource(ResourceName) as string;

            if (strResource == null)
            {
                strResource = "";
            }
            return strResource;
        }
    }

}
