/*
 * Swaps the keyboard layout picture in this user control when a language combo box changes. The
 * handler reads two values from DataCenter._MainWindow: the device object's Language (US, KR or
 * EU) and the window's KeyboardType. Together they pick one combo box and one Image element. That
 * combo box's SelectedIndex is mapped through an if-else chain or switch to a PNG path, which is
 * loaded into a new BitmapImage and shown in the matching Image. For GK41 it also re-reads a style
 * value from the device, with retries. Any exception is written to the main window's log and goes
 * no further.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Windows.Media.Core;
using Windows.Media.MediaProperties;
using Windows.Media.Transcoding;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Search;
using RawInput_dll;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using System.Management;
namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GK50LP_All.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Event handler that rebuilds one layout image from shared state. It never reads sender or
        /// e, so the combo box that raised the event does not decide which image is refreshed. The
        /// device's Language and the window's KeyboardType decide that; the handler then reads that
        /// model's own combo box. If the device Language no longer matches the combo box the user
        /// touched, a different image is refreshed than the one the user is looking at.
        /// </summary>
        private void ComboBox_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Everything, including the device reads and image loading, runs inside this try, so a
            // bad path or a failing device call is logged and the handler returns normally. The
            // previously shown picture stays in place in that case, because each Source assignment
            // comes after its EndInit.
            try
            {
                // Any language change first unchecks the macro-record checkbox, before any image
                // work, and it stays unchecked even if a later step throws. If the box was
                // checked, WPF raises its Unchecked event here, so whatever handler is attached to
                // that event runs before the image is picked.
                CheckBox_MacroRecord.IsChecked = false;
                // One BitmapImage is created per call and filled by exactly one branch below. Each
                // call builds a fresh object rather than editing the one already shown. A
                // BitmapImage cannot be changed after EndInit, so a new object per call is
                // required.
                BitmapImage myBitmapImage = new BitmapImage();
                // BeginInit opens the initialization window. UriSource and CacheOption must be set
                // before the matching EndInit, which each branch calls after choosing its path. If
                // the outer or inner switch matches nothing, EndInit is never reached and the
                // half-built bitmap is simply dropped, leaving the current image unchanged.
                myBitmapImage.BeginInit();
                // The device's Language picks the family of layouts. US and KR share the
                // 104/87-key style images drawn in the *_US_png controls, EU uses the 105/88-key
                // style images in the *_EU_png controls, and any other value falls to the empty
                // default at the end.
                switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
                {
                    // US and KR fall through to the same block, so a KR device shows whatever the
                    // US-side combo box selects; KR gets no image set of its own here.
                    case Class_Keyboard_GK50LP_All.EnumLanguage.US:
                    case Class_Keyboard_GK50LP_All.EnumLanguage.KR://韓文鍵直接用美版的圖片來顯示
                        // Inside the US family the window's KeyboardType chooses which combo box
                        // to read and which Image to fill. Each model case sets the UriSource,
                        // calls EndInit, and assigns the result before breaking, so cases must not
                        // share a half-configured bitmap.
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50_LP:
                                // Index 1 to 9 each select one 104K_*.png file; any other value,
                                // including 0 and the -1 WPF reports when nothing is selected,
                                // falls to the final else. The order here must match the item
                                // order of GK50LP_ComboBox_LanguageUS, so inserting or reordering
                                // items in that box shifts every later image.
                                if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_AR.png", UriKind.Relative);//阿語
                                }
                                else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_TC.png", UriKind.Relative);//繁體中文
                                }
                                else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_KR.png", UriKind.Relative);//韓語
                                }
                                else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_PS.png", UriKind.Relative);//波斯文
                                }
                                else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_RU.png", UriKind.Relative);//俄文
                                }
                                else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_SC.png", UriKind.Relative);//簡體中文
                                }
                                else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_TH.png", UriKind.Relative);//泰文
                                }
                                else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_HB.png", UriKind.Relative);//希伯來文
                                }
                                else if (GK50LP_ComboBox_LanguageUS.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_UA.png", UriKind.Relative);//烏克蘭
                                }
                                else
                                {
                                    // Fallback US layout, used for index 0, for no selection (-1)
                                    // and for any index above 9.
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/104K_US.png", UriKind.Relative);
                                }

                                // EndInit starts loading from UriSource. This branch leaves
                                // CacheOption at its default, unlike the branches that read from
                                // DataCenter.APIImagePath, so the file may be decoded later rather
                                // than during this call.
                                myBitmapImage.EndInit();
                                //set image source
                                GK50LP_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                // Assigning Source replaces the previous picture. Stretch is set
                                // first so the new bitmap is scaled to the Image element's size,
                                // ignoring the PNG's own aspect ratio.
                                GK50LP_US_png.Source = myBitmapImage;
                                // Leaves only the inner KeyboardType switch; the outer break
                                // further down then leaves the Language switch.
                                break;

                            case MainWindow.EnumKeyboardType.GK50_LPTKL:
                                // The TKL US list uses its own index order: here index 2 is the
                                // _HB file and 7 is _TC, while the GK50LP chain above uses 2 for
                                // _TC and 8 for _HB. Each combo box has its own item order, so the
                                // same index means different files on different models.
                                if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_AR.png", UriKind.Relative);//阿語
                                }
                                else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_HB.png", UriKind.Relative);//希伯來文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_KR.png", UriKind.Relative);//韓語
                                }
                                else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_PS.png", UriKind.Relative);//波斯文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_RU.png", UriKind.Relative);//俄文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_SC.png", UriKind.Relative);//簡體中文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_TC.png", UriKind.Relative);//繁體中文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_TH.png", UriKind.Relative);//泰文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageUS.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_UA.png", UriKind.Relative);//烏克蘭快排列
                                }
                                else
                                {
                                    // Default TKL image for index 0, no selection, or any index
                                    // outside 1 to 9.
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_US.png", UriKind.Relative);
                                }


                                // Same finishing sequence as the other cases: finish
                                // initialization, then stretch and assign to this model's own
                                // Image element.
                                myBitmapImage.EndInit();
                                //set image source
                                GK50LPTKL_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK50LPTKL_US_png.Source = myBitmapImage;
                                break;

                            case MainWindow.EnumKeyboardType.GK71_Sonic:
                                // GK71_Sonic in the US family has a single picture. No combo box
                                // is read, so its US-side selection never changes what is shown
                                // here.
                                myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71.png", UriKind.Relative);

                                myBitmapImage.EndInit();
                                //set image source
                                GK71Sonic_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK71Sonic_US_png.Source = myBitmapImage;

                                break;

                            case MainWindow.EnumKeyboardType.GK50_Elite:
                                // Same index-to-file order as the GK50LP US chain (1 _AR through 9
                                // _UA), but files come from the GK50Elite folder with the 104_
                                // prefix.
                                if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_AR.png", UriKind.Relative);//阿語
                                }
                                else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_TC.png", UriKind.Relative);//繁體中文
                                }
                                else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_KR.png", UriKind.Relative);//韓語
                                }
                                else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_PS.png", UriKind.Relative);//波斯文
                                }
                                else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_RU.png", UriKind.Relative);//俄文
                                }
                                else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_SC.png", UriKind.Relative);//簡體中文
                                }
                                else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_TH.png", UriKind.Relative);//泰文
                                }
                                else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_HB.png", UriKind.Relative);//希伯來文
                                }
                                else if (GK50Elite_ComboBox_LanguageUS.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_UA.png", UriKind.Relative);//烏克蘭
                                }
                                else
                                {
                                    // Fallback for index 0, -1 or anything past 9 on the GK50Elite
                                    // US selector.
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/104_US.png", UriKind.Relative);
                                }

                                myBitmapImage.EndInit();
                                //set image source
                                GK50Elite_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK50Elite_US_png.Source = myBitmapImage;
                                break;

                            case MainWindow.EnumKeyboardType.GK41:
                                // OnLoad makes EndInit read and decode the whole file immediately
                                // and then release it. A missing or broken file under APIImagePath
                                // therefore throws inside the try here, not later while rendering.
                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Inside this case the KeyboardType test always holds, so the
                                // style read runs every time the GK41 US image is refreshed,
                                // before the picture is chosen.
                                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41) //如果是 GK41 就判斷是新老版本，因 fa01s 與 3232z 設定值相反，當讀取值為 0 時，重試 5 次，以再確定一次
                                {
                                    // Counts retries only; the first read before the loop is not
                                    // counted.
                                    int temp_ReadCount = 0;
                                    // The result is kept in the GK41_Type member rather than a
                                    // local, so the last value read outlives this call. The image
                                    // choice below does not depend on it.
                                    GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                    // Worked trace: if every read returns 0, the loop runs with
                                    // counts 1 to 5, making five more GetGK41style calls (six
                                    // reads in all), with no pause between calls. On the fifth
                                    // retry the value is set to 1 whatever was read, so the loop
                                    // always ends with a nonzero GK41_Type.
                                    while (GK41_Type == 0) //此值為 0 表示讀取異常，或也有可能因為 Mac 系統是設定 3232z
                                    {
                                        // Incremented before the read, so the count equals the
                                        // number of retries made so far when the limit check runs.
                                        temp_ReadCount += 1;
                                        GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                        //重試 5 次，以再確定一次
                                        if (temp_ReadCount == 5)
                                        {
                                            // Forcing 1 after the fifth retry both ends the loop
                                            // and leaves a nonzero value, so this block can never
                                            // loop forever on a device that keeps answering 0.
                                            GK41_Type = 1;
                                            break;
                                        }
                                    }
                                }

                                // Index 1 to 9 pick a 104_*.png under Keyboard\GK41 in the
                                // DataCenter.APIImagePath folder; everything else falls to
                                // 104_US.png. The order matches the GK50Elite US chain.
                                if (GK41_ComboBox_LanguageUS.SelectedIndex == 1)
                                {
                                    // The path is built by plain string concatenation with
                                    // backslash separators, so DataCenter.APIImagePath must
                                    // already end with a separator for the folder and file names
                                    // to join correctly. The Uri is declared relative, so no
                                    // absolute-path check is made when it is built.
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_AR.png", UriKind.Relative);//阿語
                                }
                                else if (GK41_ComboBox_LanguageUS.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_TC.png", UriKind.Relative);//繁體中文
                                }
                                else if (GK41_ComboBox_LanguageUS.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_KR.png", UriKind.Relative);//韓語
                                }
                                else if (GK41_ComboBox_LanguageUS.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_PS.png", UriKind.Relative);//波斯文
                                }
                                else if (GK41_ComboBox_LanguageUS.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_RU.png", UriKind.Relative);//俄文
                                }
                                else if (GK41_ComboBox_LanguageUS.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_SC.png", UriKind.Relative);//簡體中文
                                }
                                else if (GK41_ComboBox_LanguageUS.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_TH.png", UriKind.Relative);//泰文
                                }
                                else if (GK41_ComboBox_LanguageUS.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_HB.png", UriKind.Relative);//希伯來文
                                }
                                else if (GK41_ComboBox_LanguageUS.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_UA.png", UriKind.Relative);//烏克蘭
                                }
                                else
                                {
                                    // Fallback GK41 US image for index 0, -1, or past 9.
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\104_US.png", UriKind.Relative);
                                }
                                // Because CacheOption is OnLoad, the file is read here in full; an
                                // exception at this point skips the Source assignment and goes to
                                // the log.
                                myBitmapImage.EndInit();
                                //set image source
                                GK41_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK41_US_png.Source = myBitmapImage;
                                break;

                            case MainWindow.EnumKeyboardType.GK41_Lite:

                                // GK41_Lite also loads eagerly with OnLoad, so a missing file
                                // throws inside the try.
                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // This chain reads GK41_Lite_ComboBox_LanguageUS and fills
                                // GK41_Lite_US_png. Indexes 1 to 9 map to 104K_*.png files under
                                // Keyboard\GK41Lite.
                                if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_AR.png", UriKind.Relative);//阿語
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_TC.png", UriKind.Relative);//繁體中文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_KR.png", UriKind.Relative);//韓語
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_PS.png", UriKind.Relative);//波斯文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_RU.png", UriKind.Relative);//俄文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 6)
                                {
                                    // Index 6 loads 104K_US.png, the same file as the fallback, so
                                    // choosing it shows the US picture.
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_US.png", UriKind.Relative);//簡體中文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_TH.png", UriKind.Relative);//泰文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_HB.png", UriKind.Relative);//希伯來文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_UA.png", UriKind.Relative);//烏克蘭
                                }
                                else
                                {
                                    // Fallback for index 0, -1 or past 9.
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_US.png", UriKind.Relative);
                                }
                                
                                myBitmapImage.EndInit();
                                //set image source
                                GK41_Lite_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK41_Lite_US_png.Source = myBitmapImage;
                                break;
                            // GK41_STALKER2 has no selector or Image of its own here. It reads
                            // GK41_Lite_ComboBox_LanguageUS and writes GK41_Lite_US_png, so both
                            // keyboard types share one selector and one picture. Changes to the
                            // GK41_Lite branch need repeating here to keep them in step.
                            case MainWindow.EnumKeyboardType.GK41_STALKER2:

                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Index mapping is identical to the GK41_Lite branch, including
                                // index 6 loading 104K_US.png.
                                if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_AR.png", UriKind.Relative);//阿語
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_TC.png", UriKind.Relative);//繁體中文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_KR.png", UriKind.Relative);//韓語
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_PS.png", UriKind.Relative);//波斯文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_RU.png", UriKind.Relative);//俄文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_US.png", UriKind.Relative);//簡體中文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_TH.png", UriKind.Relative);//泰文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_HB.png", UriKind.Relative);//希伯來文
                                }
                                else if (GK41_Lite_ComboBox_LanguageUS.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_UA.png", UriKind.Relative);//烏克蘭
                                }
                                else
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\104K_US.png", UriKind.Relative);
                                }
                                
                                myBitmapImage.EndInit();
                                //set image source
                                GK41_Lite_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                // The picture lands in the GK41_Lite Image element, the same one
                                // the GK41_Lite case uses.
                                GK41_Lite_US_png.Source = myBitmapImage;
                                break;
                            // GK50_EliteTKL uses the 87K_ image set under Keyboard\GK50EliteTKL,
                            // loaded eagerly with OnLoad.
                            case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Switch form of the same mapping: case 0 is listed explicitly,
                                // but it loads the same file as default, so 0, -1 and anything
                                // past 9 all show 87K_US.png.
                                switch (GK50EliteTKL_ComboBox_LanguageUS.SelectedIndex)
                                {
                                    // Explicit case 0 for the first combo box item; it matches the
                                    // default branch's file.
                                    case 0:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_US.png", UriKind.Relative);//美規排列
                                        break;

                                    case 1:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_AR.png", UriKind.Relative);//阿語
                                        break;
                                    case 2:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_TC.png", UriKind.Relative);//繁體中文
                                        break;
                                    case 3:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_KR.png", UriKind.Relative);//韓語
                                        break;
                                    case 4:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_PS.png", UriKind.Relative);//波斯文
                                        break;
                                    case 5:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_RU.png", UriKind.Relative);//俄文
                                        break;
                                    case 6:
                                        // Index 6 loads 87K_US.png, the same as cases 0 and
                                        // default.
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_US.png", UriKind.Relative);//簡體中文
                                        break;
                                    case 7:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_TH.png", UriKind.Relative);//泰文
                                        break;
                                    case 8:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_HB.png", UriKind.Relative);//希伯來文
                                        break;
                                    case 9:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_UA.png", UriKind.Relative);//烏克蘭
                                        break;
                                    // Reached for -1 (no selection) or any index above 9.
                                    default:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\87K_US.png", UriKind.Relative);
                                        break;
                                }
                                myBitmapImage.EndInit();
                                //set image source
                                GK50EliteTKL_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK50EliteTKL_US_png.Source = myBitmapImage;
                                break;

                            // The STRIKE600 US list is shorter and ordered differently from the
                            // other models: index 4 is _RU and index 5 falls back to the US file,
                            // with _UA at 7. Its combo box must keep exactly this item order.
                            case MainWindow.EnumKeyboardType.STRIKE600:
                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Files are Strike600_104_*.png under Keyboard\Strike600 in the
                                // APIImagePath folder; indexes 1 to 7 are mapped and anything else
                                // shows Strike600_104_US.png.
                                if (Strike600_ComboBox_LanguageUS.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_104_AR.png", UriKind.Relative);//阿語
                                }
                                else if (Strike600_ComboBox_LanguageUS.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_104_TC.png", UriKind.Relative);//繁體中文
                                }
                                else if (Strike600_ComboBox_LanguageUS.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_104_KR.png", UriKind.Relative);//韓語
                                }
                                else if (Strike600_ComboBox_LanguageUS.SelectedIndex == 4)
                                {
                                    // Here index 4 is the Russian image, whereas index 4 is _PS in
                                    // the GK50LP, GK50Elite and GK41 chains.
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_104_RU.png", UriKind.Relative);//俄文
                                }
                                else if (Strike600_ComboBox_LanguageUS.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_104_US.png", UriKind.Relative);//簡體中文
                                }
                                else if (Strike600_ComboBox_LanguageUS.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_104_TH.png", UriKind.Relative);//泰文
                                }
                                else if (Strike600_ComboBox_LanguageUS.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_104_UA.png", UriKind.Relative);//烏克蘭
                                }
                                else
                                {
                                    // Fallback for 0, -1, or any index past 7.
                                    myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_104_US.png", UriKind.Relative);
                                }

                                myBitmapImage.EndInit();
                                //set image source
                                Strike600_US_png.Stretch = System.Windows.Media.Stretch.Fill;
                                Strike600_US_png.Source = myBitmapImage;
                                // STRIKE600 is the last US-family model; a KeyboardType with no
                                // case in this inner switch leaves the bitmap uninitialized and no
                                // image changes.
                                break;
                        }
                        // Ends the US/KR branch of the Language switch.
                        break;

                    // The EU family fills the *_EU_png Image elements from each model's LanguageEU
                    // combo box, defaulting to the _UK image rather than _US.
                    case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
                        // Not every model has an EU case: a KeyboardType missing here matches
                        // nothing, and the handler returns without touching any image.
                        switch (DataCenter._MainWindow.KeyboardType)
                        {
                            case MainWindow.EnumKeyboardType.GK50_LP:
                                // Indexes 1 to 12 map to 105K_*.png files, starting with _HU and
                                // ending with _BE. Anything else, including index 0 and -1, gives
                                // 105K_UK.png. The order must match GK50LP_ComboBox_LanguageEU's
                                // items.
                                if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_HU.png", UriKind.Relative);//匈牙利
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_NL.png", UriKind.Relative);//荷蘭文
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_FR.png", UriKind.Relative);//法文
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_DE.png", UriKind.Relative);//德文
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_ES.png", UriKind.Relative);//西班牙文
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_TR.png", UriKind.Relative);//土耳其文
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_IT.png", UriKind.Relative);//意大利
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_CZ.png", UriKind.Relative);//捷克文
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_PO.png", UriKind.Relative);//波蘭文
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 10)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_PT.png", UriKind.Relative);//葡萄牙
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 11)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_ND.png", UriKind.Relative);//丹麥
                                }
                                else if (GK50LP_ComboBox_LanguageEU.SelectedIndex == 12)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_BE.png", UriKind.Relative);//比利時
                                }
                                else
                                {
                                    // UK is the EU fallback for index 0, no selection, or an index
                                    // above 12.
                                    myBitmapImage.UriSource = new Uri("Images/GK50LP/105K_UK.png", UriKind.Relative);
                                }

                                myBitmapImage.EndInit();
                                //set image source
                                GK50LP_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK50LP_EU_png.Source = myBitmapImage;
                                break;

                            // The GK50LPTKL EU list is ordered by file suffix (BE, CZ, DE, ES, FR,
                            // HU, IT, ND, NL, PO, PT, TR). Worked example: index 1 shows the _BE
                            // picture here, but on GK50LP the same index 1 shows _HU.
                            case MainWindow.EnumKeyboardType.GK50_LPTKL:
                                if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 1)
                                {
                                    // First entry is _BE in this model's order.
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_BE.png", UriKind.Relative);//比利時
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_CZ.png", UriKind.Relative);//捷克文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_DE.png", UriKind.Relative);//德文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_ES.png", UriKind.Relative);//西班牙文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_FR.png", UriKind.Relative);//法文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_HU.png", UriKind.Relative);//匈牙利文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_IT.png", UriKind.Relative);//義大利文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_ND.png", UriKind.Relative);//丹麥
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_NL.png", UriKind.Relative);//荷蘭文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 10)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_PO.png", UriKind.Relative);//波蘭文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 11)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_PT.png", UriKind.Relative);//葡萄牙文
                                }
                                else if (GK50LPTKL_ComboBox_LanguageEU.SelectedIndex == 12)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_TR.png", UriKind.Relative);//土耳其文
                                }
                                else
                                {
                                    // Fallback TKL EU image for index 0, -1, or past 12.
                                    myBitmapImage.UriSource = new Uri("Images/GK50LPTKL/GK50-LP-TKL_UK.png", UriKind.Relative);
                                }
                                myBitmapImage.EndInit();
                                //set image source
                                GK50LPTKL_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK50LPTKL_EU_png.Source = myBitmapImage;
                                break;

                            case MainWindow.EnumKeyboardType.GK71_Sonic:
                                // GK71_Sonic has a full EU list even though its US side shows a
                                // single fixed image. Files are GK71_*.png under Images/GK71Sonic,
                                // in the same order as the GK50LP EU chain.
                                if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_HU.png", UriKind.Relative);//匈牙利
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_NL.png", UriKind.Relative);//荷蘭文
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_FR.png", UriKind.Relative);//法文
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_DE.png", UriKind.Relative);//德文
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_ES.png", UriKind.Relative);//西班牙文
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_TR.png", UriKind.Relative);//土耳其文
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_IT.png", UriKind.Relative);//意大利
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_CZ.png", UriKind.Relative);//捷克文
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_PO.png", UriKind.Relative);//波蘭文
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 10)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_PT.png", UriKind.Relative);//葡萄牙
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 11)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_ND.png", UriKind.Relative);//丹麥
                                }
                                else if (GK71Sonic_ComboBox_LanguageEU.SelectedIndex == 12)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_BE.png", UriKind.Relative);//比利時
                                }
                                else
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK71Sonic/GK71_UK.png", UriKind.Relative);
                                }

                                myBitmapImage.EndInit();
                                //set image source
                                GK71Sonic_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                // Shown in GK71Sonic_EU_png, separate from the Image used by the
                                // GK71_Sonic US case.
                                GK71Sonic_EU_png.Source = myBitmapImage;
                                break;

                            // STRIKE600 EU has nine mapped entries starting at _FR; it has no HU,
                            // NL or PO images, so its index numbers do not line up with the
                            // 12-entry models.
                            case MainWindow.EnumKeyboardType.STRIKE600:
                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Index 1 to 9 select Strike600_105_*.png; index 0, -1 and
                                // anything above 9 reach default and show the _UK file.
                                switch (Strike600_ComboBox_LanguageEU.SelectedIndex)
                                {
                                    // Worked example: index 1 here shows the French layout, while
                                    // index 1 on the GK50LP, GK71_Sonic, GK50Elite, GK41 and
                                    // GK50_EliteTKL EU selectors shows the Hungarian one.
                                    case 1:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_FR.png", UriKind.Relative);//法文  
                                        break;
                                    case 2:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_DE.png", UriKind.Relative);//德文  
                                        break;
                                    case 3:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_ES.png", UriKind.Relative);//西班牙文  
                                        break;
                                    case 4:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_TR.png", UriKind.Relative);//土耳其文  
                                        break;
                                    case 5:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_IT.png", UriKind.Relative);//意大利  
                                        break;
                                    case 6:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_CZ.png", UriKind.Relative);//捷克文  
                                        break;
                                    case 7:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_PT.png", UriKind.Relative);//葡萄牙  
                                        break;
                                    case 8:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_ND.png", UriKind.Relative);//丹麥 
                                        break;
                                    case 9:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_BE.png", UriKind.Relative);//比利時  
                                        break;
                                    default:
                                        // Fallback for 0, -1, or any index past 9.
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\Strike600\\Strike600_105_UK.png", UriKind.Relative);
                                        break;
                                }

                                myBitmapImage.EndInit();
                                //set image source
                                Strike600_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                Strike600_EU_png.Source = myBitmapImage;
                                break;

                            // Same 12-entry order as the GK50LP EU chain, using 105_*.png files
                            // under Images/GK50Elite, with default CacheOption.
                            case MainWindow.EnumKeyboardType.GK50_Elite:
                                if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 1)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_HU.png", UriKind.Relative);//匈牙利
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 2)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_NL.png", UriKind.Relative);//荷蘭文
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 3)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_FR.png", UriKind.Relative);//法文
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 4)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_DE.png", UriKind.Relative);//德文
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 5)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_ES.png", UriKind.Relative);//西班牙文
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 6)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_TR.png", UriKind.Relative);//土耳其文
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 7)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_IT.png", UriKind.Relative);//意大利
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 8)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_CZ.png", UriKind.Relative);//捷克文
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 9)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_PO.png", UriKind.Relative);//波蘭文
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 10)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_PT.png", UriKind.Relative);//葡萄牙
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 11)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_ND.png", UriKind.Relative);//丹麥
                                }
                                else if (GK50Elite_ComboBox_LanguageEU.SelectedIndex == 12)
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_BE.png", UriKind.Relative);//比利時
                                }
                                else
                                {
                                    myBitmapImage.UriSource = new Uri("Images/GK50Elite/105_UK.png", UriKind.Relative);
                                }

                                myBitmapImage.EndInit();
                                //set image source
                                GK50Elite_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK50Elite_EU_png.Source = myBitmapImage;
                                break;

                            case MainWindow.EnumKeyboardType.GK41:
                                // Eager OnLoad again, so loading errors for GK41 EU files surface
                                // at EndInit and reach the log.
                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Same device style check as in the GK41 US branch: up to six
                                // reads, then a forced 1 if the fifth retry is reached. It runs on
                                // every GK41 EU refresh, before the picture is chosen.
                                if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.GK41) //如果是 GK41 就判斷是新老版本，因 fa01s 與 3232z 設定值相反，當讀取值為 0 時，重試 5 次，以再確定一次
                                {
                                    int temp_ReadCount = 0;
                                    GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                    while (GK41_Type == 0) //此值為 0 表示讀取異常，或也有可能因為 Mac 系統是設定 3232z
                                    {
                                        temp_ReadCount += 1;
                                        GK41_Type = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetGK41style();
                                        //重試 5 次，以再確定一次
                                        if (temp_ReadCount == 5)
                                        {
                                            // Ends the retry loop with a nonzero value after five
                                            // retries.
                                            GK41_Type = 1;
                                            break;
                                        }
                                    }
                                }

                                // Switch form of the 12-entry EU order (1 _HU through 12 _BE) for
                                // 105_*.png files under Keyboard\GK41.
                                switch (GK41_ComboBox_LanguageEU.SelectedIndex)
                                {
                                    case 1:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_HU.png", UriKind.Relative);//匈牙利  
                                        break;
                                    case 2:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_NL.png", UriKind.Relative);//荷蘭文  
                                        break;
                                    case 3:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_FR.png", UriKind.Relative);//法文  
                                        break;
                                    case 4:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_DE.png", UriKind.Relative);//德文  
                                        break;
                                    case 5:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_ES.png", UriKind.Relative);//西班牙文  
                                        break;
                                    case 6:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_TR.png", UriKind.Relative);//土耳其文  
                                        break;
                                    case 7:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_IT.png", UriKind.Relative);//意大利  
                                        break;
                                    case 8:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_CZ.png", UriKind.Relative);//捷克文  
                                        break;
                                    case 9:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_PO.png", UriKind.Relative);//波蘭文  
                                        break;
                                    case 10:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_PT.png", UriKind.Relative);//葡萄牙  
                                        break;
                                    case 11:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_ND.png", UriKind.Relative);//丹麥 
                                        break;
                                    case 12:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_BE.png", UriKind.Relative);//比利時 
                                        break;
                                    default:
                                        // Default 105_UK.png for index 0, -1, or past 12.
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41\\105_UK.png", UriKind.Relative);
                                        break;
                                }
                                myBitmapImage.EndInit();
                                //set image source
                                GK41_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK41_EU_png.Source = myBitmapImage;
                                break;
                            case MainWindow.EnumKeyboardType.GK41_Lite:

                                // GK41_Lite EU uses the 105K_ files under Keyboard\GK41Lite,
                                // loaded eagerly.
                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Twelve mapped indexes in the usual EU order, with _UK as the
                                // fallback.
                                switch (GK41_Lite_ComboBox_LanguageEU.SelectedIndex)
                                {
                                    case 1:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_HU.png", UriKind.Relative);//匈牙利  
                                        break;
                                    case 2:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_NL.png", UriKind.Relative);//荷蘭文  
                                        break;
                                    case 3:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_FR.png", UriKind.Relative);//法文  
                                        break;
                                    case 4:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_DE.png", UriKind.Relative);//德文  
                                        break;
                                    case 5:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_ES.png", UriKind.Relative);//西班牙文  
                                        break;
                                    case 6:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_TR.png", UriKind.Relative);//土耳其文  
                                        break;
                                    case 7:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_IT.png", UriKind.Relative);//意大利  
                                        break;
                                    case 8:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_CZ.png", UriKind.Relative);//捷克文  
                                        break;
                                    case 9:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_PO.png", UriKind.Relative);//波蘭文  
                                        break;
                                    case 10:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_PT.png", UriKind.Relative);//葡萄牙  
                                        break;
                                    case 11:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_ND.png", UriKind.Relative);//丹麥 
                                        break;
                                    case 12:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_BE.png", UriKind.Relative);//比利時 
                                        break;
                                    default:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_UK.png", UriKind.Relative);
                                        break;
                                }
                                myBitmapImage.EndInit();
                                //set image source
                                GK41_Lite_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                GK41_Lite_EU_png.Source = myBitmapImage;
                                break;
                            // As on the US side, GK41_STALKER2 reads GK41_Lite_ComboBox_LanguageEU
                            // and writes GK41_Lite_EU_png, sharing both controls with GK41_Lite.
                            case MainWindow.EnumKeyboardType.GK41_STALKER2:

                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Identical mapping to the GK41_Lite EU switch; changes need
                                // making in both places to keep the two types showing the same
                                // picture.
                                switch (GK41_Lite_ComboBox_LanguageEU.SelectedIndex)
                                {
                                    case 1:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_HU.png", UriKind.Relative);//匈牙利  
                                        break;
                                    case 2:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_NL.png", UriKind.Relative);//荷蘭文  
                                        break;
                                    case 3:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_FR.png", UriKind.Relative);//法文  
                                        break;
                                    case 4:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_DE.png", UriKind.Relative);//德文  
                                        break;
                                    case 5:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_ES.png", UriKind.Relative);//西班牙文  
                                        break;
                                    case 6:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_TR.png", UriKind.Relative);//土耳其文  
                                        break;
                                    case 7:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_IT.png", UriKind.Relative);//意大利  
                                        break;
                                    case 8:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_CZ.png", UriKind.Relative);//捷克文  
                                        break;
                                    case 9:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_PO.png", UriKind.Relative);//波蘭文  
                                        break;
                                    case 10:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_PT.png", UriKind.Relative);//葡萄牙  
                                        break;
                                    case 11:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_ND.png", UriKind.Relative);//丹麥 
                                        break;
                                    case 12:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_BE.png", UriKind.Relative);//比利時 
                                        break;
                                    default:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK41Lite\\105K_UK.png", UriKind.Relative);
                                        break;
                                }
                                
                                myBitmapImage.EndInit();
                                //set image source
                                GK41_Lite_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                // The image shown is the GK41_Lite EU element, the same one the
                                // GK41_Lite case fills.
                                GK41_Lite_EU_png.Source = myBitmapImage;
                                break;
                            case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                                // GK50_EliteTKL EU uses the 88K_ image set, loaded eagerly with
                                // OnLoad.
                                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;

                                // Same 12-entry order as the other full EU lists (1 _HU through 12
                                // _BE); everything else shows 88K_UK.png.
                                switch (GK50EliteTKL_ComboBox_LanguageEU.SelectedIndex)
                                {
                                    case 1:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_HU.png", UriKind.Relative);//匈牙利  
                                        break;
                                    case 2:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_NL.png", UriKind.Relative);//荷蘭文  
                                        break;
                                    case 3:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_FR.png", UriKind.Relative);//法文  
                                        break;
                                    case 4:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_DE.png", UriKind.Relative);//德文  
                                        break;
                                    case 5:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_ES.png", UriKind.Relative);//西班牙文  
                                        break;
                                    case 6:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_TR.png", UriKind.Relative);//土耳其文  
                                        break;
                                    case 7:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_IT.png", UriKind.Relative);//意大利  
                                        break;
                                    case 8:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_CZ.png", UriKind.Relative);//捷克文  
                                        break;
                                    case 9:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_PO.png", UriKind.Relative);//波蘭文  
                                        break;
                                    case 10:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_PT.png", UriKind.Relative);//葡萄牙  
                                        break;
                                    case 11:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_ND.png", UriKind.Relative);//丹麥 
                                        break;
                                    case 12:
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_BE.png", UriKind.Relative);//比利時 
                                        break;
                                    default:
                                        // Fallback for index 0, -1, or anything above 12.
                                        myBitmapImage.UriSource = new Uri(DataCenter.APIImagePath + "Keyboard\\GK50EliteTKL\\88K_UK.png", UriKind.Relative);
                                        break;
                                }
                                myBitmapImage.EndInit();
                                //set image source
                                GK50EliteTKL_EU_png.Stretch = System.Windows.Media.Stretch.Fill;
                                // Shown in GK50EliteTKL_EU_png, separate from the 87K US picture
                                // element.
                                GK50EliteTKL_EU_png.Source = myBitmapImage;
                                break;
                        }
                        // Ends the EU branch of the Language switch.
                        break;

                    // Any other Language value leaves every image as it was. The bitmap started
                    // with BeginInit is never finished or used.
                    default:
                        break;
                }
            }

            catch (Exception ex)
            {
                // The log entry holds the exception's InnerException, Source and Message, each on
                // its own tab-indented line. The function label is fixed text, so entries from
                // this handler are found by that label, not by the method name.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : GM50LP_ALL_ComboBox_Language_SelectionChanged" + "\n\tInnerException : " + ex.InnerException +
                "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }//ComboBox_Language_SelectionChanged

       
    }//public partial class UC_GK50LP_All : UserControl
}
