/*
 * Shows one lighting effect on a preview of a card's back panel. SetStyleEffect turns
 * In_StyleIndex into a name through ItemStylesName, stops the storyboard left from the last call,
 * and then takes one of two paths. Names that start with "Animations" recolour that effect's
 * shapes and begin a Storyboard resource of that name. Other names recolour three static paths and
 * give them a Style resource, with their Tag set to "Stop" and then "Start" around the swap.
 * Array_Storyboard keeps the single running storyboard between calls so that the next call can
 * stop it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_3080_TRIO_Suprim_Back2 : UserControl
    {
        ////////////////////////////////////////////////////////
        //XAML
        private Style StyleResource;

        //Contorl
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        ////////////////////////////////////////////////////////
        //文字動畫檔名
        //做前置判斷用，不這樣做會因為XAML的StyleName改變而有問題
        private string[] ItemStylesName =             { "Animation_Off",              "Animations_Rainbow",                   "Animations_Magic",
                                                        "Animations_Patrolling",      "Animations_Streaming",                 "Animations_Lightning",
                                                        "Animations_Marquee",         "Animations_Meteor",                    "Animations_Stack",                    "Animations_Rhythm",
                                                        "Animations_Flowing",         "Animations_Whirling",                  "Animations_Twisting",                 "Animations_FadeIn",
                                                        "Animation_NoAnimation",      "Animation_Breathing",                  "Animation_Flashing",                  "Animation_Doubleflashing",            "Animations_Rainbow"};
        /// <summary>
        /// Wait in milliseconds after the paths' Tags are set to "Stop" and before a new style or
        /// storyboard is applied; Thread.Sleep blocks whichever thread calls SetStyleEffect.
        /// </summary>
        private int SleepTime = 10;//ms
        ////////////////////////////////////////////////////////
        //Construct
        public UC_Panel_3080_TRIO_Suprim_Back2()
        {
            // Builds the named XAML elements (paths, shapes, the Animation container) that
            // SetStyleEffect writes to, so no call may come before this.
            InitializeComponent();              
        }

        ////////////////////////////////////////////////////////
        //APP Open
        //Public
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue, Boolean bRainbowMode = false)
        {
            // This panel draws only area 0. A call such as (false, 2, ...) returns here before
            // anything is stopped or changed, so the effect already shown keeps running; (true, 2,
            // ...) goes on.
            if (In_AllArea == false && In_Area != 0)
            {
                return;
            }

            // The array has one slot, so at most one storyboard is ever running; stopping it first
            // means a style effect does not run on top of an old animation.
            for(var i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // The colour is opaque unless it is pure black. (0,0,0) gives alpha 0, so the shapes
            // become fully transparent, while (0,0,1) stays at alpha 255. In_ColorValue must hold
            // at least three entries.
            Byte AArgb = 255;

            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                AArgb = 0;
            }

            // The Animation container is hidden before the branch, and only the animation branch
            // shows it again, so style effects always leave it hidden.
            Animation.Visibility = Visibility.Hidden;

            // Branching is by prefix: the plural "Animations" names are storyboards, and the rest,
            // including "Animation_Off", are styles. In_StyleIndex must be 0 to 18 or the lookup
            // throws; index 18 is a second "Animations_Rainbow" and acts like index 1.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {//animation-----------------------------------------------------   
                // The static paths are set to "Stop" here and are not set back to "Start" in this
                // branch. They keep "Stop" until a later style call runs.
                path_for_Velnefen_text.Tag = "Stop";
                path1.Tag = "Stop";
                path2.Tag = "Stop";
                Thread.Sleep(SleepTime);
             
                // Only eight names get new fills. Rainbow, Magic, Streaming and Lightning have no
                // case, so their shapes keep whatever fill they had before.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        patrolling_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        patrolling1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        patrolling2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));                        
                        break;
                    case "Animations_Marquee":
                        marquee_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        marquee1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        marquee2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        meteor_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        meteor1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        meteor2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        stack_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        stack1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        stack2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        rhythm_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        rhythm1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        rhythm2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        flowing_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        flowing_1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        flowing_2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        whirling_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        whirling1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        whirling2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        twisting_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        twisting1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        twisting2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // FadeIn ignores the RGB of In_ColorValue and instead uses the first two
                    // colours of MainData.main_window.Array_MultiColorValue: entry 0 for the
                    // fade_in1 set and entry 1 for the "_1" set. Alpha still comes from the black
                    // check on In_ColorValue.
                    case "Animations_FadeIn":
                        fade_in1_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in1_1_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        fade_in1_1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        fade_in2_1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                // The container is shown after the fills are set, so it appears with the new
                // colours in place.
                Animation.Visibility = Visibility.Visible;

                // In rainbow mode, seven names look up a resource with a "_rainbow" suffix, for
                // example "Animations_Meteor_rainbow"; Patrolling, FadeIn and the rest use the
                // plain name. The fills set above still apply. If no Storyboard resource matches,
                // the slot is set to null, nothing starts, and the next call has nothing to stop.
                if (bRainbowMode)
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Stack") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Twisting") ||
                        ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm"))
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    else
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }
                else
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                //動畫控制
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else
            {//style-----------------------------------------------------------               
                //動畫控制
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // The check at the top of the method has already returned for every other case, so
                // this holds for every call that reaches it. A name with no matching Style
                // resource leaves StyleResource null, and then the paths are only recoloured.
                if (In_AllArea == true || In_Area == 0)
                {
                    // The fills are set before the null check on the style, so the colour change
                    // takes effect even when no style is found.
                    path_for_Velnefen_text.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path1.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path2.Fill = new SolidColorBrush(Color.FromArgb(AArgb, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    //1.避色與氣魄相同時，會沒有效果，因為色彩值相同都被視為沒有改變過
                    if (StyleResource != null)
                    {
                        // Order matters here. The Tags go to "Stop", the thread waits SleepTime
                        // ms, all three paths get the new Style, and only then do the Tags become
                        // "Start". This way "Start" is set with the new style already in place on
                        // every path.
                        path_for_Velnefen_text.Tag = "Stop";
                        path1.Tag = "Stop";
                        path2.Tag = "Stop";
                        Thread.Sleep(SleepTime);
                        path_for_Velnefen_text.Style = StyleResource;
                        path1.Style = StyleResource;
                        path2.Style = StyleResource;
                        path_for_Velnefen_text.Tag = "Start";
                        path1.Tag = "Start";
                        path2.Tag = "Start";
                    }
                }
            }
        }

    }
}
