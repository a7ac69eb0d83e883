/*
 * Defines a WPF user control that holds handles to the canvases and vector paths of a keyboard
 * picture and links itself to one entry of a shared list of lighting objects. The constructor
 * first builds the control's XAML content, then stores the token it was given and looks up that
 * token's position in MainData.lightobjEx_list. The token and the index it yields are the state
 * the rest of the class works from. Storyboards are kept in a one-slot array.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonAPI.Corsair;
using DAKViewer.KB_KeyConfigList;
using UC_Dynamic.LightControl;
using System.Drawing.Printing;
using System.Security.Cryptography.X509Certificates;
using UC_Dynamic.LightControl.Effect_Edit;
using UC_Dynamic.Animation.Animation_Edit;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Dynamic.Animation
{
    public partial class UC_Panel_ACOdysseyKB : UserControl
    {
        #region member variable          
        /// <summary>
        /// Has no initializer and is not set in the constructor, so it holds null until another
        /// member of the class assigns it.
        /// </summary>
        private System.Windows.Style StyleResource;
        /*Light_Function use*/
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Starts at 10. The constructor leaves it unchanged, so any member reading it sees 10
        /// unless some other member has changed it first.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Position of this control's entry in MainData.lightobjEx_list, worked out once in the
        /// constructor. It is a number, not a reference to the entry. If the shared list is later
        /// reordered, or entries are inserted or removed ahead of it, the same number can point at
        /// a different entry.
        /// </summary>
        private int lightobj_index;
        /// <summary>
        /// Replaced by the constructor argument before the lookup runs, so the lookup never sees
        /// this initial value.
        /// </summary>
        private string token = "";
        #endregion

        #region layout elements
        /// <summary>
        /// Every field in this region is internal, so any type in the same assembly can read or
        /// replace these shapes. The constructor body assigns none of them itself.
        /// </summary>
        internal Canvas bg;
        internal System.Windows.Shapes.Path keyboard_default;
        internal Canvas login_loading;
        internal System.Windows.Shapes.Path keyboar1;
        internal System.Windows.Shapes.Path keyboar2;
        internal System.Windows.Shapes.Path keyboar3;
        internal Canvas level_up;
        internal System.Windows.Shapes.Path keyboar3_R;
        internal System.Windows.Shapes.Path keyboar3_W;
        internal System.Windows.Shapes.Path Low_health_point;
        internal Canvas Alert;
        internal System.Windows.Shapes.Path Alert_Orange;
        internal System.Windows.Shapes.Path Alert_Red;
        internal Canvas High_Level_NPC_detect;
        internal System.Windows.Shapes.Path High_Level_NPC_detect1;
        internal System.Windows.Shapes.Path High_Level_NPC_detect2;
        internal System.Windows.Shapes.Path High_Level_NPC_detect3;
        internal System.Windows.Shapes.Path High_Level_NPC_detect4;
        internal Canvas Head_shot;
        internal System.Windows.Shapes.Path Head_shot_R;
        internal System.Windows.Shapes.Path Head_shot_W;
        internal System.Windows.Shapes.Path Head_shot_line;
        internal System.Windows.Shapes.Path Restricted_Investigation_Eradication;
        /// <summary>
        /// Holds a group of two canvases, hunter1 and hunter2, each followed by ten Path fields:
        /// Copy1 to Copy10 after hunter1 and Copy11 to Copy20 after hunter2.
        /// </summary>
        internal Canvas Hunter;
        internal Canvas hunter1;
        internal System.Windows.Shapes.Path hunter_Copy1;
        internal System.Windows.Shapes.Path hunter_Copy2;
        internal System.Windows.Shapes.Path hunter_Copy3;
        internal System.Windows.Shapes.Path hunter_Copy4;
        internal System.Windows.Shapes.Path hunter_Copy5;
        internal System.Windows.Shapes.Path hunter_Copy6;
        internal System.Windows.Shapes.Path hunter_Copy7;
        internal System.Windows.Shapes.Path hunter_Copy8;
        internal System.Windows.Shapes.Path hunter_Copy9;
        internal System.Windows.Shapes.Path hunter_Copy10;
        internal Canvas hunter2;
        internal System.Windows.Shapes.Path hunter_Copy11;
        internal System.Windows.Shapes.Path hunter_Copy12;
        internal System.Windows.Shapes.Path hunter_Copy13;
        internal System.Windows.Shapes.Path hunter_Copy14;
        internal System.Windows.Shapes.Path hunter_Copy15;
        internal System.Windows.Shapes.Path hunter_Copy16;
        internal System.Windows.Shapes.Path hunter_Copy17;
        internal System.Windows.Shapes.Path hunter_Copy18;
        internal System.Windows.Shapes.Path hunter_Copy19;
        internal System.Windows.Shapes.Path hunter_Copy20;
        internal Canvas Warrior;
        internal System.Windows.Shapes.Path Warrior_W;
        internal System.Windows.Shapes.Path Warrior_W1;
        internal System.Windows.Shapes.Path Warrior_O;
        internal System.Windows.Shapes.Path Warrior_O1;
        internal System.Windows.Shapes.Path Warrior_W_Copy;
        internal System.Windows.Shapes.Path Warrior_W1_Copy;
        internal System.Windows.Shapes.Path Warrior_O_Copy;
        internal System.Windows.Shapes.Path Warrior_O1_Copy;
        internal Canvas Assassin;
        internal System.Windows.Shapes.Path Assassin1_W;
        internal System.Windows.Shapes.Path Assassin1_R;
        internal System.Windows.Shapes.Path Assassin1_W_Copy;
        internal System.Windows.Shapes.Path Assassin1_R_Copy;
        internal System.Windows.Shapes.Path Assassin2_W;
        internal System.Windows.Shapes.Path Assassin2_R;
        internal System.Windows.Shapes.Path Assassin3_W;
        internal System.Windows.Shapes.Path Assassin3_R;
        internal System.Windows.Shapes.Path Assassin4_W;
        internal System.Windows.Shapes.Path Assassin4_R;
        internal System.Windows.Shapes.Path Assassin5_W;
        internal System.Windows.Shapes.Path Assassin5_R;
        internal System.Windows.Shapes.Path Assassin5_W_Copy;
        internal System.Windows.Shapes.Path Assassin5_R_Copy;
        internal System.Windows.Shapes.Path Assassin6_W;
        internal System.Windows.Shapes.Path Assassin6_R;
        internal Canvas Health;
        internal System.Windows.Shapes.Path Health_W;
        internal System.Windows.Shapes.Path Health_O;
        internal Canvas cast_loot_epic;
        /// <summary>
        /// The numbers in these names are not in declaration order: 9, 11, 12 and then 10. Code
        /// that relies on field order must not assume the names follow it.
        /// </summary>
        internal System.Windows.Shapes.Path path_Copy9;
        internal System.Windows.Shapes.Path path_Copy11;
        internal System.Windows.Shapes.Path path_Copy12;
        internal System.Windows.Shapes.Path path_Copy10;
        internal System.Windows.Shapes.Path path_Copy13;
        internal System.Windows.Shapes.Path path_Copy14;
        internal System.Windows.Shapes.Path path_Copy15;
        internal System.Windows.Shapes.Path path_Copy16;
        internal Canvas cast_animus_pulse1;
        internal System.Windows.Shapes.Path cast_animus_pulse;
        internal System.Windows.Shapes.Path cast_animus_pulse_Copy;
        internal Canvas cast_item_upgrade;
        internal System.Windows.Shapes.Path cast_item_upgrade_O;
        internal System.Windows.Shapes.Path cast_item_upgrade_W;
        internal Canvas cast_scout;
        internal System.Windows.Shapes.Path cast_scout_Copy;
        internal System.Windows.Shapes.Path cast_scout_Copy1;
        internal System.Windows.Shapes.Path cast_scout_Copy2;
        internal System.Windows.Shapes.Path cast_scout_Copy3;
        internal System.Windows.Shapes.Path cast_scout_Copy4;
        internal System.Windows.Shapes.Path cast_scout_Copy5;
        internal System.Windows.Shapes.Path cast_scout_Copy6;
        internal System.Windows.Shapes.Path cast_scout_Copy7;
        /// <summary>
        /// Two inner canvases follow. The one named canvas is followed by Parry1, Parry3 and
        /// Parry5, and canvas1 by Parry2, Parry4 and Parry6, so odd and even numbers sit in
        /// separate groups.
        /// </summary>
        internal Canvas Parry;
        internal Canvas canvas;
        internal System.Windows.Shapes.Path Parry1;
        internal System.Windows.Shapes.Path Parry3;
        internal System.Windows.Shapes.Path Parry5;
        internal Canvas canvas1;
        internal System.Windows.Shapes.Path Parry2;
        internal System.Windows.Shapes.Path Parry4;
        internal System.Windows.Shapes.Path Parry6;
        internal Canvas debuff_poison;
        internal System.Windows.Shapes.Path poison1;
        internal System.Windows.Shapes.Path poison2;
        internal System.Windows.Shapes.Path poison3;
        internal Canvas debuff_low_oxygen;
        internal System.Windows.Shapes.Path oxygenW1;
        internal System.Windows.Shapes.Path oxygenW1_Copy;
        internal System.Windows.Shapes.Path oxygenW1_Copy1;
        internal System.Windows.Shapes.Path oxygenW1_Copy2;
        internal Canvas debuff_death;
        internal System.Windows.Shapes.Path deathR_1;
        internal System.Windows.Shapes.Path deathO_1_;
        internal System.Windows.Shapes.Path deathR_1_Copy;
        internal System.Windows.Shapes.Path deathO_1__Copy;
        /// <summary>
        /// This Path field and the one after it have no Canvas field of their own declared just
        /// before them. They simply follow the last debuff group in declaration order.
        /// </summary>
        internal System.Windows.Shapes.Path Territory;
        internal System.Windows.Shapes.Path path_for_Andy;
        #endregion

        /// <summary>
        /// The token is the only link between this panel and its shared lighting entry. The stored
        /// index is only as good as the match found for it.
        /// </summary>
        public UC_Panel_ACOdysseyKB(string _token)
        {
            // Runs before anything else, so the control's XAML content exists before the token is
            // stored and the index is looked up.
            InitializeComponent();
            // Stored before the lookup because the predicate on the next line reads this field,
            // not the parameter.
            token = _token;

            // Checks each entry's application_token against token and keeps the position of the
            // first match. For example, if the list holds three entries and the second carries
            // this token, lightobj_index becomes 1, since positions count from zero. If two
            // entries share the token, only the earlier one is found.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
        }
    }
}
