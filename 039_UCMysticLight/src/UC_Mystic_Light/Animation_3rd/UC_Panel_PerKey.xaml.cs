using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_PerKey : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Selected effect, kept as a raw byte; this part of the class defines no mapping from
        /// values to effects, so check the other code that reads it before renumbering.
        /// </summary>
        public byte PerKey_Effect;
        /// <summary>
        /// Wave direction as a raw byte, also with no range checks here.
        /// </summary>
        public byte PerKey_WaveDirection_Value;

        /// <summary>
        /// Where the drag selection starts. Together with Point_Key_End it defines the selection
        /// rectangle; either corner can be the top-left, so take min and max of the coordinates
        /// before building a rectangle.
        /// </summary>
        Point Point_Key_Start;
        /// <summary>
        /// Latest pointer position during the drag; it changes on every move while
        /// bPerKey_LB_Pressed is true.
        /// </summary>
        Point Point_Key_End;
        /// <summary>
        /// Visual rectangle for the drag selection. It stays null until something creates it, so
        /// check for null before using it.
        /// </summary>
        Border Border_SelectedArea;
        /// <summary>
        /// True only between left-button press and release. Move handling should read this flag so
        /// that hover without a press does not grow a selection. If the release happens outside the
        /// control and no capture is held, the flag can stay true.
        /// </summary>
        bool bPerKey_LB_Pressed = false;

        /// <summary>
        /// Scroll host for the basic effect choices.
        /// </summary>
        internal System.Windows.Controls.ScrollViewer scrollViewer_PerKey_Basic;
        internal System.Windows.Controls.WrapPanel wrapPanel_PerKey_Basic;

        /// <summary>
        /// Effect choices. These are separate RadioButton fields with no shared group set here, so
        /// any mutual exclusion and the value written to PerKey_Effect depend on the markup or the
        /// handlers.
        /// </summary>
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Steady;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Breath;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_ColorCycle;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Wave;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Disco;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Music;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_StarLight;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_FireWork;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Laser;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Reactive;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Ripple;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Comet;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Customize;
        internal System.Windows.Controls.RadioButton RadioButton_PerKey_Basic_Off;
        /// <summary>
        /// Border and grid of the advanced area, kept apart from the basic wrap panel so each can
        /// be shown or hidden on its own.
        /// </summary>
        internal System.Windows.Controls.Border Border_PerKey_Advanced_LayoutRoot;
        internal System.Windows.Controls.Grid Grid_PerKey_Advanced_LayoutRoot;

        /// <summary>
        /// Holds the per-key layouts; the US and JP grids below are alternatives in the same place.
        /// </summary>
        internal System.Windows.Controls.StackPanel StackPanel_PerKey_LayoutRoot;

        /// <summary>
        /// US layout root. Every key below is a Path shape, not a RadioButton, despite the field
        /// names, so selection state has to be tracked by code rather than an IsChecked property.
        /// </summary>
        internal System.Windows.Controls.Grid PerKey_LayoutRoot_US;
        /// <summary>
        /// Mask shape that is not a key; leave it out when collecting keys for a hit test or a
        /// selection.
        /// </summary>
        internal System.Windows.Shapes.Path RadioButton_US_OverStyleMask;
        internal System.Windows.Shapes.Path RadioButton_US_Escape;
        internal System.Windows.Shapes.Path RadioButton_US_F1;
        internal System.Windows.Shapes.Path RadioButton_US_F2;
        internal System.Windows.Shapes.Path RadioButton_US_F3;
        internal System.Windows.Shapes.Path RadioButton_US_F4;
        internal System.Windows.Shapes.Path RadioButton_US_F5;
        internal System.Windows.Shapes.Path RadioButton_US_F6;
        internal System.Windows.Shapes.Path RadioButton_US_F7;
        internal System.Windows.Shapes.Path RadioButton_US_F8;
        internal System.Windows.Shapes.Path RadioButton_US_F9;
        internal System.Windows.Shapes.Path RadioButton_US_F10;
        internal System.Windows.Shapes.Path RadioButton_US_F11;
        internal System.Windows.Shapes.Path RadioButton_US_F12;
        internal System.Windows.Shapes.Path RadioButton_US_PrintScreen;
        internal System.Windows.Shapes.Path RadioButton_US_Insert;
        internal System.Windows.Shapes.Path RadioButton_US_Delete;
        internal System.Windows.Shapes.Path RadioButton_US_Star;
        internal System.Windows.Shapes.Path RadioButton_US_KeypadSlash;
        /// <summary>
        /// Power is declared with the key shapes, so a selection that walks every Path in the grid
        /// will include it.
        /// </summary>
        internal System.Windows.Shapes.Path RadioButton_US_Power;
        internal System.Windows.Shapes.Path RadioButton_US_UpArrow;
        internal System.Windows.Shapes.Path RadioButton_US_LeftArrow;
        internal System.Windows.Shapes.Path RadioButton_US_DownArrow;
        internal System.Windows.Shapes.Path RadioButton_US_RightArrow;
        internal System.Windows.Shapes.Path RadioButton_US_KeypadPlus;
        internal System.Windows.Shapes.Path RadioButton_US_KeypadMinus;
        internal System.Windows.Shapes.Path RadioButton_US_NumLock;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad7;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad8;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad9;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad4;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad5;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad6;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad1;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad2;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad3;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad0;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad_Dot;
        internal System.Windows.Shapes.Path RadioButton_US_Keypad_Enter;
        internal System.Windows.Shapes.Path RadioButton_US_GraveAccentAndTilde;
        internal System.Windows.Shapes.Path RadioButton_US_1;
        internal System.Windows.Shapes.Path RadioButton_US_2;
        internal System.Windows.Shapes.Path RadioButton_US_3;
        internal System.Windows.Shapes.Path RadioButton_US_4;
        internal System.Windows.Shapes.Path RadioButton_US_5;
        internal System.Windows.Shapes.Path RadioButton_US_6;
        internal System.Windows.Shapes.Path RadioButton_US_7;
        internal System.Windows.Shapes.Path RadioButton_US_8;
        internal System.Windows.Shapes.Path RadioButton_US_9;
        internal System.Windows.Shapes.Path RadioButton_US_0;
        internal System.Windows.Shapes.Path RadioButton_US_MinusAndUnderscore;
        internal System.Windows.Shapes.Path RadioButton_US_EqualsAndPlus;
        internal System.Windows.Shapes.Path RadioButton_US_Backspace;
        internal System.Windows.Shapes.Path RadioButton_US_Tab;
        internal System.Windows.Shapes.Path RadioButton_US_Q;
        internal System.Windows.Shapes.Path RadioButton_US_W;
        internal System.Windows.Shapes.Path RadioButton_US_E;
        internal System.Windows.Shapes.Path RadioButton_US_R;
        internal System.Windows.Shapes.Path RadioButton_US_T;
        internal System.Windows.Shapes.Path RadioButton_US_Y;
        internal System.Windows.Shapes.Path RadioButton_US_U;
        internal System.Windows.Shapes.Path RadioButton_US_I;
        internal System.Windows.Shapes.Path RadioButton_US_O;
        internal System.Windows.Shapes.Path RadioButton_US_P;
        internal System.Windows.Shapes.Path RadioButton_US_BracketLeft;
        internal System.Windows.Shapes.Path RadioButton_US_BracketRight;
        /// <summary>
        /// The US layout has two backslash shapes, this one in the upper row and
        /// RadioButton_US_Backslash in the bottom row; treat them as two different keys.
        /// </summary>
        internal System.Windows.Shapes.Path RadioButton_US_Backslash_Up;
        internal System.Windows.Shapes.Path RadioButton_US_CapsLock;
        internal System.Windows.Shapes.Path RadioButton_US_A;
        internal System.Windows.Shapes.Path RadioButton_US_S;
        internal System.Windows.Shapes.Path RadioButton_US_D;
        internal System.Windows.Shapes.Path RadioButton_US_F;
        internal System.Windows.Shapes.Path RadioButton_US_G;
        internal System.Windows.Shapes.Path RadioButton_US_H;
        internal System.Windows.Shapes.Path RadioButton_US_J;
        internal System.Windows.Shapes.Path RadioButton_US_K;
        internal System.Windows.Shapes.Path RadioButton_US_L;
        internal System.Windows.Shapes.Path RadioButton_US_SemicolonAndColon;
        internal System.Windows.Shapes.Path RadioButton_US_ApostropheAndDoubleQuote;
        internal System.Windows.Shapes.Path RadioButton_US_Enter;
        internal System.Windows.Shapes.Path RadioButton_US_LeftShift;
        internal System.Windows.Shapes.Path RadioButton_US_Z;
        internal System.Windows.Shapes.Path RadioButton_US_X;
        internal System.Windows.Shapes.Path RadioButton_US_C;
        internal System.Windows.Shapes.Path RadioButton_US_V;
        internal System.Windows.Shapes.Path RadioButton_US_B;
        internal System.Windows.Shapes.Path RadioButton_US_N;
        internal System.Windows.Shapes.Path RadioButton_US_M;
        internal System.Windows.Shapes.Path RadioButton_US_CommaAndLessThan;
        internal System.Windows.Shapes.Path RadioButton_US_PeriodAndBiggerThan;
        internal System.Windows.Shapes.Path RadioButton_US_SlashAndQuestionMark;
        internal System.Windows.Shapes.Path RadioButton_US_RightShift;
        internal System.Windows.Shapes.Path RadioButton_US_LeftCtrl;
        internal System.Windows.Shapes.Path RadioButton_US_LeftGui;
        internal System.Windows.Shapes.Path RadioButton_US_LeftAlt;
        internal System.Windows.Shapes.Path RadioButton_US_Space;
        internal System.Windows.Shapes.Path RadioButton_US_RightAlt;
        internal System.Windows.Shapes.Path RadioButton_US_Backslash;
        internal System.Windows.Shapes.Path RadioButton_US_RightCtrl;
        internal System.Windows.Shapes.Path RadioButton_US_Fn;

        /// <summary>
        /// JP layout root. Its key set is not the same as the US one: it adds JP1 to JP6 and has no
        /// backslash fields. Code that pairs keys across layouts must not assume the same count or
        /// order.
        /// </summary>
        internal System.Windows.Controls.Grid PerKey_LayoutRoot_JP;
        /// <summary>
        /// JP mask shape, not a key, and likewise left out of selection.
        /// </summary>
        internal System.Windows.Shapes.Path RadioButton_JP_OverStyleMask;
        internal System.Windows.Shapes.Path RadioButton_JP_Escape;
        internal System.Windows.Shapes.Path RadioButton_JP_F1;
        internal System.Windows.Shapes.Path RadioButton_JP_F2;
        internal System.Windows.Shapes.Path RadioButton_JP_F3;
        internal System.Windows.Shapes.Path RadioButton_JP_F4;
        internal System.Windows.Shapes.Path RadioButton_JP_F5;
        internal System.Windows.Shapes.Path RadioButton_JP_F6;
        internal System.Windows.Shapes.Path RadioButton_JP_F7;
        internal System.Windows.Shapes.Path RadioButton_JP_F8;
        internal System.Windows.Shapes.Path RadioButton_JP_F9;
        internal System.Windows.Shapes.Path RadioButton_JP_F10;
        internal System.Windows.Shapes.Path RadioButton_JP_F11;
        internal System.Windows.Shapes.Path RadioButton_JP_F12;
        internal System.Windows.Shapes.Path RadioButton_JP_PrintScreen;
        internal System.Windows.Shapes.Path RadioButton_JP_Insert;
        internal System.Windows.Shapes.Path RadioButton_JP_Delete;
        internal System.Windows.Shapes.Path RadioButton_JP_Star;
        internal System.Windows.Shapes.Path RadioButton_JP_KeypadSlash;
        internal System.Windows.Shapes.Path RadioButton_JP_Power;
        internal System.Windows.Shapes.Path RadioButton_JP_UpArrow;
        internal System.Windows.Shapes.Path RadioButton_JP_LeftArrow;
        internal System.Windows.Shapes.Path RadioButton_JP_DownArrow;
        internal System.Windows.Shapes.Path RadioButton_JP_RightArrow;
        internal System.Windows.Shapes.Path RadioButton_JP_KeypadPlus;
        internal System.Windows.Shapes.Path RadioButton_JP_KeypadMinus;
        internal System.Windows.Shapes.Path RadioButton_JP_NumLock;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad7;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad8;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad9;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad4;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad5;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad6;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad1;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad2;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad3;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad0;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad_Dot;
        internal System.Windows.Shapes.Path RadioButton_JP_Keypad_Enter;
        internal System.Windows.Shapes.Path RadioButton_JP_GraveAccentAndTilde;
        internal System.Windows.Shapes.Path RadioButton_JP_1;
        internal System.Windows.Shapes.Path RadioButton_JP_2;
        internal System.Windows.Shapes.Path RadioButton_JP_3;
        internal System.Windows.Shapes.Path RadioButton_JP_4;
        internal System.Windows.Shapes.Path RadioButton_JP_5;
        internal System.Windows.Shapes.Path RadioButton_JP_6;
        internal System.Windows.Shapes.Path RadioButton_JP_7;
        internal System.Windows.Shapes.Path RadioButton_JP_8;
        internal System.Windows.Shapes.Path RadioButton_JP_9;
        internal System.Windows.Shapes.Path RadioButton_JP_0;
        internal System.Windows.Shapes.Path RadioButton_JP_MinusAndUnderscore;
        internal System.Windows.Shapes.Path RadioButton_JP_EqualsAndPlus;
        internal System.Windows.Shapes.Path RadioButton_JP_JP1;
        internal System.Windows.Shapes.Path RadioButton_JP_Backspace;
        internal System.Windows.Shapes.Path RadioButton_JP_Tab;
        internal System.Windows.Shapes.Path RadioButton_JP_Q;
        internal System.Windows.Shapes.Path RadioButton_JP_W;
        internal System.Windows.Shapes.Path RadioButton_JP_E;
        internal System.Windows.Shapes.Path RadioButton_JP_R;
        internal System.Windows.Shapes.Path RadioButton_JP_T;
        internal System.Windows.Shapes.Path RadioButton_JP_Y;
        internal System.Windows.Shapes.Path RadioButton_JP_U;
        internal System.Windows.Shapes.Path RadioButton_JP_I;
        internal System.Windows.Shapes.Path RadioButton_JP_O;
        internal System.Windows.Shapes.Path RadioButton_JP_P;
        internal System.Windows.Shapes.Path RadioButton_JP_BracketLeft;
        internal System.Windows.Shapes.Path RadioButton_JP_BracketRight;
        internal System.Windows.Shapes.Path RadioButton_JP_Enter;
        internal System.Windows.Shapes.Path RadioButton_JP_CapsLock;
        internal System.Windows.Shapes.Path RadioButton_JP_A;
        internal System.Windows.Shapes.Path RadioButton_JP_S;
        internal System.Windows.Shapes.Path RadioButton_JP_D;
        internal System.Windows.Shapes.Path RadioButton_JP_F;
        internal System.Windows.Shapes.Path RadioButton_JP_G;
        internal System.Windows.Shapes.Path RadioButton_JP_H;
        internal System.Windows.Shapes.Path RadioButton_JP_J;
        internal System.Windows.Shapes.Path RadioButton_JP_K;
        internal System.Windows.Shapes.Path RadioButton_JP_L;
        internal System.Windows.Shapes.Path RadioButton_JP_SemicolonAndColon;
        internal System.Windows.Shapes.Path RadioButton_JP_ApostropheAndDoubleQuote;
        internal System.Windows.Shapes.Path RadioButton_JP_JP2;
        internal System.Windows.Shapes.Path RadioButton_JP_LeftShift;
        internal System.Windows.Shapes.Path RadioButton_JP_Z;
        internal System.Windows.Shapes.Path RadioButton_JP_X;
        internal System.Windows.Shapes.Path RadioButton_JP_C;
        internal System.Windows.Shapes.Path RadioButton_JP_V;
        internal System.Windows.Shapes.Path RadioButton_JP_B;
        internal System.Windows.Shapes.Path RadioButton_JP_N;
        internal System.Windows.Shapes.Path RadioButton_JP_M;
        internal System.Windows.Shapes.Path RadioButton_JP_CommaAndLessThan;
        internal System.Windows.Shapes.Path RadioButton_JP_PeriodAndBiggerThan;
        internal System.Windows.Shapes.Path RadioButton_JP_SlashAndQuestionMark;
        internal System.Windows.Shapes.Path RadioButton_JP_JP3;
        internal System.Windows.Shapes.Path RadioButton_JP_RightShift;
        internal System.Windows.Shapes.Path RadioButton_JP_LeftCtrl;
        internal System.Windows.Shapes.Path RadioButton_JP_LeftGui;
        internal System.Windows.Shapes.Path RadioButton_JP_LeftAlt;
        internal System.Windows.Shapes.Path RadioButton_JP_JP4;
        internal System.Windows.Shapes.Path RadioButton_JP_Space;
        internal System.Windows.Shapes.Path RadioButton_JP_JP5;
        internal System.Windows.Shapes.Path RadioButton_JP_JP6;
        internal System.Windows.Shapes.Path RadioButton_JP_RightAlt;
        internal System.Windows.Shapes.Path RadioButton_JP_RightCtrl;
        internal System.Windows.Shapes.Path RadioButton_JP_Fn;

        /// <summary>
        /// Canvas that hosts the drag selection rectangle. Start and end points should be taken
        /// relative to this canvas so the rectangle lines up with the key shapes drawn in it.
        /// </summary>
        internal System.Windows.Controls.Canvas Canvas_PerKey_SelectScope;
    }
}
