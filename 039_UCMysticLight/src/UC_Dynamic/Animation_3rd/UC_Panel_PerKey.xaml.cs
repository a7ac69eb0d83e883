/*
 * Builds a WPF user control entirely in code: a scrollable row of effect radio buttons sits above
 * a per-key keyboard panel that holds a US and a JP set of key shapes, with a canvas laid over
 * them. InitializeComponent creates each element, sets its Name and hands it to one of two
 * helpers. CreateEffectButton always appends to wrapPanel_PerKey_Basic, and CreateKey appends to
 * the grid it is given, so each container has to exist before its children are made. At the end
 * the US and JP grids are stacked, the canvas shares their grid cell, and a DockPanel becomes the
 * control's content.
 */
namespace UC_Dynamic.Animation_3rd
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Shapes;

    /// <summary>
    /// UC_Panel_PerKey.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_PerKey : UserControl
    {
        #region - Effect Values -
        /// <summary>
        /// Public byte fields that other code can read or set to any value from 0 to 255; nothing
        /// in this part of the class touches them.
        /// </summary>
        public byte PerKey_Effect;
        public byte PerKey_WaveDirection_Value;
        #endregion

        #region - Panel PerKey  -
        /// <summary>
        /// InitializeComponent does not set these four, so they keep the language defaults: both
        /// points at (0,0), the border null and the flag false.
        /// </summary>
        private Point Point_Key_Start;
        private Point Point_Key_End;
        private Border Border_SelectedArea;
        private bool bPerKey_LB_Pressed;
        #endregion

        #region - Layout Elements -
        /// <summary>
        /// Each of these internal fields is assigned exactly once, in InitializeComponent, and
        /// stays null until that method has run.
        /// </summary>
        internal ScrollViewer scrollViewer_PerKey_Basic;
        internal WrapPanel wrapPanel_PerKey_Basic;
        internal RadioButton RadioButton_PerKey_Basic_Steady;
        internal RadioButton RadioButton_PerKey_Basic_Breath;
        internal RadioButton RadioButton_PerKey_Basic_ColorCycle;
        internal RadioButton RadioButton_PerKey_Basic_Wave;
        internal RadioButton RadioButton_PerKey_Basic_Disco;
        internal RadioButton RadioButton_PerKey_Basic_Music;
        internal RadioButton RadioButton_PerKey_Basic_StarLight;
        internal RadioButton RadioButton_PerKey_Basic_FireWork;
        internal RadioButton RadioButton_PerKey_Basic_Laser;
        internal RadioButton RadioButton_PerKey_Basic_Reactive;
        internal RadioButton RadioButton_PerKey_Basic_Ripple;
        internal RadioButton RadioButton_PerKey_Basic_Comet;
        /// <summary>
        /// Effect buttons are added to the wrap panel in the order they are created, so Customize
        /// comes thirteenth and Off comes last, after Comet.
        /// </summary>
        internal RadioButton RadioButton_PerKey_Basic_Customize;
        internal RadioButton RadioButton_PerKey_Basic_Off;
        /// <summary>
        /// The advanced panel nests three levels deep: this Border holds the Grid, and the Grid
        /// holds the StackPanel of key grids along with the selection canvas.
        /// </summary>
        internal Border Border_PerKey_Advanced_LayoutRoot;
        internal Grid Grid_PerKey_Advanced_LayoutRoot;
        internal StackPanel StackPanel_PerKey_LayoutRoot;

        /// <summary>
        /// This grid is the parent of every US key Path, and it holds them as children in the order
        /// CreateKey is called.
        /// </summary>
        internal Grid PerKey_LayoutRoot_US;
        /// <summary>
        /// The mask is created first, so it is the grid's first child; with equal ZIndex, WPF draws
        /// later children on top of it.
        /// </summary>
        internal Path RadioButton_US_OverStyleMask;
        internal Path RadioButton_US_Escape;
        internal Path RadioButton_US_F1;
        internal Path RadioButton_US_F2;
        internal Path RadioButton_US_F3;
        internal Path RadioButton_US_F4;
        internal Path RadioButton_US_F5;
        internal Path RadioButton_US_F6;
        internal Path RadioButton_US_F7;
        internal Path RadioButton_US_F8;
        internal Path RadioButton_US_F9;
        internal Path RadioButton_US_F10;
        internal Path RadioButton_US_F11;
        internal Path RadioButton_US_F12;
        internal Path RadioButton_US_PrintScreen;
        internal Path RadioButton_US_Insert;
        internal Path RadioButton_US_Delete;
        internal Path RadioButton_US_Star;
        internal Path RadioButton_US_KeypadSlash;
        internal Path RadioButton_US_Power;
        internal Path RadioButton_US_UpArrow;
        internal Path RadioButton_US_LeftArrow;
        internal Path RadioButton_US_DownArrow;
        internal Path RadioButton_US_RightArrow;
        internal Path RadioButton_US_KeypadPlus;
        internal Path RadioButton_US_KeypadMinus;
        internal Path RadioButton_US_NumLock;
        internal Path RadioButton_US_Keypad7;
        internal Path RadioButton_US_Keypad8;
        internal Path RadioButton_US_Keypad9;
        internal Path RadioButton_US_Keypad4;
        internal Path RadioButton_US_Keypad5;
        internal Path RadioButton_US_Keypad6;
        internal Path RadioButton_US_Keypad1;
        internal Path RadioButton_US_Keypad2;
        internal Path RadioButton_US_Keypad3;
        internal Path RadioButton_US_Keypad0;
        internal Path RadioButton_US_Keypad_Dot;
        internal Path RadioButton_US_Keypad_Enter;
        internal Path RadioButton_US_GraveAccentAndTilde;
        internal Path RadioButton_US_1;
        internal Path RadioButton_US_2;
        internal Path RadioButton_US_3;
        internal Path RadioButton_US_4;
        internal Path RadioButton_US_5;
        internal Path RadioButton_US_6;
        internal Path RadioButton_US_7;
        internal Path RadioButton_US_8;
        internal Path RadioButton_US_9;
        internal Path RadioButton_US_0;
        internal Path RadioButton_US_MinusAndUnderscore;
        internal Path RadioButton_US_EqualsAndPlus;
        internal Path RadioButton_US_Backspace;
        internal Path RadioButton_US_Tab;
        internal Path RadioButton_US_Q;
        internal Path RadioButton_US_W;
        internal Path RadioButton_US_E;
        internal Path RadioButton_US_R;
        internal Path RadioButton_US_T;
        internal Path RadioButton_US_Y;
        internal Path RadioButton_US_U;
        internal Path RadioButton_US_I;
        internal Path RadioButton_US_O;
        internal Path RadioButton_US_P;
        internal Path RadioButton_US_BracketLeft;
        internal Path RadioButton_US_BracketRight;
        internal Path RadioButton_US_Backslash_Up;
        internal Path RadioButton_US_CapsLock;
        internal Path RadioButton_US_A;
        internal Path RadioButton_US_S;
        internal Path RadioButton_US_D;
        internal Path RadioButton_US_F;
        internal Path RadioButton_US_G;
        internal Path RadioButton_US_H;
        internal Path RadioButton_US_J;
        internal Path RadioButton_US_K;
        internal Path RadioButton_US_L;
        internal Path RadioButton_US_SemicolonAndColon;
        internal Path RadioButton_US_ApostropheAndDoubleQuote;
        internal Path RadioButton_US_Enter;
        internal Path RadioButton_US_LeftShift;
        internal Path RadioButton_US_Z;
        internal Path RadioButton_US_X;
        internal Path RadioButton_US_C;
        internal Path RadioButton_US_V;
        internal Path RadioButton_US_B;
        internal Path RadioButton_US_N;
        internal Path RadioButton_US_M;
        internal Path RadioButton_US_CommaAndLessThan;
        internal Path RadioButton_US_PeriodAndBiggerThan;
        internal Path RadioButton_US_SlashAndQuestionMark;
        internal Path RadioButton_US_RightShift;
        internal Path RadioButton_US_LeftCtrl;
        internal Path RadioButton_US_LeftGui;
        internal Path RadioButton_US_LeftAlt;
        internal Path RadioButton_US_Space;
        internal Path RadioButton_US_RightAlt;
        internal Path RadioButton_US_Backslash;
        internal Path RadioButton_US_RightCtrl;
        internal Path RadioButton_US_Fn;

        /// <summary>
        /// The JP set follows the US pattern, but it adds JP1 to JP6, has no Backslash or
        /// Backslash_Up key, and creates Enter right after BracketRight.
        /// </summary>
        internal Grid PerKey_LayoutRoot_JP;
        internal Path RadioButton_JP_OverStyleMask;
        internal Path RadioButton_JP_Escape;
        internal Path RadioButton_JP_F1;
        internal Path RadioButton_JP_F2;
        internal Path RadioButton_JP_F3;
        internal Path RadioButton_JP_F4;
        internal Path RadioButton_JP_F5;
        internal Path RadioButton_JP_F6;
        internal Path RadioButton_JP_F7;
        internal Path RadioButton_JP_F8;
        internal Path RadioButton_JP_F9;
        internal Path RadioButton_JP_F10;
        internal Path RadioButton_JP_F11;
        internal Path RadioButton_JP_F12;
        internal Path RadioButton_JP_PrintScreen;
        internal Path RadioButton_JP_Insert;
        internal Path RadioButton_JP_Delete;
        internal Path RadioButton_JP_Star;
        internal Path RadioButton_JP_KeypadSlash;
        internal Path RadioButton_JP_Power;
        internal Path RadioButton_JP_UpArrow;
        internal Path RadioButton_JP_LeftArrow;
        internal Path RadioButton_JP_DownArrow;
        internal Path RadioButton_JP_RightArrow;
        internal Path RadioButton_JP_KeypadPlus;
        internal Path RadioButton_JP_KeypadMinus;
        internal Path RadioButton_JP_NumLock;
        internal Path RadioButton_JP_Keypad7;
        internal Path RadioButton_JP_Keypad8;
        internal Path RadioButton_JP_Keypad9;
        internal Path RadioButton_JP_Keypad4;
        internal Path RadioButton_JP_Keypad5;
        internal Path RadioButton_JP_Keypad6;
        internal Path RadioButton_JP_Keypad1;
        internal Path RadioButton_JP_Keypad2;
        internal Path RadioButton_JP_Keypad3;
        internal Path RadioButton_JP_Keypad0;
        internal Path RadioButton_JP_Keypad_Dot;
        internal Path RadioButton_JP_Keypad_Enter;
        internal Path RadioButton_JP_GraveAccentAndTilde;
        internal Path RadioButton_JP_1;
        internal Path RadioButton_JP_2;
        internal Path RadioButton_JP_3;
        internal Path RadioButton_JP_4;
        internal Path RadioButton_JP_5;
        internal Path RadioButton_JP_6;
        internal Path RadioButton_JP_7;
        internal Path RadioButton_JP_8;
        internal Path RadioButton_JP_9;
        internal Path RadioButton_JP_0;
        internal Path RadioButton_JP_MinusAndUnderscore;
        internal Path RadioButton_JP_EqualsAndPlus;
        internal Path RadioButton_JP_JP1;
        internal Path RadioButton_JP_Backspace;
        internal Path RadioButton_JP_Tab;
        internal Path RadioButton_JP_Q;
        internal Path RadioButton_JP_W;
        internal Path RadioButton_JP_E;
        internal Path RadioButton_JP_R;
        internal Path RadioButton_JP_T;
        internal Path RadioButton_JP_Y;
        internal Path RadioButton_JP_U;
        internal Path RadioButton_JP_I;
        internal Path RadioButton_JP_O;
        internal Path RadioButton_JP_P;
        internal Path RadioButton_JP_BracketLeft;
        internal Path RadioButton_JP_BracketRight;
        internal Path RadioButton_JP_Enter;
        internal Path RadioButton_JP_CapsLock;
        internal Path RadioButton_JP_A;
        internal Path RadioButton_JP_S;
        internal Path RadioButton_JP_D;
        internal Path RadioButton_JP_F;
        internal Path RadioButton_JP_G;
        internal Path RadioButton_JP_H;
        internal Path RadioButton_JP_J;
        internal Path RadioButton_JP_K;
        internal Path RadioButton_JP_L;
        internal Path RadioButton_JP_SemicolonAndColon;
        internal Path RadioButton_JP_ApostropheAndDoubleQuote;
        internal Path RadioButton_JP_JP2;
        internal Path RadioButton_JP_LeftShift;
        internal Path RadioButton_JP_Z;
        internal Path RadioButton_JP_X;
        internal Path RadioButton_JP_C;
        internal Path RadioButton_JP_V;
        internal Path RadioButton_JP_B;
        internal Path RadioButton_JP_N;
        internal Path RadioButton_JP_M;
        internal Path RadioButton_JP_CommaAndLessThan;
        internal Path RadioButton_JP_PeriodAndBiggerThan;
        internal Path RadioButton_JP_SlashAndQuestionMark;
        internal Path RadioButton_JP_JP3;
        internal Path RadioButton_JP_RightShift;
        internal Path RadioButton_JP_LeftCtrl;
        internal Path RadioButton_JP_LeftGui;
        internal Path RadioButton_JP_LeftAlt;
        internal Path RadioButton_JP_JP4;
        internal Path RadioButton_JP_Space;
        internal Path RadioButton_JP_JP5;
        internal Path RadioButton_JP_JP6;
        internal Path RadioButton_JP_RightAlt;
        internal Path RadioButton_JP_RightCtrl;
        internal Path RadioButton_JP_Fn;

        /// <summary>
        /// The canvas is added to Grid_PerKey_Advanced_LayoutRoot after the StackPanel and is given
        /// no row or column, so it covers the same cell and is drawn above every key.
        /// </summary>
        internal Canvas Canvas_PerKey_SelectScope;
        #endregion

        #region - Layout -
        /// <summary>
        /// The order of steps matters. wrapPanel_PerKey_Basic must be created before the first
        /// CreateEffectButton call, because that helper dereferences the field and would throw
        /// NullReferenceException if it were still null. Each layout grid is created before the
        /// keys that go into it, and the scroll viewer only wraps the wrap panel once all fourteen
        /// buttons are in it. The final DockPanel docks the scroll viewer to the top; the Border is
        /// added last, so with LastChildFill at its default of true it fills the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            #region -- Basic effects --
            this.wrapPanel_PerKey_Basic = new WrapPanel { Name = "wrapPanel_PerKey_Basic" };
            this.RadioButton_PerKey_Basic_Steady = this.CreateEffectButton("RadioButton_PerKey_Basic_Steady");
            this.RadioButton_PerKey_Basic_Breath = this.CreateEffectButton("RadioButton_PerKey_Basic_Breath");
            this.RadioButton_PerKey_Basic_ColorCycle = this.CreateEffectButton("RadioButton_PerKey_Basic_ColorCycle");
            this.RadioButton_PerKey_Basic_Wave = this.CreateEffectButton("RadioButton_PerKey_Basic_Wave");
            this.RadioButton_PerKey_Basic_Disco = this.CreateEffectButton("RadioButton_PerKey_Basic_Disco");
            this.RadioButton_PerKey_Basic_Music = this.CreateEffectButton("RadioButton_PerKey_Basic_Music");
            this.RadioButton_PerKey_Basic_StarLight = this.CreateEffectButton("RadioButton_PerKey_Basic_StarLight");
            this.RadioButton_PerKey_Basic_FireWork = this.CreateEffectButton("RadioButton_PerKey_Basic_FireWork");
            this.RadioButton_PerKey_Basic_Laser = this.CreateEffectButton("RadioButton_PerKey_Basic_Laser");
            this.RadioButton_PerKey_Basic_Reactive = this.CreateEffectButton("RadioButton_PerKey_Basic_Reactive");
            this.RadioButton_PerKey_Basic_Ripple = this.CreateEffectButton("RadioButton_PerKey_Basic_Ripple");
            this.RadioButton_PerKey_Basic_Comet = this.CreateEffectButton("RadioButton_PerKey_Basic_Comet");
            this.RadioButton_PerKey_Basic_Customize = this.CreateEffectButton("RadioButton_PerKey_Basic_Customize");
            this.RadioButton_PerKey_Basic_Off = this.CreateEffectButton("RadioButton_PerKey_Basic_Off");
            this.scrollViewer_PerKey_Basic = new ScrollViewer
            {
                Name = "scrollViewer_PerKey_Basic",
                Content = this.wrapPanel_PerKey_Basic
            };
            #endregion

            #region -- US layout --
            this.PerKey_LayoutRoot_US = new Grid { Name = "PerKey_LayoutRoot_US" };
            this.RadioButton_US_OverStyleMask = this.CreateKey("RadioButton_US_OverStyleMask", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Escape = this.CreateKey("RadioButton_US_Escape", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F1 = this.CreateKey("RadioButton_US_F1", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F2 = this.CreateKey("RadioButton_US_F2", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F3 = this.CreateKey("RadioButton_US_F3", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F4 = this.CreateKey("RadioButton_US_F4", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F5 = this.CreateKey("RadioButton_US_F5", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F6 = this.CreateKey("RadioButton_US_F6", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F7 = this.CreateKey("RadioButton_US_F7", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F8 = this.CreateKey("RadioButton_US_F8", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F9 = this.CreateKey("RadioButton_US_F9", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F10 = this.CreateKey("RadioButton_US_F10", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F11 = this.CreateKey("RadioButton_US_F11", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F12 = this.CreateKey("RadioButton_US_F12", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_PrintScreen = this.CreateKey("RadioButton_US_PrintScreen", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Insert = this.CreateKey("RadioButton_US_Insert", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Delete = this.CreateKey("RadioButton_US_Delete", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Star = this.CreateKey("RadioButton_US_Star", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_KeypadSlash = this.CreateKey("RadioButton_US_KeypadSlash", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Power = this.CreateKey("RadioButton_US_Power", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_UpArrow = this.CreateKey("RadioButton_US_UpArrow", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_LeftArrow = this.CreateKey("RadioButton_US_LeftArrow", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_DownArrow = this.CreateKey("RadioButton_US_DownArrow", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_RightArrow = this.CreateKey("RadioButton_US_RightArrow", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_KeypadPlus = this.CreateKey("RadioButton_US_KeypadPlus", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_KeypadMinus = this.CreateKey("RadioButton_US_KeypadMinus", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_NumLock = this.CreateKey("RadioButton_US_NumLock", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad7 = this.CreateKey("RadioButton_US_Keypad7", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad8 = this.CreateKey("RadioButton_US_Keypad8", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad9 = this.CreateKey("RadioButton_US_Keypad9", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad4 = this.CreateKey("RadioButton_US_Keypad4", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad5 = this.CreateKey("RadioButton_US_Keypad5", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad6 = this.CreateKey("RadioButton_US_Keypad6", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad1 = this.CreateKey("RadioButton_US_Keypad1", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad2 = this.CreateKey("RadioButton_US_Keypad2", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad3 = this.CreateKey("RadioButton_US_Keypad3", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad0 = this.CreateKey("RadioButton_US_Keypad0", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad_Dot = this.CreateKey("RadioButton_US_Keypad_Dot", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Keypad_Enter = this.CreateKey("RadioButton_US_Keypad_Enter", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_GraveAccentAndTilde = this.CreateKey("RadioButton_US_GraveAccentAndTilde", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_1 = this.CreateKey("RadioButton_US_1", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_2 = this.CreateKey("RadioButton_US_2", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_3 = this.CreateKey("RadioButton_US_3", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_4 = this.CreateKey("RadioButton_US_4", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_5 = this.CreateKey("RadioButton_US_5", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_6 = this.CreateKey("RadioButton_US_6", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_7 = this.CreateKey("RadioButton_US_7", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_8 = this.CreateKey("RadioButton_US_8", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_9 = this.CreateKey("RadioButton_US_9", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_0 = this.CreateKey("RadioButton_US_0", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_MinusAndUnderscore = this.CreateKey("RadioButton_US_MinusAndUnderscore", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_EqualsAndPlus = this.CreateKey("RadioButton_US_EqualsAndPlus", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Backspace = this.CreateKey("RadioButton_US_Backspace", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Tab = this.CreateKey("RadioButton_US_Tab", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Q = this.CreateKey("RadioButton_US_Q", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_W = this.CreateKey("RadioButton_US_W", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_E = this.CreateKey("RadioButton_US_E", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_R = this.CreateKey("RadioButton_US_R", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_T = this.CreateKey("RadioButton_US_T", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Y = this.CreateKey("RadioButton_US_Y", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_U = this.CreateKey("RadioButton_US_U", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_I = this.CreateKey("RadioButton_US_I", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_O = this.CreateKey("RadioButton_US_O", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_P = this.CreateKey("RadioButton_US_P", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_BracketLeft = this.CreateKey("RadioButton_US_BracketLeft", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_BracketRight = this.CreateKey("RadioButton_US_BracketRight", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Backslash_Up = this.CreateKey("RadioButton_US_Backslash_Up", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_CapsLock = this.CreateKey("RadioButton_US_CapsLock", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_A = this.CreateKey("RadioButton_US_A", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_S = this.CreateKey("RadioButton_US_S", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_D = this.CreateKey("RadioButton_US_D", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_F = this.CreateKey("RadioButton_US_F", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_G = this.CreateKey("RadioButton_US_G", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_H = this.CreateKey("RadioButton_US_H", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_J = this.CreateKey("RadioButton_US_J", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_K = this.CreateKey("RadioButton_US_K", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_L = this.CreateKey("RadioButton_US_L", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_SemicolonAndColon = this.CreateKey("RadioButton_US_SemicolonAndColon", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_ApostropheAndDoubleQuote = this.CreateKey("RadioButton_US_ApostropheAndDoubleQuote", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Enter = this.CreateKey("RadioButton_US_Enter", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_LeftShift = this.CreateKey("RadioButton_US_LeftShift", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Z = this.CreateKey("RadioButton_US_Z", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_X = this.CreateKey("RadioButton_US_X", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_C = this.CreateKey("RadioButton_US_C", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_V = this.CreateKey("RadioButton_US_V", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_B = this.CreateKey("RadioButton_US_B", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_N = this.CreateKey("RadioButton_US_N", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_M = this.CreateKey("RadioButton_US_M", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_CommaAndLessThan = this.CreateKey("RadioButton_US_CommaAndLessThan", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_PeriodAndBiggerThan = this.CreateKey("RadioButton_US_PeriodAndBiggerThan", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_SlashAndQuestionMark = this.CreateKey("RadioButton_US_SlashAndQuestionMark", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_RightShift = this.CreateKey("RadioButton_US_RightShift", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_LeftCtrl = this.CreateKey("RadioButton_US_LeftCtrl", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_LeftGui = this.CreateKey("RadioButton_US_LeftGui", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_LeftAlt = this.CreateKey("RadioButton_US_LeftAlt", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Space = this.CreateKey("RadioButton_US_Space", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_RightAlt = this.CreateKey("RadioButton_US_RightAlt", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Backslash = this.CreateKey("RadioButton_US_Backslash", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_RightCtrl = this.CreateKey("RadioButton_US_RightCtrl", this.PerKey_LayoutRoot_US);
            this.RadioButton_US_Fn = this.CreateKey("RadioButton_US_Fn", this.PerKey_LayoutRoot_US);
            #endregion

            #region -- JP layout --
            this.PerKey_LayoutRoot_JP = new Grid { Name = "PerKey_LayoutRoot_JP" };
            this.RadioButton_JP_OverStyleMask = this.CreateKey("RadioButton_JP_OverStyleMask", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Escape = this.CreateKey("RadioButton_JP_Escape", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F1 = this.CreateKey("RadioButton_JP_F1", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F2 = this.CreateKey("RadioButton_JP_F2", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F3 = this.CreateKey("RadioButton_JP_F3", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F4 = this.CreateKey("RadioButton_JP_F4", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F5 = this.CreateKey("RadioButton_JP_F5", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F6 = this.CreateKey("RadioButton_JP_F6", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F7 = this.CreateKey("RadioButton_JP_F7", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F8 = this.CreateKey("RadioButton_JP_F8", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F9 = this.CreateKey("RadioButton_JP_F9", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F10 = this.CreateKey("RadioButton_JP_F10", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F11 = this.CreateKey("RadioButton_JP_F11", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F12 = this.CreateKey("RadioButton_JP_F12", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_PrintScreen = this.CreateKey("RadioButton_JP_PrintScreen", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Insert = this.CreateKey("RadioButton_JP_Insert", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Delete = this.CreateKey("RadioButton_JP_Delete", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Star = this.CreateKey("RadioButton_JP_Star", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_KeypadSlash = this.CreateKey("RadioButton_JP_KeypadSlash", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Power = this.CreateKey("RadioButton_JP_Power", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_UpArrow = this.CreateKey("RadioButton_JP_UpArrow", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_LeftArrow = this.CreateKey("RadioButton_JP_LeftArrow", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_DownArrow = this.CreateKey("RadioButton_JP_DownArrow", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_RightArrow = this.CreateKey("RadioButton_JP_RightArrow", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_KeypadPlus = this.CreateKey("RadioButton_JP_KeypadPlus", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_KeypadMinus = this.CreateKey("RadioButton_JP_KeypadMinus", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_NumLock = this.CreateKey("RadioButton_JP_NumLock", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad7 = this.CreateKey("RadioButton_JP_Keypad7", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad8 = this.CreateKey("RadioButton_JP_Keypad8", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad9 = this.CreateKey("RadioButton_JP_Keypad9", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad4 = this.CreateKey("RadioButton_JP_Keypad4", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad5 = this.CreateKey("RadioButton_JP_Keypad5", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad6 = this.CreateKey("RadioButton_JP_Keypad6", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad1 = this.CreateKey("RadioButton_JP_Keypad1", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad2 = this.CreateKey("RadioButton_JP_Keypad2", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad3 = this.CreateKey("RadioButton_JP_Keypad3", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad0 = this.CreateKey("RadioButton_JP_Keypad0", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad_Dot = this.CreateKey("RadioButton_JP_Keypad_Dot", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Keypad_Enter = this.CreateKey("RadioButton_JP_Keypad_Enter", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_GraveAccentAndTilde = this.CreateKey("RadioButton_JP_GraveAccentAndTilde", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_1 = this.CreateKey("RadioButton_JP_1", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_2 = this.CreateKey("RadioButton_JP_2", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_3 = this.CreateKey("RadioButton_JP_3", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_4 = this.CreateKey("RadioButton_JP_4", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_5 = this.CreateKey("RadioButton_JP_5", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_6 = this.CreateKey("RadioButton_JP_6", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_7 = this.CreateKey("RadioButton_JP_7", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_8 = this.CreateKey("RadioButton_JP_8", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_9 = this.CreateKey("RadioButton_JP_9", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_0 = this.CreateKey("RadioButton_JP_0", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_MinusAndUnderscore = this.CreateKey("RadioButton_JP_MinusAndUnderscore", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_EqualsAndPlus = this.CreateKey("RadioButton_JP_EqualsAndPlus", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_JP1 = this.CreateKey("RadioButton_JP_JP1", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Backspace = this.CreateKey("RadioButton_JP_Backspace", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Tab = this.CreateKey("RadioButton_JP_Tab", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Q = this.CreateKey("RadioButton_JP_Q", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_W = this.CreateKey("RadioButton_JP_W", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_E = this.CreateKey("RadioButton_JP_E", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_R = this.CreateKey("RadioButton_JP_R", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_T = this.CreateKey("RadioButton_JP_T", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Y = this.CreateKey("RadioButton_JP_Y", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_U = this.CreateKey("RadioButton_JP_U", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_I = this.CreateKey("RadioButton_JP_I", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_O = this.CreateKey("RadioButton_JP_O", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_P = this.CreateKey("RadioButton_JP_P", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_BracketLeft = this.CreateKey("RadioButton_JP_BracketLeft", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_BracketRight = this.CreateKey("RadioButton_JP_BracketRight", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Enter = this.CreateKey("RadioButton_JP_Enter", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_CapsLock = this.CreateKey("RadioButton_JP_CapsLock", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_A = this.CreateKey("RadioButton_JP_A", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_S = this.CreateKey("RadioButton_JP_S", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_D = this.CreateKey("RadioButton_JP_D", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_F = this.CreateKey("RadioButton_JP_F", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_G = this.CreateKey("RadioButton_JP_G", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_H = this.CreateKey("RadioButton_JP_H", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_J = this.CreateKey("RadioButton_JP_J", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_K = this.CreateKey("RadioButton_JP_K", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_L = this.CreateKey("RadioButton_JP_L", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_SemicolonAndColon = this.CreateKey("RadioButton_JP_SemicolonAndColon", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_ApostropheAndDoubleQuote = this.CreateKey("RadioButton_JP_ApostropheAndDoubleQuote", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_JP2 = this.CreateKey("RadioButton_JP_JP2", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_LeftShift = this.CreateKey("RadioButton_JP_LeftShift", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Z = this.CreateKey("RadioButton_JP_Z", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_X = this.CreateKey("RadioButton_JP_X", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_C = this.CreateKey("RadioButton_JP_C", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_V = this.CreateKey("RadioButton_JP_V", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_B = this.CreateKey("RadioButton_JP_B", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_N = this.CreateKey("RadioButton_JP_N", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_M = this.CreateKey("RadioButton_JP_M", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_CommaAndLessThan = this.CreateKey("RadioButton_JP_CommaAndLessThan", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_PeriodAndBiggerThan = this.CreateKey("RadioButton_JP_PeriodAndBiggerThan", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_SlashAndQuestionMark = this.CreateKey("RadioButton_JP_SlashAndQuestionMark", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_JP3 = this.CreateKey("RadioButton_JP_JP3", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_RightShift = this.CreateKey("RadioButton_JP_RightShift", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_LeftCtrl = this.CreateKey("RadioButton_JP_LeftCtrl", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_LeftGui = this.CreateKey("RadioButton_JP_LeftGui", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_LeftAlt = this.CreateKey("RadioButton_JP_LeftAlt", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_JP4 = this.CreateKey("RadioButton_JP_JP4", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Space = this.CreateKey("RadioButton_JP_Space", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_JP5 = this.CreateKey("RadioButton_JP_JP5", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_JP6 = this.CreateKey("RadioButton_JP_JP6", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_RightAlt = this.CreateKey("RadioButton_JP_RightAlt", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_RightCtrl = this.CreateKey("RadioButton_JP_RightCtrl", this.PerKey_LayoutRoot_JP);
            this.RadioButton_JP_Fn = this.CreateKey("RadioButton_JP_Fn", this.PerKey_LayoutRoot_JP);
            #endregion

            #region -- Advanced root --
            this.StackPanel_PerKey_LayoutRoot = new StackPanel { Name = "StackPanel_PerKey_LayoutRoot" };
            this.StackPanel_PerKey_LayoutRoot.Children.Add(this.PerKey_LayoutRoot_US);
            this.StackPanel_PerKey_LayoutRoot.Children.Add(this.PerKey_LayoutRoot_JP);

            this.Canvas_PerKey_SelectScope = new Canvas { Name = "Canvas_PerKey_SelectScope" };

            this.Grid_PerKey_Advanced_LayoutRoot = new Grid { Name = "Grid_PerKey_Advanced_LayoutRoot" };
            this.Grid_PerKey_Advanced_LayoutRoot.Children.Add(this.StackPanel_PerKey_LayoutRoot);
            this.Grid_PerKey_Advanced_LayoutRoot.Children.Add(this.Canvas_PerKey_SelectScope);

            this.Border_PerKey_Advanced_LayoutRoot = new Border
            {
                Name = "Border_PerKey_Advanced_LayoutRoot",
                Child = this.Grid_PerKey_Advanced_LayoutRoot
            };
            #endregion

            DockPanel layoutRoot = new DockPanel();
            DockPanel.SetDock(this.scrollViewer_PerKey_Basic, Dock.Top);
            layoutRoot.Children.Add(this.scrollViewer_PerKey_Basic);
            layoutRoot.Children.Add(this.Border_PerKey_Advanced_LayoutRoot);
            this.Content = layoutRoot;
        }

        /// <summary>
        /// Makes one named effect RadioButton and attaches it to the shared wrap panel, so the
        /// buttons' visual order follows the order of the calls.
        /// </summary>
        private RadioButton CreateEffectButton(string name)
        {
            // No GroupName is set here, so the buttons group by their shared parent, the wrap
            // panel.
            RadioButton rBtn = new RadioButton { Name = name };
            this.wrapPanel_PerKey_Basic.Children.Add(rBtn);
            // The returned object is the same instance that was added to the panel, so the field
            // and the visual child refer to one button.
            return rBtn;
        }

        /// <summary>
        /// Makes one named key Path and attaches it to the given grid. A null parent would throw
        /// when Children is read.
        /// </summary>
        private Path CreateKey(string name, Grid parent)
        {
            // Each call makes a new Path, so one element is never added to two parents, which WPF
            // would reject with an exception.
            Path key = new Path { Name = name };
            // With no Data, Fill or Stroke set here, the Path has no geometry and draws nothing as
            // created.
            parent.Children.Add(key);
            // Returning the new Path lets InitializeComponent store it in the matching field while
            // the grid keeps it as a child.
            return key;
        }
        #endregion
    }
}
