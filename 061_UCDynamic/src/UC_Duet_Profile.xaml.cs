/*
 * Two WPF user controls. UC_Duet_Profile shows one profile's id, name and image, and forwards each
 * button click with that id to DataCenter.MainEntry. UC_Duet_UpdateContent shows or hides an
 * animation grid and a progress panel through SetTemplate. It also starts or stops a storyboard,
 * looked up when the control loads, each time its visibility changes. If that lookup finds
 * nothing, visibility changes have no effect on the animation.
 */
using System;





using System.IO.Ports;




using System.Windows;

using System.Windows.Controls;


using System.Windows.Media;

using System.Windows.Media.Effects;

using UC_Dynamic;



namespace UC_Dynamic

{
    public partial class UC_Duet_Profile : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector

    {





        public UC_Duet_Profile(String Id, String Name, System.Windows.Media.ImageSource Image)

        {

            this.InitializeComponent();

            // Pointing DataContext at the control itself lets the XAML bind directly to ProfildId,
            // ProfileName and ProfileImage.
            this.DataContext = this;

            ProfildId = Id;

            ProfileName = Name;

            ProfileImage = Image;



        }



        /// <summary>
        /// These are plain auto-properties without change notification, so reassigning them later
        /// does not update bindings that have already read them.
        /// </summary>
        public String ProfildId { get; set; }

        public String ProfileName { get; set; }

        public ImageSource ProfileImage { get; set; }



        private void Btn_DeleteProfile_click(object sender, System.Windows.RoutedEventArgs e)

        {

            // The control holds no profile data beyond its id, so deletion is left to the main
            // entry.
            DataCenter.MainEntry.Btn_DeleteProfile(ProfildId);

        }



        private void Btn_select_click(object sender, System.Windows.RoutedEventArgs e)

        {

            DataCenter.MainEntry.Select_profile(ProfildId);

        }



        private void Btn_Preview_click(object sender, System.Windows.RoutedEventArgs e)

        {

            // Checks this control's radio button first so the profile shows as chosen before the
            // preview is requested.
            radiobtn.IsChecked = true;

            DataCenter.MainEntry.Btn_PreviewProfile(ProfildId);

        }



        private void Btn_Active_click(object sender, System.Windows.RoutedEventArgs e)

        {

            radiobtn.IsChecked = true;

            // The original sender and event args are passed through together with the id.
            DataCenter.MainEntry.Btn_Active_click(sender, e, ProfildId);



        }

    }

    /// <summary>

    /// UC_Duet_UpdateContent.xaml 的交互逻辑

    /// </summary>

    public partial class UC_Duet_UpdateContent : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector

    {

        System.Windows.Media.Animation.Storyboard StoryBoard_LU_Animation_1;

        System.Windows.Media.Animation.Storyboard StoryBoard_LU_Animation_2;

        /// <summary>
        /// Keeps the progress-bar choice from the last SetTemplate call.
        /// </summary>
        bool _ShowProgressBar = false;



        public UC_Duet_UpdateContent()

        {

            this.InitializeComponent();

        }



        // 用户控件加载

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)

        {

            try

            {

                // If the resource is missing or is not a Storyboard, the field stays null and
                // IsVisibleChanged then does nothing.
                StoryBoard_LU_Animation_1 = this.TryFindResource("Duet_Style_Animation_Scan") as System.Windows.Media.Animation.Storyboard;

            }

            catch { }

        }



        // 用户控件卸载, 动画停止

        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)

        {

            // Collapses both panels on unload, so a later SetTemplate call is needed to show them
            // again.
            Duet_Grid_Animation.Visibility = System.Windows.Visibility.Collapsed;

            Duet_StackPanel_Animation_Progress.Visibility = System.Windows.Visibility.Collapsed;

        }



        private void StoryBoard_LU_Animation_1_Completed(object sender, EventArgs e)

        {

        }



        // 展示动画

        internal void SetTemplate(Boolean ShowAnimation, bool ShowProgressBar)

        {

            _ShowProgressBar = ShowProgressBar;

            // For example, SetTemplate(true, false) shows the animation grid and collapses the
            // progress panel.
            Duet_Grid_Animation.Visibility = ShowAnimation == true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            Duet_StackPanel_Animation_Progress.Visibility = _ShowProgressBar == true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

        }



        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)

        {

            if (StoryBoard_LU_Animation_1 != null)

            {

                // NewValue carries the new IsVisible state: becoming visible begins the
                // storyboard, and becoming hidden stops it.
                if (Convert.ToBoolean(e.NewValue))

                {

                    StoryBoard_LU_Animation_1.Begin();

                }

                else

                {

                    StoryBoard_LU_Animation_1.Stop();

                }

            }

        }

    }



}
