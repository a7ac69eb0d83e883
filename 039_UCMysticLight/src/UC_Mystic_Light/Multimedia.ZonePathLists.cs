/*
 * Fills two parallel lists for each of three panels of the main window, which hold 24, 25 and 26
 * zones: one list of the zone path elements and one of the selection rectangles. Each method
 * clears both lists of its panel and then appends members in ascending zone number. The element
 * for zone n therefore lands at index n - 1 in both lists, so one index finds a zone's shape and
 * its selection mark. The three methods share no state, and each touches only the panel it reads
 * from MainData.main_window. That window, the panel and both of its lists must already exist.
 */
using System.Windows;
using Rectangle = System.Windows.Shapes.Rectangle;
using System.Windows.Shapes;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    public static partial class Multimedia
    {
        /// <summary>
        /// Rebuilds the two lookup lists of the 24-zone panel so that indexes 0 to 23 map to zones
        /// 1 to 24. Calling it again gives the same 24 entries rather than 48, because each list is
        /// cleared before it is filled.
        /// </summary>
        public static void List_24Zone_Path_Init()
        {
            // Reads the panel once into a local so every statement below works on the same object.
            // A null main_window throws here, and a null panel throws on the next line before
            // either list changes.
            var panel = MainData.main_window.Panel_24Zone;

            // Clearing first keeps the count at exactly 24 when the method runs more than once,
            // and drops any entries left from an earlier fill.
            panel.List_24Zone_Path.Clear();
            // Zone1 goes in first so it sits at index 0. Code that looks up zone number n must use
            // index n - 1, and reordering these lines would shift every lookup.
            panel.List_24Zone_Path.Add(panel.Path_Zone1);
            panel.List_24Zone_Path.Add(panel.Path_Zone2);
            panel.List_24Zone_Path.Add(panel.Path_Zone3);
            panel.List_24Zone_Path.Add(panel.Path_Zone4);
            panel.List_24Zone_Path.Add(panel.Path_Zone5);
            panel.List_24Zone_Path.Add(panel.Path_Zone6);
            panel.List_24Zone_Path.Add(panel.Path_Zone7);
            panel.List_24Zone_Path.Add(panel.Path_Zone8);
            panel.List_24Zone_Path.Add(panel.Path_Zone9);
            panel.List_24Zone_Path.Add(panel.Path_Zone10);
            panel.List_24Zone_Path.Add(panel.Path_Zone11);
            panel.List_24Zone_Path.Add(panel.Path_Zone12);
            panel.List_24Zone_Path.Add(panel.Path_Zone13);
            panel.List_24Zone_Path.Add(panel.Path_Zone14);
            panel.List_24Zone_Path.Add(panel.Path_Zone15);
            panel.List_24Zone_Path.Add(panel.Path_Zone16);
            panel.List_24Zone_Path.Add(panel.Path_Zone17);
            panel.List_24Zone_Path.Add(panel.Path_Zone18);
            panel.List_24Zone_Path.Add(panel.Path_Zone19);
            panel.List_24Zone_Path.Add(panel.Path_Zone20);
            panel.List_24Zone_Path.Add(panel.Path_Zone21);
            panel.List_24Zone_Path.Add(panel.Path_Zone22);
            panel.List_24Zone_Path.Add(panel.Path_Zone23);
            // The last path added gives the path list a count of 24, the same count the rectangle
            // list reaches below.
            panel.List_24Zone_Path.Add(panel.Path_Zone24);

            // This list is cleared and filled apart from the path list, so the two stay aligned
            // only because both are filled in the same zone order with the same count.
            panel.List_24Zone_Selected_Rect.Clear();
            // For example, Rectangle_Selected_Zone1 lands at index 0, matching Path_Zone1 at index
            // 0 of the path list, so index 0 in either list refers to zone 1.
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone1);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone2);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone3);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone4);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone5);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone6);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone7);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone8);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone9);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone10);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone11);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone12);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone13);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone14);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone15);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone16);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone17);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone18);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone19);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone20);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone21);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone22);
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone23);
            // After this line both lists hold 24 entries. Adding a zone means adding one line to
            // each block, at the same position, to keep the pairing.
            panel.List_24Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone24);
        }

        /// <summary>
        /// Does the same as the 24-zone method for the 25-zone panel, giving indexes 0 to 24 for
        /// zones 1 to 25.
        /// </summary>
        public static void List_25Zone_Path_Init()
        {
            // The panel here is Panel_25Zone, not the 24-zone panel, so filling its lists leaves
            // the other panels' lists as they were.
            var panel = MainData.main_window.Panel_25Zone;

            // Cleared for the same reason as in the 24-zone method: a second call must not append
            // a second set of 25 paths.
            panel.List_25Zone_Path.Clear();
            panel.List_25Zone_Path.Add(panel.Path_Zone1);
            panel.List_25Zone_Path.Add(panel.Path_Zone2);
            panel.List_25Zone_Path.Add(panel.Path_Zone3);
            panel.List_25Zone_Path.Add(panel.Path_Zone4);
            panel.List_25Zone_Path.Add(panel.Path_Zone5);
            panel.List_25Zone_Path.Add(panel.Path_Zone6);
            panel.List_25Zone_Path.Add(panel.Path_Zone7);
            panel.List_25Zone_Path.Add(panel.Path_Zone8);
            panel.List_25Zone_Path.Add(panel.Path_Zone9);
            panel.List_25Zone_Path.Add(panel.Path_Zone10);
            panel.List_25Zone_Path.Add(panel.Path_Zone11);
            panel.List_25Zone_Path.Add(panel.Path_Zone12);
            panel.List_25Zone_Path.Add(panel.Path_Zone13);
            panel.List_25Zone_Path.Add(panel.Path_Zone14);
            panel.List_25Zone_Path.Add(panel.Path_Zone15);
            panel.List_25Zone_Path.Add(panel.Path_Zone16);
            panel.List_25Zone_Path.Add(panel.Path_Zone17);
            panel.List_25Zone_Path.Add(panel.Path_Zone18);
            panel.List_25Zone_Path.Add(panel.Path_Zone19);
            panel.List_25Zone_Path.Add(panel.Path_Zone20);
            panel.List_25Zone_Path.Add(panel.Path_Zone21);
            panel.List_25Zone_Path.Add(panel.Path_Zone22);
            panel.List_25Zone_Path.Add(panel.Path_Zone23);
            panel.List_25Zone_Path.Add(panel.Path_Zone24);
            // Path_Zone25 is the one entry beyond what the 24-zone list holds, and it ends up at
            // index 24.
            panel.List_25Zone_Path.Add(panel.Path_Zone25);

            // The rectangle list is rebuilt in the same zone order as the path list above, so
            // index k in one still pairs with index k in the other.
            panel.List_25Zone_Selected_Rect.Clear();
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone1);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone2);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone3);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone4);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone5);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone6);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone7);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone8);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone9);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone10);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone11);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone12);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone13);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone14);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone15);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone16);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone17);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone18);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone19);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone20);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone21);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone22);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone23);
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone24);
            // Both lists of this panel now hold 25 entries, and zone 25's path and rectangle share
            // index 24.
            panel.List_25Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone25);
        }

        /// <summary>
        /// Same pattern for the 26-zone panel: both lists end with 26 entries, with zone n at index
        /// n - 1.
        /// </summary>
        public static void List_26Zone_Path_Init()
        {
            // Panel_26Zone is read once. As with the other panels, a null window or panel throws
            // before any list is cleared.
            var panel = MainData.main_window.Panel_26Zone;

            // Clearing before the adds means a repeated call leaves 26 entries, not 52.
            panel.List_26Zone_Path.Clear();
            panel.List_26Zone_Path.Add(panel.Path_Zone1);
            panel.List_26Zone_Path.Add(panel.Path_Zone2);
            panel.List_26Zone_Path.Add(panel.Path_Zone3);
            panel.List_26Zone_Path.Add(panel.Path_Zone4);
            panel.List_26Zone_Path.Add(panel.Path_Zone5);
            panel.List_26Zone_Path.Add(panel.Path_Zone6);
            panel.List_26Zone_Path.Add(panel.Path_Zone7);
            panel.List_26Zone_Path.Add(panel.Path_Zone8);
            panel.List_26Zone_Path.Add(panel.Path_Zone9);
            panel.List_26Zone_Path.Add(panel.Path_Zone10);
            panel.List_26Zone_Path.Add(panel.Path_Zone11);
            panel.List_26Zone_Path.Add(panel.Path_Zone12);
            panel.List_26Zone_Path.Add(panel.Path_Zone13);
            panel.List_26Zone_Path.Add(panel.Path_Zone14);
            panel.List_26Zone_Path.Add(panel.Path_Zone15);
            panel.List_26Zone_Path.Add(panel.Path_Zone16);
            panel.List_26Zone_Path.Add(panel.Path_Zone17);
            panel.List_26Zone_Path.Add(panel.Path_Zone18);
            panel.List_26Zone_Path.Add(panel.Path_Zone19);
            panel.List_26Zone_Path.Add(panel.Path_Zone20);
            panel.List_26Zone_Path.Add(panel.Path_Zone21);
            panel.List_26Zone_Path.Add(panel.Path_Zone22);
            panel.List_26Zone_Path.Add(panel.Path_Zone23);
            panel.List_26Zone_Path.Add(panel.Path_Zone24);
            panel.List_26Zone_Path.Add(panel.Path_Zone25);
            // Path_Zone26 ends at index 25, the highest valid index for this panel's lists.
            panel.List_26Zone_Path.Add(panel.Path_Zone26);

            // Filled in the same ascending order as the path list, so the selection rectangle for
            // a zone sits at the same index as that zone's path.
            panel.List_26Zone_Selected_Rect.Clear();
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone1);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone2);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone3);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone4);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone5);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone6);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone7);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone8);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone9);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone10);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone11);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone12);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone13);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone14);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone15);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone16);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone17);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone18);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone19);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone20);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone21);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone22);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone23);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone24);
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone25);
            // Both lists now have 26 entries, so a loop from 0 to Count - 1 over either list
            // visits the zones in the same order, zone 1 to zone 26.
            panel.List_26Zone_Selected_Rect.Add(panel.Rectangle_Selected_Zone26);
        }
    }
}
