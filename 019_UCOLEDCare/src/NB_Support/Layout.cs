/*
 * Picks a skin resource dictionary for a numeric platform/theme code and installs it on the given
 * WPF element through NB_Support.ReplaceStyleFile. That call drops the element's first merged
 * dictionary whose URI contains "Resource_Skin_" and appends the chosen one. Several codes share
 * one file, and codes with no case leave the current skin untouched. Any exception is only written
 * to the console, so callers get no sign of failure.
 */
using System;
using System.IO;
using System.Windows;

namespace NB_Support
{
    internal static class Layout
    {
        /// <summary>
        /// UIPlatform is matched against fixed codes only. For example, 21 lands in the first group
        /// and loads Resource_Skin_Dark.xaml, while 0, 17 to 20, or 23 and above match nothing and
        /// the method returns without touching the element's resources.
        /// </summary>
        internal static void ChangeToSelectedLayout(FrameworkElement frameworkElement, uint UIPlatform)
        {
            try
            {
                // Choose Style File
                switch (UIPlatform)
                {
                    // Four codes share the plain dark skin, so a new dark variant that needs no
                    // file of its own only needs another case label here.
                    case 1:     // NB - Dark Mode
                    case 6:     // NB - Dark Mode(new LL_Series)
                    case 14:    // NB - Dark Mode(new Creator_Series)
                    case 21:    // NB - Dark Mode(new GS_Series)
                        {
                            // string.Format is given no arguments and the URI has no braces, so it
                            // returns the text unchanged. The pack URI must name a XAML resource
                            // compiled into the assembly named before ";Component".
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_Dark.xaml"), frameworkElement);
                            break;
                        }
                    case 16:    // NB - Dark Mode(MLG-S Platform)
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_MLG_S_Dark.xaml"), frameworkElement);
                            break;
                        }

                    // The light and white codes (2, 5, 9, 13, 22) all resolve to the same light
                    // skin file.
                    case 2:     // NB - Light Mode
                    case 5:     // NB - White Mode(new LL_Series)
                    case 9:     // NB - Light Mode(new Prestige_Series)
                    case 13:    // NB - White Mode(new Prestige_Series)
                    case 22:    // NB - Light Mode(new GS_Series)
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_Light.xaml"), frameworkElement);
                            break;
                        }
                    case 15:    // NB - Light Mode(MLG-S Platform)
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_MLG_S_Light.xaml"), frameworkElement);
                            break;
                        }

                    case 3:     // EVA - Dark Mode
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_EVA_Dark.xaml"), frameworkElement);
                            break;
                        }

                    case 4:     // EVA - Light Mode
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_EVA_Light.xaml"), frameworkElement);
                            break;
                        }
                    
                    case 7:     // NB - High Contrast
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_HighContrast.xaml"), frameworkElement);
                            break;
                        }
                    
                    // Codes 8, 10, 11 and 12 each load a skin file of their own rather than one of
                    // a dark/light pair.
                    case 8:     // ALL(new)
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_NORDEVEX.xaml"), frameworkElement);
                            break;
                        }

                    case 10:    // ALL(new) - Monster Hunter Limit Edition Era 
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_MonsterHunter.xaml"), frameworkElement);
                            break;
                        }

                    case 11:    // ALL(new) - S.T.A.L.K.E.R. 2: Heart of Chornobyl collab design theme
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_STALKER.xaml"), frameworkElement);
                            break;
                        }
                    case 12:    // ALL(new) - Toy Story
                        {
                            NB_Support.ReplaceStyleFile("Resource_Skin_", string.Format("pack://application:,,,/UC_OLED Care;Component/Resources/Resource_Skin_ToyStory.xaml"), frameworkElement);
                            break;
                        }
                } // End of Switch
            }
            catch (Exception e)
            {
                // ReplaceStyleFile removes the old skin before the new one is loaded, so an
                // exception while loading can leave the element with no skin dictionary; the
                // exception is only reported here.
                Console.WriteLine(e.Message);
            }
        }
    }
}
