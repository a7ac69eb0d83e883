/*
 * A WPF user control for a lighting-effect panel whose constructor builds its XAML-defined
 * content, keeps the caller's token, and finds that token's entry in the shared
 * MainData.lightobjEx_list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Animation;
namespace UC_Mystic_Light.Animation
{
    /// <summary>
    /// UC_Panel_ACOdysseyAllDevice.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ACOdysseyAllDevice : UserControl
    {
        #region 宣告類別變數
        //宣告StyleResource
        private Style StyleResource;
        /// <summary>
        /// 此App在燈效陣列的索引
        /// </summary>
        private int lightobj_index;
        /// <summary>
        /// 動畫陣列
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// 暫停時間
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Token
        /// </summary>
        private string token = "";
        #endregion

        //建構式-生成遊戲燈特效畫面
        public UC_Panel_ACOdysseyAllDevice(string _token)
        {
            InitializeComponent();
            // The token must be stored first, because the lookup below compares against this
            // field.
            token = _token;
            // FindIndex returns the first entry whose application_token equals the token, or -1 if
            // none matches.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
        }
    }
}
