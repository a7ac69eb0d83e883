/*
 * Resets the hover highlight on the on-screen key shapes when the pointer leaves, for whichever
 * layout language and keyboard model the main window currently holds. The handler reads both
 * settings from the shared DataCenter._MainWindow object. It picks one of three key lists: US for
 * KR and US, EU, or JP. It also picks a key count for that pairing, then makes the Fill and Stroke
 * of the first count entries transparent, skipping the entry at selectedKeyIndex. The handler only
 * reads selectedKeyIndex, so whatever last assigned it decides which key stays lit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Index of the key whose highlight survives MouseLeave; every other index in the active
        /// layout list is cleared. A key click and a macro slot pick set it; clear and reset set
        /// 255 (no key). It starts at 0, so until then key 0 is the one spared.
        /// </summary>
        private int selectedKeyIndex;

        /// <summary>
        /// Clears the Fill and Stroke of every key in the active layout except the one at index
        /// selectedKeyIndex. The list used and the count cleared depend on both Language and KeyboardType. A
        /// pairing with no case leaves all highlights in place.
        /// </summary>
        private void MouseLeave(object sender, MouseEventArgs e)
        {
            // The language is read from the shared device object on each call. After the language
            // changes, this handler clears only the new language's list and leaves the old list's
            // highlights as they were.
            switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
            {
                // KR has no list of its own here. It falls through to the US case, so Korean and
                // US layouts share GK50_RadioButtonList_US and the same per-model counts.
                case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
                case Class_Keyboard_GK50LP_All.EnumLanguage.US:
                    // Within a language the list stays the same for every model. The model only
                    // decides how many leading entries of that list are cleared.
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                            // GK50_LP clears indices 0 through 102. With selectedKeyIndex at 10,
                            // the loop resets 102 keys and skips index 10. With 255, no index in
                            // 0..102 matches, so all 103 are reset.
                            for (int i = 0; i < 103; i++)
                            {
                                // Skipping index selectedKeyIndex keeps the selected key's highlight while
                                // every other key is reset.
                                if (selectedKeyIndex != i)
                                {
                                    // Each key gets a new brush with alpha 0, which is fully
                                    // transparent, so the shape shows no fill colour. A separate
                                    // SolidColorBrush per assignment means no brush object is
                                    // shared between keys.
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    // Stroke is reset along with Fill. Clearing only one of them
                                    // would leave half of the hover highlight visible.
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            // This break leaves only the inner model switch. The break after the
                            // inner switch still has to end the language case.
                            break;
                        // The tenkeyless models use a shorter count on the same list. GK50_LPTKL
                        // clears indices 0 through 85 (86 keys), so US entries from 86 upward are
                        // not touched for this model.
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            for (int j = 0; j < 86; j++)
                            {
                                // If selectedKeyIndex is 90, it lies past this loop's bound of 86.
                                // No key is spared and all 86 are cleared.
                                if (selectedKeyIndex != j)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // GK71_Sonic, GK50_Elite, GK41, GK41_Lite, GK41_STALKER2 and STRIKE600
                        // each repeat the GK50_LP loop with the same bound of 103 on the US list.
                        // Only the two TKL models use a different count in this branch.
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                            for (int k = 0; k < 103; k++)
                            {
                                if (selectedKeyIndex != k)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[k].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // GK50_Elite follows the same 103-key sweep as GK50_LP, so its highlight
                        // can only sit on US indices 0 through 102.
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                            for (int l = 0; l < 103; l++)
                            {
                                if (selectedKeyIndex != l)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[l].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[l].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // GK50_EliteTKL shares the 86 bound with GK50_LPTKL in the US list. In the
                        // JP branch the two TKL models differ by one.
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int m = 0; m < 86; m++)
                            {
                                if (selectedKeyIndex != m)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[m].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[m].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // GK41 and its two variants below clear 103 US keys, the same as the
                        // full-size GK50 models.
                        case MainWindow.EnumKeyboardType.GK41:
                            for (int n = 0; n < 103; n++)
                            {
                                if (selectedKeyIndex != n)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[n].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[n].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                            for (int num = 0; num < 103; num++)
                            {
                                if (selectedKeyIndex != num)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[num].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[num].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            for (int num2 = 0; num2 < 103; num2++)
                            {
                                if (selectedKeyIndex != num2)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[num2].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[num2].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // STRIKE600 is the last model handled for KR and US. A model value outside
                        // this list reaches no case, and every highlight stays.
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            for (int num3 = 0; num3 < 103; num3++)
                            {
                                if (selectedKeyIndex != num3)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[num3].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[num3].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                    }
                    // C# does not let control fall from one case section into the next. This break
                    // is required to end the KR/US case before the EU label.
                    break;
                // EU layouts use their own list, GK50_RadioButtonList_EU. Each count is one more
                // than the matching US count: 104 instead of 103 for the full-size models, and 87
                // instead of 86 for the TKL models.
                case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                            // selectedKeyIndex 103 falls inside this 104-key range, so it is
                            // spared here. Under US the loop stops at 102, so the same index would
                            // spare nothing and all 103 keys would clear.
                            for (int num4 = 0; num4 < 104; num4++)
                            {
                                if (selectedKeyIndex != num4)
                                {
                                    // This is the same transparent reset as the US branch, applied
                                    // to the EU list. That list must hold at least 104 entries for
                                    // this loop.
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num4].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num4].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            // GK50_LPTKL in EU clears indices 0 through 86, one entry more than
                            // its US sweep.
                            for (int num5 = 0; num5 < 87; num5++)
                            {
                                if (selectedKeyIndex != num5)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num5].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num5].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // GK71_Sonic uses the full 104 EU count, just as it uses the full 103 US
                        // count.
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                            for (int num6 = 0; num6 < 104; num6++)
                            {
                                if (selectedKeyIndex != num6)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num6].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num6].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                            for (int num7 = 0; num7 < 104; num7++)
                            {
                                if (selectedKeyIndex != num7)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num7].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num7].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // GK50_EliteTKL also uses 87 here, matching GK50_LPTKL as it does in the
                        // US branch.
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int num8 = 0; num8 < 87; num8++)
                            {
                                if (selectedKeyIndex != num8)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num8].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num8].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // The GK41 family clears 104 EU keys, the same as every other full-size
                        // model in this branch.
                        case MainWindow.EnumKeyboardType.GK41:
                            for (int num9 = 0; num9 < 104; num9++)
                            {
                                if (selectedKeyIndex != num9)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num9].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num9].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                            for (int num10 = 0; num10 < 104; num10++)
                            {
                                if (selectedKeyIndex != num10)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num10].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num10].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            for (int num11 = 0; num11 < 104; num11++)
                            {
                                if (selectedKeyIndex != num11)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num11].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num11].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // STRIKE600 ends the EU group. Like every full-size model here, it clears
                        // indices 0 through 103.
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            for (int num12 = 0; num12 < 104; num12++)
                            {
                                if (selectedKeyIndex != num12)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num12].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[num12].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                    }
                    // This break ends the EU case, so the JP switch below is never reached for an
                    // EU layout.
                    break;
                // JP uses GK50_RadioButtonList_JP, and its counts vary more than in the other
                // branches. GK50_LP and the GK41 family clear 108 keys, GK71_Sonic, GK50_Elite and
                // STRIKE600 clear 107, GK50_LPTKL clears 91, and GK50_EliteTKL clears 90.
                case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                            // GK50_LP clears 108 keys, indices 0 through 107, the largest sweep in
                            // this method. The JP list must hold at least 108 entries.
                            for (int num13 = 0; num13 < 108; num13++)
                            {
                                if (selectedKeyIndex != num13)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num13].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num13].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            // GK50_LPTKL clears 91 JP keys, five more than its US count and four
                            // more than its EU count.
                            for (int num14 = 0; num14 < 91; num14++)
                            {
                                if (selectedKeyIndex != num14)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num14].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num14].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // Unlike the US and EU branches, the two TKL models differ here.
                        // GK50_EliteTKL stops at index 89, so JP entry 90, which GK50_LPTKL
                        // clears, keeps its Fill and Stroke for this model.
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int num15 = 0; num15 < 90; num15++)
                            {
                                if (selectedKeyIndex != num15)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num15].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num15].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // GK41, GK41_Lite and GK41_STALKER2 each clear 108 keys, the same bound as
                        // GK50_LP.
                        case MainWindow.EnumKeyboardType.GK41:
                            for (int num16 = 0; num16 < 108; num16++)
                            {
                                if (selectedKeyIndex != num16)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num16].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num16].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                            for (int num17 = 0; num17 < 108; num17++)
                            {
                                if (selectedKeyIndex != num17)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num17].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num17].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            for (int num18 = 0; num18 < 108; num18++)
                            {
                                if (selectedKeyIndex != num18)
                                {
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num18].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num18].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                        // These three models share one case section with a 107 bound, one fewer
                        // than GK50_LP. In the US and EU branches each of them had its own loop
                        // with the full-size count.
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            // With selectedKeyIndex 107 this loop never reaches it, so nothing in
                            // range is spared and all 107 keys, 0 through 106, are reset. Entry
                            // 107 keeps whatever Fill and Stroke it had.
                            for (int num19 = 0; num19 < 107; num19++)
                            {
                                if (selectedKeyIndex != num19)
                                {
                                    // The reset here uses the JP list for all three models, so it
                                    // never touches the US or EU lists.
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num19].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[num19].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                }
                            }
                            break;
                    }
                    // This ends the JP case. A language value other than KR, US, EU or JP matches
                    // no case, and the method returns without clearing anything.
                    break;
            }
        }
    }
}
