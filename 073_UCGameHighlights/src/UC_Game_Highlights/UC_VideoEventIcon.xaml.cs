/*
 * A WPF user control that draws one highlight-event icon in a horizontal row and lets the caller
 * switch it between a normal and a "down" (selected) look. The control has nine icon categories,
 * and each one has a normal canvas and a down canvas. The constructor hides all eighteen canvases,
 * then picks a category by substring tests on the event name and shows exactly one of them. After
 * that, isChecked() and isUnchecked() swap the visible canvas with its partner. The canvases'
 * Visibility values are the control's only state, so both methods assume the constructor left
 * exactly one canvas visible.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Game_Highlights
{
    /// <summary>
    /// Interaction logic for UC_VideoEventIcon.xaml
    /// </summary>
    public partial class UC_VideoEventIcon : UserControl
    {
        #region Variables
        EventHandler EventHandler;
        /// <summary>
        /// Position of this icon in its row, kept from the constructor argument, which also sets
        /// the left margin.
        /// </summary>
        int index;
        #endregion Variables
        /// <summary>
        /// eventName must not be null, because the Contains calls below would throw. isChecked
        /// chooses whether the icon starts in its down look.
        /// </summary>
        public UC_VideoEventIcon(int _index, String eventName, bool isChecked = false)
        {
            InitializeComponent();
            // Icons are spaced 70 units apart by left margin alone. For example, index 3 gives a
            // left margin of 210 and index 0 sits at the left edge.
            this.Margin = new Thickness(_index*70, 0, 0, 0);
            index = _index;

            // Every normal canvas is hidden first, so the toggle methods never find a second
            // visible icon left over from the XAML defaults.
            cv_GS_Event_Kill.Visibility = Visibility.Hidden;
            cv_GS_Event_Knockout.Visibility = Visibility.Hidden;
            cv_GS_Event_Knockedout.Visibility = Visibility.Hidden;
            cv_GS_Event_Death.Visibility = Visibility.Hidden;
            cv_GS_Event_Victory.Visibility = Visibility.Hidden;
            cv_GS_Event_Assist.Visibility = Visibility.Hidden;
            cv_GS_Event_Revived.Visibility = Visibility.Hidden;
            cv_GS_Event_Respawned.Visibility = Visibility.Hidden;
            cv_GS_Event_Other.Visibility = Visibility.Hidden;

            // The down canvases are cleared too, which keeps the rule that at most one of the
            // eighteen canvases is visible.
            cv_GS_Event_Kill_down.Visibility = Visibility.Hidden;
            cv_GS_Event_Knockout_down.Visibility = Visibility.Hidden;
            cv_GS_Event_Knockedout_down.Visibility = Visibility.Hidden;
            cv_GS_Event_Death_down.Visibility = Visibility.Hidden;
            cv_GS_Event_Victory_down.Visibility = Visibility.Hidden;
            cv_GS_Event_Assist_down.Visibility = Visibility.Hidden;
            cv_GS_Event_Revived_down.Visibility = Visibility.Hidden;
            cv_GS_Event_Respawned_down.Visibility = Visibility.Hidden;
            cv_GS_Event_Other_down.Visibility = Visibility.Hidden;

            #region Selected Icon
            // A checked icon shows only the down variant of its category.
            if (isChecked)
            {
                // The first matching test wins, so order matters. "assist_kill" lands on Kill, not
                // Assist, because "kill" is tested first. Contains is ordinal and case-sensitive,
                // so "Kill" matches nothing and falls through to Other. "knockedout" does not
                // contain "knockout", so it reaches its own branch.
                if (eventName.Contains("kill") || eventName.Contains("elimination"))
                    cv_GS_Event_Kill_down.Visibility = Visibility.Visible;
                else if (eventName.Contains("knockout") || eventName.Contains("knockdown"))
                    cv_GS_Event_Knockout_down.Visibility = Visibility.Visible;
                else if (eventName.Contains("knockedout") || eventName.Contains("knocked_out"))
                    cv_GS_Event_Knockedout_down.Visibility = Visibility.Visible;
                else if (eventName.Contains("death"))
                    cv_GS_Event_Death_down.Visibility = Visibility.Visible;
                else if (eventName.Contains("victory"))
                    cv_GS_Event_Victory_down.Visibility = Visibility.Visible;
                else if (eventName.Contains("assist"))
                    cv_GS_Event_Assist_down.Visibility = Visibility.Visible;
                else if (eventName.Contains("revived"))
                    cv_GS_Event_Revived_down.Visibility = Visibility.Visible;
                else if (eventName.Contains("respawned"))
                    cv_GS_Event_Respawned_down.Visibility = Visibility.Visible;
                else
                    cv_GS_Event_Other_down.Visibility = Visibility.Visible;
                // Returning here keeps the normal chain below from also showing a canvas, which
                // would break the one-visible rule.
                return;
            }
            #endregion Selected Icon
            // This chain must map names exactly as the checked chain above does. If the two
            // differ, a checked icon would show a different category from its unchecked form.
            if (eventName.Contains("kill") || eventName.Contains("elimination"))
                cv_GS_Event_Kill.Visibility = Visibility.Visible;
            else if (eventName.Contains("knockout") || eventName.Contains("knockdown"))
                cv_GS_Event_Knockout.Visibility = Visibility.Visible;
            else if (eventName.Contains("knockedout") || eventName.Contains("knocked_out"))
                cv_GS_Event_Knockedout.Visibility = Visibility.Visible;
            else if (eventName.Contains("death"))
                cv_GS_Event_Death.Visibility = Visibility.Visible;
            else if (eventName.Contains("victory"))
                cv_GS_Event_Victory.Visibility = Visibility.Visible;
            else if (eventName.Contains("assist"))
                cv_GS_Event_Assist.Visibility = Visibility.Visible;
            else if (eventName.Contains("revived"))
                cv_GS_Event_Revived.Visibility = Visibility.Visible;
            else if (eventName.Contains("respawned"))
                cv_GS_Event_Respawned.Visibility = Visibility.Visible;
            else
                cv_GS_Event_Other.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Moves the icon to its down look by finding the first visible normal canvas and showing
        /// its down partner instead. If the icon is already checked, no normal canvas is visible,
        /// so no branch runs and a repeat call changes nothing.
        /// </summary>
        public void isChecked()
        {
            // The categories are tested in the same order as the constructor's chains, though only
            // one should ever be visible.
            if (cv_GS_Event_Kill.Visibility == Visibility.Visible)
            {
                #region kill
                cv_GS_Event_Kill.Visibility = Visibility.Hidden;
                cv_GS_Event_Kill_down.Visibility = Visibility.Visible;
                
                #endregion kill
                // Stopping after one swap keeps the call from touching any other category.
                return;
            }
            if(cv_GS_Event_Knockout.Visibility == Visibility.Visible)
            {
                #region Knockout
                cv_GS_Event_Knockout.Visibility = Visibility.Hidden;
                cv_GS_Event_Knockout_down.Visibility = Visibility.Visible;

                #endregion Knockout
                return;
            }
            if (cv_GS_Event_Knockedout.Visibility == Visibility.Visible)
            {
                #region Knockedout
                cv_GS_Event_Knockedout.Visibility = Visibility.Hidden;
                cv_GS_Event_Knockedout_down.Visibility = Visibility.Visible;

                #endregion Knockedout
                return;
            }
            if (cv_GS_Event_Death.Visibility == Visibility.Visible)
            {
                #region Death
                cv_GS_Event_Death.Visibility = Visibility.Hidden;
                cv_GS_Event_Death_down.Visibility = Visibility.Visible;

                #endregion Death
                return;
            }
            if (cv_GS_Event_Victory.Visibility == Visibility.Visible)
            {
                #region Victory
                cv_GS_Event_Victory.Visibility = Visibility.Hidden;
                cv_GS_Event_Victory_down.Visibility = Visibility.Visible;

                #endregion Victory
                return;
            }
            if (cv_GS_Event_Assist.Visibility == Visibility.Visible)
            {
                #region Assist
                cv_GS_Event_Assist.Visibility = Visibility.Hidden;
                cv_GS_Event_Assist_down.Visibility = Visibility.Visible;

                #endregion Assist
                return;
            }
            if (cv_GS_Event_Revived.Visibility == Visibility.Visible)
            {
                #region Revived
                cv_GS_Event_Revived.Visibility = Visibility.Hidden;
                cv_GS_Event_Revived_down.Visibility = Visibility.Visible;

                #endregion Revived
                return;
            }
            if (cv_GS_Event_Respawned.Visibility == Visibility.Visible)
            {
                #region Respawned
                cv_GS_Event_Respawned.Visibility = Visibility.Hidden;
                cv_GS_Event_Respawned_down.Visibility = Visibility.Visible;

                #endregion Respawned
                return;
            }
            // Other is the last case, matching the constructor's fallback branch for names that
            // fit no other category.
            if (cv_GS_Event_Other.Visibility == Visibility.Visible)
            {
                #region Other
                cv_GS_Event_Other.Visibility = Visibility.Hidden;
                cv_GS_Event_Other_down.Visibility = Visibility.Visible;
                #endregion Other
                return;
            }
            
        }
        /// <summary>
        /// Undoes isChecked by finding the first visible down canvas and showing its normal
        /// partner. When the icon is already unchecked, nothing matches and the control is left as
        /// it is.
        /// </summary>
        public void isUnchecked()
        {
            // Each branch hides the down canvas before showing the normal one, so the swap leaves
            // exactly one canvas visible.
            if (cv_GS_Event_Kill_down.Visibility == Visibility.Visible)
            {
                #region kill
                cv_GS_Event_Kill_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Kill.Visibility = Visibility.Visible;
                
                #endregion kill
                return;
            }
            if (cv_GS_Event_Knockout_down.Visibility == Visibility.Visible)
            {
                #region Knockout
                cv_GS_Event_Knockout_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Knockout.Visibility = Visibility.Visible;

                #endregion Knockout
                return;
            }
            if (cv_GS_Event_Knockedout_down.Visibility == Visibility.Visible)
            {
                #region Knockedout
                cv_GS_Event_Knockedout_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Knockedout.Visibility = Visibility.Visible;

                #endregion Knockedout
                return;
            }
            if (cv_GS_Event_Death_down.Visibility == Visibility.Visible)
            {
                #region Death
                cv_GS_Event_Death_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Death.Visibility = Visibility.Visible;

                #endregion Death
                return;
            }
            if (cv_GS_Event_Victory_down.Visibility == Visibility.Visible)
            {
                #region Victory
                cv_GS_Event_Victory_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Victory.Visibility = Visibility.Visible;

                #endregion Victory
                return;
            }
            if (cv_GS_Event_Assist_down.Visibility == Visibility.Visible)
            {
                #region Assist
                cv_GS_Event_Assist_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Assist.Visibility = Visibility.Visible;

                #endregion Assist
                return;
            }
            if (cv_GS_Event_Revived_down.Visibility == Visibility.Visible)
            {
                #region Revived
                cv_GS_Event_Revived_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Revived.Visibility = Visibility.Visible;

                #endregion Revived
                return;
            }
            if (cv_GS_Event_Respawned_down.Visibility == Visibility.Visible)
            {
                #region Respawned
                cv_GS_Event_Respawned_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Respawned.Visibility = Visibility.Visible;

                #endregion Respawned
                return;
            }
            // This is the down form of the fallback category. Reaching the end without a match
            // means no down canvas was visible.
            if (cv_GS_Event_Other_down.Visibility == Visibility.Visible)
            {
                #region Other
                cv_GS_Event_Other_down.Visibility = Visibility.Hidden;
                cv_GS_Event_Other.Visibility = Visibility.Visible;
                #endregion Other
                return;
            }
            
        }
    }
}
