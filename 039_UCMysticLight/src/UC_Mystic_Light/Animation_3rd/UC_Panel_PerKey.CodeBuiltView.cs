/*
 * Builds the per-key lighting panel in code instead of markup, and is the partial of
 * UC_Panel_PerKey that declares its element fields. InitializeComponent fills a root Grid with two
 * layers: a scrolling WrapPanel of lighting-style radio buttons, and a bordered area that stacks a
 * US and a JP keyboard grid under a transparent Canvas for mouse selection. AddStyleButton and
 * AddKey create each element, wire or place it, attach it to its container and return it so the
 * matching field is set. The containers must exist before these helpers run, and the finished tree
 * becomes Content only at the very end.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections;  // for BitArray 
using System.Windows.Threading;
using System.Security.Principal;
using System.IO;
using Path = System.Windows.Shapes.Path;

using UC_Mystic_Light.Animation_3rd;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_PerKey : UserControl
    {
        /// <summary>
        /// Public static and not readonly, so any code can reassign it and every instance sees the
        /// new value; the string has the VID_xxxx&amp;PID_xxxx form of a USB hardware ID.
        /// </summary>
        public static string MainDeviceName = "VID_1462&PID_1565";

        /// <summary>
        /// Byte-backed with default numbering in declaration order, so Steady is 0 and Off is 7.
        /// </summary>
        public enum Enum_RadioButton_LED_Style : byte      /*主要按鈕所有分類*/
        {
            Steady,  Breath, ColorCycle, Wave, Disco, Reactive, Customize, Off
        }
        public enum Enum_RadioButton_ColorSetting : byte/*主要按鈕配色方案*/
        {
            Rainbow, Customized
        }
        public enum Enum_Direction : byte   /*方向別Enum*/
        {
            Up, Down, Left, Right
        }
        /// <summary>
        /// Default numbering gives Slow 0, Medium 1 and Fast 2.
        /// </summary>
        public enum Enum_LightSpeed : byte /*速度List*/
        {
            Slow, Medium, Fast
        }

        internal ScrollViewer scrollViewer_PerKey_Basic;
        internal WrapPanel wrapPanel_PerKey_Basic;

        /// <summary>
        /// All fourteen are created by AddStyleButton inside one WrapPanel and have no GroupName,
        /// so WPF groups them by their shared parent and checking one unchecks the rest.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Basic_Steady, RadioButton_PerKey_Basic_Breath, RadioButton_PerKey_Basic_ColorCycle,
            RadioButton_PerKey_Basic_Wave, RadioButton_PerKey_Basic_Disco, RadioButton_PerKey_Basic_Music,
            RadioButton_PerKey_Basic_StarLight, RadioButton_PerKey_Basic_FireWork, RadioButton_PerKey_Basic_Laser,
            RadioButton_PerKey_Basic_Reactive, RadioButton_PerKey_Basic_Ripple, RadioButton_PerKey_Basic_Comet,
            RadioButton_PerKey_Basic_Customize, RadioButton_PerKey_Basic_Off;

        internal Border Border_PerKey_Advanced_LayoutRoot;
        internal Grid Grid_PerKey_Advanced_LayoutRoot;
        internal StackPanel StackPanel_PerKey_LayoutRoot;
        internal Grid PerKey_LayoutRoot_US;
        internal Grid PerKey_LayoutRoot_JP;
        /// <summary>
        /// Created last in InitializeComponent so it sits on top of the keyboard grids in the same
        /// Grid cell.
        /// </summary>
        internal Canvas Canvas_PerKey_SelectScope;

        internal Path RadioButton_US_OverStyleMask, RadioButton_US_Escape,
            RadioButton_US_F1, RadioButton_US_F2, RadioButton_US_F3, RadioButton_US_F4, RadioButton_US_F5, RadioButton_US_F6,
            RadioButton_US_F7, RadioButton_US_F8, RadioButton_US_F9, RadioButton_US_F10, RadioButton_US_F11, RadioButton_US_F12,
            RadioButton_US_PrintScreen, RadioButton_US_Insert, RadioButton_US_Delete, RadioButton_US_Star, RadioButton_US_KeypadSlash,
            RadioButton_US_Power, RadioButton_US_UpArrow, RadioButton_US_LeftArrow, RadioButton_US_DownArrow, RadioButton_US_RightArrow,
            RadioButton_US_KeypadPlus, RadioButton_US_KeypadMinus, RadioButton_US_NumLock,
            RadioButton_US_Keypad7, RadioButton_US_Keypad8, RadioButton_US_Keypad9, RadioButton_US_Keypad4, RadioButton_US_Keypad5,
            RadioButton_US_Keypad6, RadioButton_US_Keypad1, RadioButton_US_Keypad2, RadioButton_US_Keypad3, RadioButton_US_Keypad0,
            RadioButton_US_Keypad_Dot, RadioButton_US_Keypad_Enter, RadioButton_US_GraveAccentAndTilde,
            RadioButton_US_1, RadioButton_US_2, RadioButton_US_3, RadioButton_US_4, RadioButton_US_5,
            RadioButton_US_6, RadioButton_US_7, RadioButton_US_8, RadioButton_US_9, RadioButton_US_0,
            RadioButton_US_MinusAndUnderscore, RadioButton_US_EqualsAndPlus, RadioButton_US_Backspace, RadioButton_US_Tab,
            RadioButton_US_Q, RadioButton_US_W, RadioButton_US_E, RadioButton_US_R, RadioButton_US_T,
            RadioButton_US_Y, RadioButton_US_U, RadioButton_US_I, RadioButton_US_O, RadioButton_US_P,
            RadioButton_US_BracketLeft, RadioButton_US_BracketRight, RadioButton_US_Backslash_Up, RadioButton_US_CapsLock,
            RadioButton_US_A, RadioButton_US_S, RadioButton_US_D, RadioButton_US_F, RadioButton_US_G,
            RadioButton_US_H, RadioButton_US_J, RadioButton_US_K, RadioButton_US_L,
            RadioButton_US_SemicolonAndColon, RadioButton_US_ApostropheAndDoubleQuote, RadioButton_US_Enter, RadioButton_US_LeftShift,
            RadioButton_US_Z, RadioButton_US_X, RadioButton_US_C, RadioButton_US_V, RadioButton_US_B, RadioButton_US_N, RadioButton_US_M,
            RadioButton_US_CommaAndLessThan, RadioButton_US_PeriodAndBiggerThan, RadioButton_US_SlashAndQuestionMark, RadioButton_US_RightShift,
            RadioButton_US_LeftCtrl, RadioButton_US_LeftGui, RadioButton_US_LeftAlt, RadioButton_US_Space, RadioButton_US_RightAlt,
            RadioButton_US_Backslash, RadioButton_US_RightCtrl, RadioButton_US_Fn;

        /// <summary>
        /// The JP set adds JP1 to JP6 and has no Backslash or Backslash_Up fields, so code that
        /// walks keys by name cannot assume the US and JP sets line up one to one.
        /// </summary>
        internal Path RadioButton_JP_OverStyleMask, RadioButton_JP_Escape,
            RadioButton_JP_F1, RadioButton_JP_F2, RadioButton_JP_F3, RadioButton_JP_F4, RadioButton_JP_F5, RadioButton_JP_F6,
            RadioButton_JP_F7, RadioButton_JP_F8, RadioButton_JP_F9, RadioButton_JP_F10, RadioButton_JP_F11, RadioButton_JP_F12,
            RadioButton_JP_PrintScreen, RadioButton_JP_Insert, RadioButton_JP_Delete, RadioButton_JP_Star, RadioButton_JP_KeypadSlash,
            RadioButton_JP_Power, RadioButton_JP_UpArrow, RadioButton_JP_LeftArrow, RadioButton_JP_DownArrow, RadioButton_JP_RightArrow,
            RadioButton_JP_KeypadPlus, RadioButton_JP_KeypadMinus, RadioButton_JP_NumLock,
            RadioButton_JP_Keypad7, RadioButton_JP_Keypad8, RadioButton_JP_Keypad9, RadioButton_JP_Keypad4, RadioButton_JP_Keypad5,
            RadioButton_JP_Keypad6, RadioButton_JP_Keypad1, RadioButton_JP_Keypad2, RadioButton_JP_Keypad3, RadioButton_JP_Keypad0,
            RadioButton_JP_Keypad_Dot, RadioButton_JP_Keypad_Enter, RadioButton_JP_GraveAccentAndTilde,
            RadioButton_JP_1, RadioButton_JP_2, RadioButton_JP_3, RadioButton_JP_4, RadioButton_JP_5,
            RadioButton_JP_6, RadioButton_JP_7, RadioButton_JP_8, RadioButton_JP_9, RadioButton_JP_0,
            RadioButton_JP_MinusAndUnderscore, RadioButton_JP_EqualsAndPlus, RadioButton_JP_JP1, RadioButton_JP_Backspace, RadioButton_JP_Tab,
            RadioButton_JP_Q, RadioButton_JP_W, RadioButton_JP_E, RadioButton_JP_R, RadioButton_JP_T,
            RadioButton_JP_Y, RadioButton_JP_U, RadioButton_JP_I, RadioButton_JP_O, RadioButton_JP_P,
            RadioButton_JP_BracketLeft, RadioButton_JP_BracketRight, RadioButton_JP_Enter, RadioButton_JP_CapsLock,
            RadioButton_JP_A, RadioButton_JP_S, RadioButton_JP_D, RadioButton_JP_F, RadioButton_JP_G,
            RadioButton_JP_H, RadioButton_JP_J, RadioButton_JP_K, RadioButton_JP_L,
            RadioButton_JP_SemicolonAndColon, RadioButton_JP_ApostropheAndDoubleQuote, RadioButton_JP_JP2, RadioButton_JP_LeftShift,
            RadioButton_JP_Z, RadioButton_JP_X, RadioButton_JP_C, RadioButton_JP_V, RadioButton_JP_B, RadioButton_JP_N, RadioButton_JP_M,
            RadioButton_JP_CommaAndLessThan, RadioButton_JP_PeriodAndBiggerThan, RadioButton_JP_SlashAndQuestionMark, RadioButton_JP_JP3,
            RadioButton_JP_RightShift, RadioButton_JP_LeftCtrl, RadioButton_JP_LeftGui, RadioButton_JP_LeftAlt, RadioButton_JP_JP4,
            RadioButton_JP_Space, RadioButton_JP_JP5, RadioButton_JP_JP6, RadioButton_JP_RightAlt, RadioButton_JP_RightCtrl, RadioButton_JP_Fn;

        /// <summary>
        /// Order matters: each container is created and stored in its field before the helpers that
        /// add into it run, because AddStyleButton reads wrapPanel_PerKey_Basic and AddKey needs
        /// its target grid.
        /// </summary>
        private void InitializeComponent()
        {
            Grid layoutRoot = new Grid();

            /* 基本模式 */
            scrollViewer_PerKey_Basic = new ScrollViewer { Name = "scrollViewer_PerKey_Basic" };
            wrapPanel_PerKey_Basic = new WrapPanel { Name = "wrapPanel_PerKey_Basic" };
            scrollViewer_PerKey_Basic.Content = wrapPanel_PerKey_Basic;
            layoutRoot.Children.Add(scrollViewer_PerKey_Basic);

            RadioButton_PerKey_Basic_Steady = AddStyleButton("RadioButton_PerKey_Basic_Steady");
            RadioButton_PerKey_Basic_Breath = AddStyleButton("RadioButton_PerKey_Basic_Breath");
            RadioButton_PerKey_Basic_ColorCycle = AddStyleButton("RadioButton_PerKey_Basic_ColorCycle");
            RadioButton_PerKey_Basic_Wave = AddStyleButton("RadioButton_PerKey_Basic_Wave");
            RadioButton_PerKey_Basic_Disco = AddStyleButton("RadioButton_PerKey_Basic_Disco");
            RadioButton_PerKey_Basic_Music = AddStyleButton("RadioButton_PerKey_Basic_Music");
            RadioButton_PerKey_Basic_StarLight = AddStyleButton("RadioButton_PerKey_Basic_StarLight");
            RadioButton_PerKey_Basic_FireWork = AddStyleButton("RadioButton_PerKey_Basic_FireWork");
            RadioButton_PerKey_Basic_Laser = AddStyleButton("RadioButton_PerKey_Basic_Laser");
            RadioButton_PerKey_Basic_Reactive = AddStyleButton("RadioButton_PerKey_Basic_Reactive");
            RadioButton_PerKey_Basic_Ripple = AddStyleButton("RadioButton_PerKey_Basic_Ripple");
            RadioButton_PerKey_Basic_Comet = AddStyleButton("RadioButton_PerKey_Basic_Comet");
            RadioButton_PerKey_Basic_Customize = AddStyleButton("RadioButton_PerKey_Basic_Customize");
            RadioButton_PerKey_Basic_Off = AddStyleButton("RadioButton_PerKey_Basic_Off");

            /* 進階模式 */
            Border_PerKey_Advanced_LayoutRoot = new Border { Name = "Border_PerKey_Advanced_LayoutRoot" };
            Grid_PerKey_Advanced_LayoutRoot = new Grid { Name = "Grid_PerKey_Advanced_LayoutRoot" };
            StackPanel_PerKey_LayoutRoot = new StackPanel { Name = "StackPanel_PerKey_LayoutRoot" };
            PerKey_LayoutRoot_US = new Grid { Name = "PerKey_LayoutRoot_US" };
            PerKey_LayoutRoot_JP = new Grid { Name = "PerKey_LayoutRoot_JP" };
            StackPanel_PerKey_LayoutRoot.Children.Add(PerKey_LayoutRoot_US);
            StackPanel_PerKey_LayoutRoot.Children.Add(PerKey_LayoutRoot_JP);
            Grid_PerKey_Advanced_LayoutRoot.Children.Add(StackPanel_PerKey_LayoutRoot);
            Border_PerKey_Advanced_LayoutRoot.Child = Grid_PerKey_Advanced_LayoutRoot;
            layoutRoot.Children.Add(Border_PerKey_Advanced_LayoutRoot);

            /* US 鍵盤 */
            RadioButton_US_OverStyleMask = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_OverStyleMask");
            RadioButton_US_Escape = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Escape");
            RadioButton_US_F1 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F1");
            RadioButton_US_F2 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F2");
            RadioButton_US_F3 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F3");
            RadioButton_US_F4 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F4");
            RadioButton_US_F5 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F5");
            RadioButton_US_F6 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F6");
            RadioButton_US_F7 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F7");
            RadioButton_US_F8 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F8");
            RadioButton_US_F9 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F9");
            RadioButton_US_F10 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F10");
            RadioButton_US_F11 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F11");
            RadioButton_US_F12 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F12");
            RadioButton_US_PrintScreen = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_PrintScreen");
            RadioButton_US_Insert = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Insert");
            RadioButton_US_Delete = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Delete");
            RadioButton_US_Star = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Star");
            RadioButton_US_KeypadSlash = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_KeypadSlash");
            RadioButton_US_Power = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Power");
            RadioButton_US_UpArrow = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_UpArrow");
            RadioButton_US_LeftArrow = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_LeftArrow");
            RadioButton_US_DownArrow = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_DownArrow");
            RadioButton_US_RightArrow = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_RightArrow");
            RadioButton_US_KeypadPlus = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_KeypadPlus");
            RadioButton_US_KeypadMinus = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_KeypadMinus");
            RadioButton_US_NumLock = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_NumLock");
            RadioButton_US_Keypad7 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad7");
            RadioButton_US_Keypad8 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad8");
            RadioButton_US_Keypad9 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad9");
            RadioButton_US_Keypad4 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad4");
            RadioButton_US_Keypad5 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad5");
            RadioButton_US_Keypad6 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad6");
            RadioButton_US_Keypad1 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad1");
            RadioButton_US_Keypad2 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad2");
            RadioButton_US_Keypad3 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad3");
            RadioButton_US_Keypad0 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad0");
            RadioButton_US_Keypad_Dot = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad_Dot");
            RadioButton_US_Keypad_Enter = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Keypad_Enter");
            RadioButton_US_GraveAccentAndTilde = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_GraveAccentAndTilde");
            RadioButton_US_1 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_1");
            RadioButton_US_2 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_2");
            RadioButton_US_3 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_3");
            RadioButton_US_4 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_4");
            RadioButton_US_5 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_5");
            RadioButton_US_6 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_6");
            RadioButton_US_7 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_7");
            RadioButton_US_8 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_8");
            RadioButton_US_9 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_9");
            RadioButton_US_0 = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_0");
            RadioButton_US_MinusAndUnderscore = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_MinusAndUnderscore");
            RadioButton_US_EqualsAndPlus = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_EqualsAndPlus");
            RadioButton_US_Backspace = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Backspace");
            RadioButton_US_Tab = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Tab");
            RadioButton_US_Q = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Q");
            RadioButton_US_W = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_W");
            RadioButton_US_E = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_E");
            RadioButton_US_R = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_R");
            RadioButton_US_T = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_T");
            RadioButton_US_Y = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Y");
            RadioButton_US_U = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_U");
            RadioButton_US_I = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_I");
            RadioButton_US_O = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_O");
            RadioButton_US_P = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_P");
            RadioButton_US_BracketLeft = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_BracketLeft");
            RadioButton_US_BracketRight = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_BracketRight");
            RadioButton_US_Backslash_Up = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Backslash_Up");
            RadioButton_US_CapsLock = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_CapsLock");
            RadioButton_US_A = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_A");
            RadioButton_US_S = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_S");
            RadioButton_US_D = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_D");
            RadioButton_US_F = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_F");
            RadioButton_US_G = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_G");
            RadioButton_US_H = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_H");
            RadioButton_US_J = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_J");
            RadioButton_US_K = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_K");
            RadioButton_US_L = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_L");
            RadioButton_US_SemicolonAndColon = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_SemicolonAndColon");
            RadioButton_US_ApostropheAndDoubleQuote = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_ApostropheAndDoubleQuote");
            RadioButton_US_Enter = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Enter");
            RadioButton_US_LeftShift = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_LeftShift");
            RadioButton_US_Z = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Z");
            RadioButton_US_X = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_X");
            RadioButton_US_C = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_C");
            RadioButton_US_V = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_V");
            RadioButton_US_B = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_B");
            RadioButton_US_N = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_N");
            RadioButton_US_M = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_M");
            RadioButton_US_CommaAndLessThan = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_CommaAndLessThan");
            RadioButton_US_PeriodAndBiggerThan = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_PeriodAndBiggerThan");
            RadioButton_US_SlashAndQuestionMark = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_SlashAndQuestionMark");
            RadioButton_US_RightShift = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_RightShift");
            RadioButton_US_LeftCtrl = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_LeftCtrl");
            RadioButton_US_LeftGui = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_LeftGui");
            RadioButton_US_LeftAlt = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_LeftAlt");
            RadioButton_US_Space = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Space");
            RadioButton_US_RightAlt = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_RightAlt");
            RadioButton_US_Backslash = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Backslash");
            RadioButton_US_RightCtrl = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_RightCtrl");
            RadioButton_US_Fn = AddKey(PerKey_LayoutRoot_US, "RadioButton_US_Fn");

            /* JP 鍵盤 */
            RadioButton_JP_OverStyleMask = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_OverStyleMask");
            RadioButton_JP_Escape = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Escape");
            RadioButton_JP_F1 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F1");
            RadioButton_JP_F2 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F2");
            RadioButton_JP_F3 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F3");
            RadioButton_JP_F4 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F4");
            RadioButton_JP_F5 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F5");
            RadioButton_JP_F6 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F6");
            RadioButton_JP_F7 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F7");
            RadioButton_JP_F8 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F8");
            RadioButton_JP_F9 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F9");
            RadioButton_JP_F10 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F10");
            RadioButton_JP_F11 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F11");
            RadioButton_JP_F12 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F12");
            RadioButton_JP_PrintScreen = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_PrintScreen");
            RadioButton_JP_Insert = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Insert");
            RadioButton_JP_Delete = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Delete");
            RadioButton_JP_Star = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Star");
            RadioButton_JP_KeypadSlash = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_KeypadSlash");
            RadioButton_JP_Power = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Power");
            RadioButton_JP_UpArrow = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_UpArrow");
            RadioButton_JP_LeftArrow = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_LeftArrow");
            RadioButton_JP_DownArrow = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_DownArrow");
            RadioButton_JP_RightArrow = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_RightArrow");
            RadioButton_JP_KeypadPlus = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_KeypadPlus");
            RadioButton_JP_KeypadMinus = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_KeypadMinus");
            RadioButton_JP_NumLock = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_NumLock");
            RadioButton_JP_Keypad7 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad7");
            RadioButton_JP_Keypad8 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad8");
            RadioButton_JP_Keypad9 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad9");
            RadioButton_JP_Keypad4 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad4");
            RadioButton_JP_Keypad5 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad5");
            RadioButton_JP_Keypad6 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad6");
            RadioButton_JP_Keypad1 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad1");
            RadioButton_JP_Keypad2 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad2");
            RadioButton_JP_Keypad3 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad3");
            RadioButton_JP_Keypad0 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad0");
            RadioButton_JP_Keypad_Dot = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad_Dot");
            RadioButton_JP_Keypad_Enter = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Keypad_Enter");
            RadioButton_JP_GraveAccentAndTilde = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_GraveAccentAndTilde");
            RadioButton_JP_1 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_1");
            RadioButton_JP_2 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_2");
            RadioButton_JP_3 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_3");
            RadioButton_JP_4 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_4");
            RadioButton_JP_5 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_5");
            RadioButton_JP_6 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_6");
            RadioButton_JP_7 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_7");
            RadioButton_JP_8 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_8");
            RadioButton_JP_9 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_9");
            RadioButton_JP_0 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_0");
            RadioButton_JP_MinusAndUnderscore = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_MinusAndUnderscore");
            RadioButton_JP_EqualsAndPlus = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_EqualsAndPlus");
            RadioButton_JP_JP1 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_JP1");
            RadioButton_JP_Backspace = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Backspace");
            RadioButton_JP_Tab = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Tab");
            RadioButton_JP_Q = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Q");
            RadioButton_JP_W = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_W");
            RadioButton_JP_E = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_E");
            RadioButton_JP_R = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_R");
            RadioButton_JP_T = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_T");
            RadioButton_JP_Y = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Y");
            RadioButton_JP_U = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_U");
            RadioButton_JP_I = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_I");
            RadioButton_JP_O = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_O");
            RadioButton_JP_P = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_P");
            RadioButton_JP_BracketLeft = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_BracketLeft");
            RadioButton_JP_BracketRight = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_BracketRight");
            RadioButton_JP_Enter = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Enter");
            RadioButton_JP_CapsLock = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_CapsLock");
            RadioButton_JP_A = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_A");
            RadioButton_JP_S = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_S");
            RadioButton_JP_D = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_D");
            RadioButton_JP_F = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_F");
            RadioButton_JP_G = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_G");
            RadioButton_JP_H = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_H");
            RadioButton_JP_J = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_J");
            RadioButton_JP_K = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_K");
            RadioButton_JP_L = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_L");
            RadioButton_JP_SemicolonAndColon = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_SemicolonAndColon");
            RadioButton_JP_ApostropheAndDoubleQuote = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_ApostropheAndDoubleQuote");
            RadioButton_JP_JP2 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_JP2");
            RadioButton_JP_LeftShift = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_LeftShift");
            RadioButton_JP_Z = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Z");
            RadioButton_JP_X = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_X");
            RadioButton_JP_C = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_C");
            RadioButton_JP_V = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_V");
            RadioButton_JP_B = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_B");
            RadioButton_JP_N = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_N");
            RadioButton_JP_M = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_M");
            RadioButton_JP_CommaAndLessThan = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_CommaAndLessThan");
            RadioButton_JP_PeriodAndBiggerThan = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_PeriodAndBiggerThan");
            RadioButton_JP_SlashAndQuestionMark = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_SlashAndQuestionMark");
            RadioButton_JP_JP3 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_JP3");
            RadioButton_JP_RightShift = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_RightShift");
            RadioButton_JP_LeftCtrl = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_LeftCtrl");
            RadioButton_JP_LeftGui = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_LeftGui");
            RadioButton_JP_LeftAlt = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_LeftAlt");
            RadioButton_JP_JP4 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_JP4");
            RadioButton_JP_Space = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Space");
            RadioButton_JP_JP5 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_JP5");
            RadioButton_JP_JP6 = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_JP6");
            RadioButton_JP_RightAlt = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_RightAlt");
            RadioButton_JP_RightCtrl = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_RightCtrl");
            RadioButton_JP_Fn = AddKey(PerKey_LayoutRoot_JP, "RadioButton_JP_Fn");

            /* 框選範圍 */
            Canvas_PerKey_SelectScope = new Canvas { Name = "Canvas_PerKey_SelectScope", Background = Brushes.Transparent };
            Canvas_PerKey_SelectScope.MouseLeftButtonDown += Canvas_PerKey_SelectScope_MouseLeftButtonDown;
            Canvas_PerKey_SelectScope.MouseLeftButtonUp += Canvas_PerKey_SelectScope_MouseLeftButtonUp;
            Canvas_PerKey_SelectScope.MouseMove += Canvas_PerKey_SelectScope_MouseMove;
            Canvas_PerKey_SelectScope.MouseLeave += Canvas_PerKey_SelectScope_MouseLeave;
            Grid_PerKey_Advanced_LayoutRoot.Children.Add(Canvas_PerKey_SelectScope);

            Content = layoutRoot;
        }

        /// <summary>
        /// Adds one style button to wrapPanel_PerKey_Basic, so it must not be called before that
        /// panel exists.
        /// </summary>
        private RadioButton AddStyleButton(string name)
        {
            RadioButton styleButton = new RadioButton { Name = name };
            // Fires only when the button goes from unchecked to checked.
            styleButton.Checked += RadioButton_PerKey_Basic_Style_Checked;
            // The tunnelling preview event reaches the handler even when the user clicks a button
            // that is already checked, a case that raises no second Checked.
            styleButton.PreviewMouseLeftButtonUp += RadioButton_PerKey_Basic_Style_MouseLeftButtonUp;
            wrapPanel_PerKey_Basic.Children.Add(styleButton);
            return styleButton;
        }

        /// <summary>
        /// Static, so it works only through its arguments and the static PlaceKey.
        /// </summary>
        private static Path AddKey(Grid keyboardRoot, string name)
        {
            Path key = new Path { Name = name };
            // PlaceKey runs before the key joins the grid, so the key is first added to the tree
            // already passed through PlaceKey.
            PlaceKey(keyboardRoot, key);
            // Children are added in call order, so later keys in InitializeComponent render above
            // earlier ones where they overlap.
            keyboardRoot.Children.Add(key);
            return key;
        }
    }
}
