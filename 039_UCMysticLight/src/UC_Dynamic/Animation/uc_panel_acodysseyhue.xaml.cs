/*
 * Recolours a set of named visual elements from a per-profile colour table and then starts one
 * storyboard, so a preview panel shows the effect bound to an application token and an event. The
 * constructor and SetStyleEffect both turn the token into an index in MainData.lightobjEx_list.
 * SetStyleEffect then stops the storyboard it started last time, resets which layout is visible,
 * picks an element group by token and event, and fills those elements from
 * colors_ambilight[profileIndex]. Most groups also record a storyboard key in ani_mode; when none
 * is recorded, the event name itself becomes the key for the final resource lookup. State carried
 * between calls is the token, the index, the one stored storyboard, and the fills left on elements
 * that later calls do not touch.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Dynamic.Animation
{
    /// <summary>
    /// UC_Panel_ACOdysseyHue.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ACOdysseyHue : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the most recent SetStyleEffect call, so the next call
        /// can stop it before recolouring. Only slot 0 is ever written, but the stop loop walks the
        /// whole array, so a longer array would need no change there. A null slot means nothing was
        /// found or started yet; the slot is overwritten on every call, including with null when
        /// the lookup fails.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Written only by the menu and phone groups, which look up the Animation_NoAnimation style
        /// into it. A failed lookup leaves it null, and path_for_Velnefen then keeps whatever style
        /// it had before.
        /// </summary>
        private Style StyleResource; //不要刪，動態浮現要用

        /// <summary>
        /// SleepTime is in milliseconds and feeds Thread.Sleep: once after the stop loop and once
        /// more inside the menu and phone groups before the style swap. lightobj_index is the
        /// position of the list entry whose application_token equals token, and it is -1 when
        /// FindIndex finds no match.
        /// </summary>
        private int SleepTime = 10, lightobj_index;
        /// <summary>
        /// Selects the outer branch in SetStyleEffect. It is compared against the UC constants and
        /// one literal string; any other value falls to default, where no element is coloured and
        /// only the storyboard lookup runs.
        /// </summary>
        private string token = "";
        /// <summary>
        /// InitializeComponent must run before anything else because it creates the named elements
        /// that SetStyleEffect fills. The index worked out here is replaced on every SetStyleEffect
        /// call from that call's own token argument, so it only stands until the first such call.
        /// </summary>
        public UC_Panel_ACOdysseyHue(string _token)
        {
            InitializeComponent();
            token = _token;
            // FindIndex scans the list in order and returns the first entry whose
            // application_token matches, so if two entries share a token the earlier one supplies
            // all colours.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
        }
        /// <summary>
        /// Applies one event's colours for one profile and starts its storyboard. Preconditions: an
        /// entry with application_token equal to _token must exist, its events must hold EventMode,
        /// and colors_ambilight[profileIndex] must hold as many colours as the chosen group reads:
        /// three for the _1/_2/_3 group, two for the paired groups, one otherwise. An unknown token
        /// or event skips the colouring but still reaches the storyboard lookup at the end. Because
        /// the method sets element properties and sleeps, it runs on the thread that owns the
        /// elements and holds that thread up while it waits.
        /// </summary>
        public void SetStyleEffect(string _token , string EventMode, int profileIndex)
        {
            // Both values are refreshed on every call, so one panel instance can be pointed at a
            // different application token. Every colour read below uses this refreshed index,
            // never the one from the constructor.
            token = _token;
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
            // Stops whatever the previous call started before any fill changes, so an old
            // animation does not keep running over the new colours. Null slots are skipped; these
            // occur on the first call and after a call whose lookup found nothing.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // Every brush below uses this alpha, so all fills are fully opaque. Only r, g and b
            // come from the profile colour, and any alpha the stored colour might carry is not
            // read.
            byte alpha = 255;
            // Pauses the calling thread for SleepTime, 10 ms, between the stop and the new fills.
            // Because this code sets element properties, the pause lands on the thread that owns
            // them.
            Thread.Sleep(SleepTime);
            // Storyboard key chosen by the groups below. It stays empty for the whole OdysseyHue
            // branch, for unknown tokens or events, for the groups that never set it, and for the
            // menu and phone groups. In all of those cases the final lookup uses EventMode as the
            // key instead.
            string ani_mode = "";
            // Resets the layout on every call: path_for_Velnefen is hidden and the Animation1 grid
            // shown again, which undoes what an earlier menu or phone call left behind. Hidden
            // keeps an element's layout space, unlike Collapsed, so the panel does not reflow
            // between the two states.
            path_for_Velnefen.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Visible;
            // Outer switch picks the colour layout by application token. C# compares the strings
            // exactly, case by case, and rejects duplicate labels, so the UC constants used here
            // must be compile-time constants with distinct values.
            switch (token)
            {
                // No group in this branch sets ani_mode, so every event here plays the storyboard
                // whose resource key is the event string itself. For example, Events.sta_low_hp
                // fills red from colour 0 and then looks up a resource keyed by that same
                // Events.sta_low_hp value.
                case UC.OdysseyHue:
                    // Inner switch maps each event to one element group. An event not listed in a
                    // branch leaves every fill as it was and goes straight to the storyboard
                    // lookup. Because C# forbids duplicate labels, each event value can belong to
                    // at most one group per branch.
                    switch (EventMode)
                    {
                        //此處可以設定特效預設顏色
                        case Events.loading: // <!-- 載入ICON --> //已切換場景觸發的狀態
                        // Three-colour group: _1, _2 and _3 take colours 0, 1 and 2 of the
                        // profile. This is the only group that reads index 2, so these events need
                        // at least three colours in their profile entry.
                        case Events.login:
                        case Events.debuff_low_oxygen: // 氧氣過低                             
                            {
                                //內部
                                _1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //中間
                                _2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //外部
                                _3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            }
                            break;
                        // Gold and white pair in index order: gold takes colour 0 and white takes
                        // colour 1. With profile colours A then B, gold shows A and white shows B.
                        case Events.sta_level_up: // <!-- 升級、傳送、模組一次 -->
                            {
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Same gold and white pair as the level-up group, but with the colours
                        // swapped: gold reads colour 1 and white reads colour 0. With A then B,
                        // gold shows B and white shows A. Changing the index order in one of these
                        // two groups does not change the other.
                        case Events.atk_assassinate: // <!-- 刺殺 -->
                            {
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Four events share the single red element, filled from colour 0 only, so
                        // a one-colour profile entry is enough for them.
                        case Events.sta_low_hp: // <!-- 血少了 -->
                        case Events.sta_high_lv_npc: // <!-- 高階怪 -->
                        case Events.sta_head_shot:
                        case Events.basic_hunter: // <!-- 怪是你的 -->
                            {
                                red.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // gold1 reads colour 1 and red1 reads colour 0, the reverse of index
                        // order, so the first profile colour lands on red1, the inner element.
                        case Events.sta_alert: // <!-- 警戒 -->
                            {
                                //外部
                                gold1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));

                                //內部
                                red1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // The three area events share red4, filled from colour 0; no other colour
                        // is read for them.
                        case Events.sta_restriected_area: // <!-- 住戶 -->
                        case Events.sta_investigation_area: // <!-- 調查員 -->
                        case Events.sta_eradication_area: // <!-- 清除員 -->
                            {
                                red4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // gold2 takes colour 0 and red2 takes colour 1, in index order, the
                        // opposite of the gold1/red1 alert pair. Four events share this group.
                        case Events.basic_warrior: // <!-- 單字技能 -->
                        case Events.basic_assassin:
                        case Events.basic_health:
                        case Events.atk_parry:
                            {
                                //外部
                                gold2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                red2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // p1 and p2 both read colour 0, so both elements show the same colour and
                        // colour 1 is never read for these two events.
                        case Events.cast_loot_epic: // <!-- 各種稀裡 -->
                        case Events.cast_loot_legend:
                            {
                                p1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                                p2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // gold3 takes colour 0 and white1 takes colour 1; only cast_item_upgrade
                        // uses this pair in this branch.
                        case Events.cast_item_upgrade: // <!-- 羅盤、武器秀 -->
                            {
                                //外部
                                gold3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Four events share white2, filled from colour 0 only.
                        case Events.cast_animus_pulse: // <!-- animus脈衝 -->
                        case Events.debuff_fire: // <!-- 怪火攻擊你 -->
                        case Events.debuff_poison: // <!-- 怪放毒你 -->
                        case Events.debuff_death: // <!-- 掛了 -->
                            {
                                white2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Only gold4 is filled, from colour 0; no other element changes for
                        // cast_scout.
                        case Events.cast_scout: // <!-- 探路 -->
                            {
                                gold4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                    }
                    break;
                // From this branch on, most groups also set ani_mode to a member of a per-token
                // constant class, so many events share one storyboard key. An event's colours
                // still come from its own events entry, never from the entry of the event whose
                // name the storyboard key echoes.
                case UC.CyberpunkRed:
                    // This branch uses the same element groups and colour orders as the OdysseyHue
                    // branch, but it adds more events to each group and sets a storyboard key for
                    // each.
                    switch (EventMode)
                    {
                        //此處可以設定特效預設顏色
                        case Events.loading: // <!-- 載入ICON --> //已切換場景觸發的狀態
                        // Eleven events, including the weather states and the map, menu and
                        // cutscene states, share the three-colour layout and the OOS.loading key.
                        // Each of them still needs three colours in its own profile entry.
                        case Events.login:
                        case Events.debuff_low_oxygen: // 氧氣過低
                        case Events.weather_day:
                        case Events.weather_night:
                        case Events.weather_rain:
                        case Events.weather_fog:
                        case Events.sta_in_map:
                        case Events.sta_in_menu:
                        case Events.sta_in_cutscene:
                        case Events.sta_death_water:
                            {
                                // ani_mode is read only after the outer switch, so setting it
                                // before or after the fills within a block makes no difference.
                                ani_mode = OOS.loading;
                                //內部
                                _1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //中間
                                _2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //外部
                                _3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            }
                            break;
                        // sta_in_combat joins the level-up pair, so gold and white take colours 0
                        // and 1 from the sta_in_combat entry and the OOS.sta_level_up storyboard
                        // plays for it.
                        case Events.sta_in_combat:
                        case Events.sta_level_up: // <!-- 升級、傳送、模組一次 -->
                            {
                                ani_mode = OOS.sta_level_up;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // sta_shading joins the swapped gold/white pair and plays the
                        // OOS.atk_assassinate storyboard, with colours read from the sta_shading
                        // entry.
                        case Events.sta_shading:
                        case Events.atk_assassinate: // <!-- 刺殺 -->
                            {
                                ani_mode = OOS.atk_assassinate;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Eight events here drive the red element from colour 0 and share the
                        // OOS.sta_low_hp key, including the explosion and enemy-detected states.
                        case Events.sta_low_hp: // <!-- 血少了 -->
                        case Events.sta_high_lv_npc: // <!-- 高階怪 -->
                        case Events.sta_head_shot:
                        case Events.basic_hunter: // <!-- 怪是你的 -->
                        case Events.basic_chem_launcher:
                        case Events.sta_explosion:
                        case Events.sta_enemy_detected:
                        case Events.basic_buff:
                            {
                                ani_mode = OOS.sta_low_hp;
                                red.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Only sta_alert uses the gold1/red1 pair in this branch, keyed
                        // OOS.sta_alert; colour 1 goes to gold1 and colour 0 to red1.
                        case Events.sta_alert: // <!-- 警戒 -->
                            {
                                ani_mode = OOS.sta_alert;
                                //外部
                                gold1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));

                                //內部
                                red1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Nine events fill red4 from colour 0 and share OOS.sta_restriected_area.
                        // basic_healing lands here, while sta_healing is in the gold2/red2 group
                        // below; the switch matches exact strings, so similar names can go to
                        // different groups.
                        case Events.sta_restriected_area: // <!-- 住戶 -->
                        case Events.sta_investigation_area: // <!-- 調查員 -->
                        case Events.sta_eradication_area: // <!-- 清除員 -->
                        case Events.sta_sharpshooter:
                        case Events.sta_demolitionist:
                        case Events.sta_survivalist:
                        case Events.sta_gunner:
                        case Events.sta_technician:
                        case Events.basic_healing:
                            {
                                ani_mode = OOS.sta_restriected_area;
                                red4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Seventeen events, the largest group in this branch, use gold2 and red2
                        // in index order and the OOS.basic_warrior key, so each of them needs at
                        // least two colours.
                        case Events.basic_warrior: // <!-- 單字技能 -->
                        case Events.basic_assassin:
                        case Events.basic_health:
                        case Events.atk_parry:
                        case Events.sta_shock:
                        case Events.sta_blind:
                        case Events.sta_ensnare:
                        case Events.sta_confuse:
                        case Events.sta_bleed:
                        case Events.sta_disrupt:
                        case Events.basic_seeker_mine:
                        case Events.basic_assault_drone:
                        case Events.basic_hive:
                        case Events.sta_generic_damage:
                        case Events.sta_healing:
                        case Events.basic_shooting:
                        case Events.basic_explosive:
                            {
                                ani_mode = OOS.basic_warrior;
                                //外部
                                gold2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                red2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // sta_loot and sta_victory join the two loot events; p1 and p2 both show
                        // colour 0, and all four play OOS.cast_loot_epic.
                        case Events.cast_loot_epic: // <!-- 各種稀裡 -->
                        case Events.cast_loot_legend:
                        case Events.sta_loot:
                        case Events.sta_victory:
                            {
                                ani_mode = OOS.cast_loot_epic;
                                p1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                                p2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // sta_elite_enemy reuses the gold3/white1 pair and the
                        // OOS.cast_item_upgrade key alongside cast_item_upgrade.
                        case Events.cast_item_upgrade: // <!-- 羅盤、武器秀 -->
                        case Events.sta_elite_enemy:
                            {
                                ani_mode = OOS.cast_item_upgrade;
                                //外部
                                gold3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Eleven events fill only white2 from colour 0 and play
                        // OOS.cast_animus_pulse; sta_reload sits here in this branch.
                        case Events.cast_animus_pulse: // <!-- animus脈衝 -->
                        case Events.debuff_fire: // <!-- 怪火攻擊你 -->
                        case Events.debuff_poison: // <!-- 怪放毒你 -->
                        case Events.debuff_death: // <!-- 掛了 -->
                        case Events.sta_death:
                        case Events.sta_death_fire:
                        case Events.sta_death_gas:
                        case Events.sta_burn:
                        case Events.sta_poison:
                        case Events.sta_running:
                        case Events.sta_reload:
                            {
                                ani_mode = OOS.cast_animus_pulse;
                                white2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                            }
                            break;
                        // cast_scout alone fills gold4 from colour 0 and plays OOS.cast_scout.
                        case Events.cast_scout: // <!-- 探路 -->
                            {
                                ani_mode = OOS.cast_scout;
                                gold4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                    }
                    break;
                // Same element groups again, with storyboard keys taken from the WOT constants.
                // One label in this branch is written as a string literal rather than an Events
                // member.
                case UC.WorldofTanks:
                    switch (EventMode)
                    {
                        //此處可以設定特效預設顏色
                        case Events.loading: // <!-- 載入ICON --> //已切換場景觸發的狀態
                        // Seven events, including sta_map, sta_loading and sta_menu, share the
                        // three-colour layout and the WOT.loading key.
                        case Events.login:
                        case Events.debuff_low_oxygen: // 氧氣過低
                        case Events.sta_map:
                        case Events.sta_loading:
                        case Events.sta_down_in_coop:
                        case Events.sta_menu:
                            {
                                ani_mode = WOT.loading;
                                //內部
                                _1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //中間
                                _2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //外部
                                _3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            }
                            break;
                        // Only sta_level_up uses the gold/white pair in index order here, keyed
                        // WOT.sta_level_up.
                        case Events.sta_level_up: // <!-- 升級、傳送、模組一次 -->
                            {
                                ani_mode = WOT.sta_level_up;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        case Events.atk_assassinate: // <!-- 刺殺 -->
                        // sta_ir_vision is matched as literal text, so EventMode must equal
                        // exactly that string to reach the swapped gold/white pair and
                        // WOT.atk_assassinate. Its colours are read from an events entry under
                        // that same key.
                        case "sta_ir_vision":
                            {
                                ani_mode = WOT.atk_assassinate;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Ten events share red and WOT.sta_low_hp. sta_reload is here, while the
                        // CyberpunkRed branch puts it in the white2 group, so one event name can
                        // map to different layouts under different tokens.
                        case Events.sta_low_hp: // <!-- 血少了 -->
                        case Events.sta_high_lv_npc: // <!-- 高階怪 -->
                        case Events.sta_head_shot:
                        case Events.basic_hunter: // <!-- 怪是你的 -->
                        case Events.sta_take_down:
                        case Events.sta_marked:
                        case Events.sta_spotted_by_enemy:
                        case Events.skill_enable_drone:
                        case Events.skill_drone_sync_shot:
                        case Events.sta_reload:
                            {
                                ani_mode = WOT.sta_low_hp;
                                red.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // The gold1/red1 pair in reverse index order, used only by sta_alert and
                        // keyed WOT.sta_alert.
                        case Events.sta_alert: // <!-- 警戒 -->
                            {
                                ani_mode = WOT.sta_alert;
                                //外部
                                gold1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));

                                //內部
                                red1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Eight events, including sta_explosion and the class_ states, fill red4
                        // from colour 0 and share WOT.sta_restriected_area.
                        case Events.sta_restriected_area: // <!-- 住戶 -->
                        case Events.sta_investigation_area: // <!-- 調查員 -->
                        case Events.sta_eradication_area: // <!-- 清除員 -->
                        case Events.sta_explosion:
                        case Events.class_sharpshooter:
                        case Events.sta_scout_drone_nearby:
                        case Events.class_panther:
                        case Events.class_assault:
                            {
                                ani_mode = WOT.sta_restriected_area;
                                red4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Eight events use gold2 and red2 in index order with the
                        // WOT.basic_warrior key; each needs two colours.
                        case Events.basic_warrior: // <!-- 單字技能 -->
                        case Events.basic_assassin:
                        case Events.basic_health:
                        case Events.atk_parry:
                        case Events.sta_enemy_hostle:
                        case Events.class_engineer:
                        case Events.skill_enable_binoculars:
                        case Events.sta_fall_back:
                            {
                                ani_mode = WOT.basic_warrior;
                                //外部
                                gold2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                red2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Only the two loot events use p1 and p2 here, both from colour 0, keyed
                        // WOT.cast_loot_epic.
                        case Events.cast_loot_epic: // <!-- 各種稀裡 -->
                        case Events.cast_loot_legend:
                            {
                                ani_mode = WOT.cast_loot_epic;
                                p1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                                p2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // sta_enemy_alert and sta_elite_enemy_caution share gold3/white1 with
                        // cast_item_upgrade and play WOT.cast_item_upgrade.
                        case Events.cast_item_upgrade: // <!-- 羅盤、武器秀 -->
                        case Events.sta_enemy_alert:
                        case Events.sta_elite_enemy_caution:
                            {
                                ani_mode = WOT.cast_item_upgrade;
                                //外部
                                gold3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Fourteen events fill white2 from colour 0 and play
                        // WOT.cast_animus_pulse. The four sta_loot_ colour events are here, so in
                        // this branch they do not use the p1/p2 pair.
                        case Events.cast_animus_pulse: // <!-- animus脈衝 -->
                        case Events.debuff_fire: // <!-- 怪火攻擊你 -->
                        case Events.debuff_poison: // <!-- 怪放毒你 -->
                        case Events.debuff_death: // <!-- 掛了 -->
                        case Events.sta_recovery:
                        case Events.sta_gas_cloud:
                        case Events.sta_loot_green:
                        case Events.sta_loot_blue:
                        case Events.sta_loot_purple:
                        case Events.sta_loot_gold:
                        case Events.class_field_medic:
                        case Events.sta_rescuing_teammate:
                        case Events.sta_night_vision:
                        case Events.sta_k_i_a:
                            {
                                ani_mode = WOT.cast_animus_pulse;
                                white2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // cast_scout alone fills gold4 from colour 0 and plays WOT.cast_scout.
                        case Events.cast_scout: // <!-- 探路 -->
                            {
                                ani_mode = WOT.cast_scout;
                                gold4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                    }
                    break;
                // Storyboard keys in this branch come from the MHW constants; the element groups
                // and colour orders match the earlier branches.
                case UC.MonsterHunterWorld:
                    switch (EventMode)
                    {
                        //此處可以設定特效預設顏色
                        case Events.loading: // <!-- 載入ICON --> //已切換場景觸發的狀態
                        // Eight events, including the loading, cutscene and capture states, share
                        // the three-colour layout and MHW.loading; each needs three colours.
                        case Events.login:
                        case Events.debuff_low_oxygen: // 氧氣過低
                        case Events.in_loading:
                        case Events.in_cutscene:
                        case Events.debuff_dragon:
                        case Events.sta_hunt_capture:
                        case Events.steamworks_fever:
                            {
                                ani_mode = MHW.loading;
                                //內部
                                _1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //中間
                                _2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //外部
                                _3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            }
                            break;
                        // Six events, including mission_start and the buff_ states, use gold and
                        // white in index order with the MHW.sta_level_up key.
                        case Events.sta_level_up: // <!-- 升級、傳送、模組一次 -->
                        case Events.mission_start:
                        case Events.buff_atk_inc:
                        case Events.buff_def_inc:
                        case Events.buff_sta_inc:
                        case Events.buff_melody_effect:
                            {
                                ani_mode = MHW.sta_level_up;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // atk_assassinate alone uses the swapped gold/white pair here: gold from
                        // colour 1, white from colour 0, keyed MHW.atk_assassinate.
                        case Events.atk_assassinate: // <!-- 刺殺 -->
                            {
                                ani_mode = MHW.atk_assassinate;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Eight events, including sta_struggle, sta_sos_flares and claw_grappling,
                        // fill red from colour 0 and share MHW.sta_low_hp.
                        case Events.sta_low_hp: // <!-- 血少了 -->
                        case Events.sta_high_lv_npc: // <!-- 高階怪 -->
                        case Events.sta_head_shot:
                        case Events.basic_hunter: // <!-- 怪是你的 -->
                        case Events.sta_struggle:
                        case Events.sta_sos_flares:
                        case Events.basic_shoot:
                        case Events.claw_grappling://1.09.x
                            {
                                ani_mode = MHW.sta_low_hp;
                                red.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Only sta_alert uses the gold1/red1 pair, reading colour 1 into gold1 and
                        // colour 0 into red1, keyed MHW.sta_alert.
                        case Events.sta_alert: // <!-- 警戒 -->
                            {
                                ani_mode = MHW.sta_alert;
                                //外部
                                gold1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                red1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Seven events, including mission_failed, sta_death and the track_ states,
                        // fill red4 from colour 0 with the MHW.sta_restriected_area key.
                        case Events.sta_restriected_area: // <!-- 住戶 -->
                        case Events.sta_investigation_area: // <!-- 調查員 -->
                        case Events.sta_eradication_area: // <!-- 清除員 -->
                        case Events.mission_failed:
                        case Events.sta_death:
                        case Events.track_monster:
                        case Events.track_ancient_dragon:
                            {
                                ani_mode = MHW.sta_restriected_area;
                                red4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Fifteen events use gold2 from colour 0 and red2 from colour 1 with
                        // MHW.basic_warrior; sta_recovery and basic_buff sit here in this branch.
                        case Events.basic_warrior: // <!-- 單字技能 -->
                        case Events.basic_assassin:
                        case Events.basic_health:
                        case Events.atk_parry:
                        case Events.basic_smash:
                        case Events.sta_parts_broken:
                        case Events.basic_explosion:
                        case Events.sta_ridding_atk:
                        case Events.claw_flinch_shot_slinger_burst://1.09.x
                        case Events.sta_trap:
                        case Events.sta_weak_point_hit:
                        case Events.sta_being_hit:
                        case Events.sta_sharpness_dec:
                        case Events.sta_recovery:
                        case Events.basic_buff:
                            {
                                ani_mode = MHW.basic_warrior;
                                //外部
                                gold2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                red2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // mission_complete and steamworks_finish join the loot pair, so p1 and p2
                        // both show colour 0 and play MHW.cast_loot_epic.
                        case Events.cast_loot_epic: // <!-- 各種稀裡 -->
                        case Events.cast_loot_legend:
                        case Events.mission_complete:
                        case Events.steamworks_finish:
                            {
                                ani_mode = MHW.cast_loot_epic;
                                p1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                                p2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // sta_elite_enemy shares gold3/white1 and the MHW.cast_item_upgrade key
                        // with cast_item_upgrade.
                        case Events.cast_item_upgrade: // <!-- 羅盤、武器秀 -->
                        case Events.sta_elite_enemy:
                            {
                                ani_mode = MHW.cast_item_upgrade;
                                //外部
                                gold3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Seventeen events, mostly debuff_ states, fill white2 from colour 0 and
                        // play MHW.cast_animus_pulse; in_map is here while in_loading uses the
                        // three-colour group.
                        case Events.cast_animus_pulse: // <!-- animus脈衝 -->
                        case Events.debuff_fire: // <!-- 怪火攻擊你 -->
                        case Events.debuff_poison: // <!-- 怪放毒你 -->
                        case Events.debuff_death: // <!-- 掛了 -->
                        case Events.sta_flash_pod:
                        case Events.debuff_water://1.09.x
                        case Events.debuff_ice://1.09.x
                        case Events.debuff_sleep://1.09.x
                        case Events.debuff_bleeding://1.09.x
                        case Events.debuff_blast://1.09.x
                        case Events.debuff_paralyze://1.09.x
                        case Events.debuff_thunder://1.09.x
                        case Events.debuff_stun://1.09.x
                        case Events.debuff_effluvial_buildup://1.09.x
                        case Events.basic_slash:
                        case Events.claw_weapon_atk://1.09.x
                        case Events.in_map:
                            {
                                ani_mode = MHW.cast_animus_pulse;
                                white2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // cast_scout alone fills gold4 from colour 0 and plays MHW.cast_scout.
                        case Events.cast_scout: // <!-- 探路 -->
                            {
                                ani_mode = MHW.cast_scout;
                                gold4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                    }
                    break;
                // Storyboard keys in this branch come from the DOS2 constants. Several events sit
                // in different groups than they do under other tokens.
                case UC.DivinityOriginalSin2:
                    switch (EventMode)
                    {
                        //此處可以設定特效預設顏色
                        case Events.loading: // <!-- 載入ICON --> //已切換場景觸發的狀態
                        // Four events, including sta_menu, share the three-colour layout and
                        // DOS2.loading. Under this token sta_menu fills _1, _2 and _3, whereas the
                        // AssassinsCreedOdyssey branch shows the single path for it instead.
                        case Events.login:
                        case Events.debuff_low_oxygen: // 氧氣過低
                        case Events.sta_menu:
                            {
                                ani_mode = DOS2.loading;
                                //內部
                                _1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //中間
                                _2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //外部
                                _3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            }
                            break;
                        // cast_item_upgrade belongs to the gold/white level-up pair in this
                        // branch, along with sta_skill_point_granted. The gold3/white1 pair is
                        // reached here only by cast_special_attack.
                        case Events.sta_level_up: // <!-- 升級、傳送、模組一次 -->
                        case Events.sta_skill_point_granted:
                        case Events.cast_item_upgrade:
                            {
                                ani_mode = DOS2.sta_level_up;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // atk_assassinate alone uses the swapped gold/white pair, keyed
                        // DOS2.atk_assassinate.
                        case Events.atk_assassinate: // <!-- 刺殺 -->
                            {
                                ani_mode = DOS2.atk_assassinate;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Six events, including sta_zealot_knight_detect and basic_melee, fill red
                        // from colour 0 with the DOS2.sta_low_hp key.
                        case Events.sta_low_hp: // <!-- 血少了 -->
                        case Events.sta_high_lv_npc: // <!-- 高階怪 -->
                        case Events.sta_head_shot:
                        case Events.basic_hunter: // <!-- 怪是你的 -->
                        case Events.sta_zealot_knight_detect:
                        case Events.basic_melee:
                            {
                                ani_mode = DOS2.sta_low_hp;
                                red.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Only sta_alert uses gold1 from colour 1 and red1 from colour 0, keyed
                        // DOS2.sta_alert.
                        case Events.sta_alert: // <!-- 警戒 -->
                            {
                                ani_mode = DOS2.sta_alert;
                                //外部
                                gold1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                red1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // The three area events and the three sta_territory_ events fill red4 from
                        // colour 0 with DOS2.sta_restriected_area.
                        case Events.sta_restriected_area: // <!-- 住戶 -->
                        case Events.sta_investigation_area: // <!-- 調查員 -->
                        case Events.sta_eradication_area: // <!-- 清除員 -->
                        case Events.sta_territory_wealth:
                        case Events.sta_territory_mysteries:
                        case Events.sta_territory_secrets:
                            {
                                ani_mode = DOS2.sta_restriected_area;
                                red4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Six events, including basic_range and basic_healing_item, use gold2 and
                        // red2 in index order with DOS2.basic_warrior.
                        case Events.basic_warrior: // <!-- 單字技能 -->
                        case Events.basic_assassin:
                        case Events.basic_health:
                        case Events.atk_parry:
                        case Events.basic_range:
                        case Events.basic_healing_item:
                            {
                                ani_mode = DOS2.basic_warrior;
                                //外部
                                gold2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                red2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Four events, including sta_skill_tree_upgrade, share p1 and p2 from
                        // colour 0 with DOS2.cast_loot_epic.
                        case Events.cast_loot_epic: // <!-- 各種稀裡 -->
                        case Events.cast_loot_legend:
                        case Events.sta_skill_tree_upgrade:
                        case Events.cast_wealth_and_ability_celebration:
                            {
                                ani_mode = DOS2.cast_loot_epic;
                                p1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                                p2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // cast_special_attack is the only event for gold3/white1 here, yet it
                        // plays the DOS2.cast_item_upgrade storyboard, so the key name and the
                        // event name differ.
                        case Events.cast_special_attack: // <!-- 羅盤、武器秀 -->
                            {
                                ani_mode = DOS2.cast_item_upgrade;
                                //外部
                                gold3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Five events, including cast_odin_sight, fill white2 from colour 0 with
                        // DOS2.cast_animus_pulse.
                        case Events.cast_animus_pulse: // <!-- animus脈衝 -->
                        case Events.debuff_fire: // <!-- 怪火攻擊你 -->
                        case Events.debuff_poison: // <!-- 怪放毒你 -->
                        case Events.debuff_death: // <!-- 掛了 -->
                        case Events.cast_odin_sight:
                            {
                                ani_mode = DOS2.cast_animus_pulse;
                                white2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // cast_raven_search_area joins cast_scout on gold4 from colour 0, and both
                        // play DOS2.cast_scout.
                        case Events.cast_scout: // <!-- 探路 -->
                        case Events.cast_raven_search_area:
                            {
                                ani_mode = DOS2.cast_scout;
                                gold4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                    }
                    break;
                // Besides the usual groups, this branch has a menu and phone group that swaps the
                // visible layout instead of filling a shape group. Storyboard keys come from the
                // ACOODYSSEY constants.
                case UC.AssassinsCreedOdyssey:
                    switch (EventMode)
                    {
                        //此處可以設定特效預設顏色
                        case Events.loading: // <!-- 載入ICON --> //已切換場景觸發的狀態
                        // Five events, including sta_puzzle_solved and sta_map, share the
                        // three-colour layout and ACOODYSSEY.loading.
                        case Events.login:
                        case Events.debuff_low_oxygen: // 氧氣過低
                        case Events.sta_puzzle_solved:
                        case Events.sta_map:
                            {
                                ani_mode = ACOODYSSEY.loading;
                                //內部
                                _1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //中間
                                _2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //外部
                                _3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            }
                            break;
                        // sta_enemy_alert and sta_elite_enemy_caution use the level-up gold/white
                        // pair here, whereas the WorldofTanks branch sends them to gold3/white1.
                        case Events.sta_level_up: // <!-- 升級、傳送、模組一次 -->
                        case Events.sta_enemy_alert:
                        case Events.sta_elite_enemy_caution:
                            {
                                ani_mode = ACOODYSSEY.sta_level_up;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // skill_hacking joins atk_assassinate on the swapped gold/white pair, gold
                        // from colour 1 and white from colour 0, with ACOODYSSEY.atk_assassinate.
                        case Events.atk_assassinate: // <!-- 刺殺 -->
                        case Events.skill_hacking:
                            {
                                ani_mode = ACOODYSSEY.atk_assassinate;
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Seven events, including sta_take_down, sta_device_hijack and sta_reload,
                        // fill red from colour 0 with ACOODYSSEY.sta_low_hp.
                        case Events.sta_low_hp: // <!-- 血少了 -->
                        case Events.sta_high_lv_npc: // <!-- 高階怪 -->
                        case Events.sta_head_shot:
                        case Events.basic_hunter: // <!-- 怪是你的 -->
                        case Events.sta_take_down:
                        case Events.sta_device_hijack:
                        case Events.sta_reload:
                            {
                                ani_mode = ACOODYSSEY.sta_low_hp;
                                red.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Only sta_alert uses the gold1/red1 pair in reverse index order, keyed
                        // ACOODYSSEY.sta_alert.
                        case Events.sta_alert: // <!-- 警戒 -->
                            {
                                ani_mode = ACOODYSSEY.sta_alert;
                                //外部
                                gold1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                red1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Seven events fill red4 from colour 0 with
                        // ACOODYSSEY.sta_restriected_area. sta_loading is here, while
                        // Events.loading stays in the three-colour group, since the two labels are
                        // different strings.
                        case Events.sta_restriected_area: // <!-- 住戶 -->
                        case Events.sta_investigation_area: // <!-- 調查員 -->
                        case Events.sta_eradication_area: // <!-- 清除員 -->
                        case Events.sta_explosion:
                        case Events.skill_quick_hack:
                        case Events.skill_gadget_ability:
                        case Events.sta_loading:
                            {
                                ani_mode = ACOODYSSEY.sta_restriected_area;
                                red4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Five events, including sta_enemy_hostle, use gold2 from colour 0 and
                        // red2 from colour 1 with ACOODYSSEY.basic_warrior.
                        case Events.basic_warrior: // <!-- 單字技能 -->
                        case Events.basic_assassin:
                        case Events.basic_health:
                        case Events.atk_parry:
                        case Events.sta_enemy_hostle:
                            {
                                ani_mode = ACOODYSSEY.basic_warrior;
                                //外部
                                gold2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                red2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Only the two loot events use p1 and p2 here, both from colour 0, keyed
                        // ACOODYSSEY.cast_loot_epic.
                        case Events.cast_loot_epic: // <!-- 各種稀裡 -->
                        case Events.cast_loot_legend:
                            {
                                ani_mode = ACOODYSSEY.cast_loot_epic;
                                p1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                                p2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // cast_item_upgrade alone uses gold3 from colour 0 and white1 from colour
                        // 1, keyed ACOODYSSEY.cast_item_upgrade.
                        case Events.cast_item_upgrade: // <!-- 羅盤、武器秀 -->
                            {
                                ani_mode = ACOODYSSEY.cast_item_upgrade;
                                //外部
                                gold3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Six events, including sta_k_i_a and sta_mission_complete, fill white2
                        // from colour 0 with ACOODYSSEY.cast_animus_pulse.
                        case Events.cast_animus_pulse: // <!-- animus脈衝 -->
                        case Events.debuff_fire: // <!-- 怪火攻擊你 -->
                        case Events.debuff_poison: // <!-- 怪放毒你 -->
                        case Events.debuff_death: // <!-- 掛了 -->
                        case Events.sta_k_i_a:
                        case Events.sta_mission_complete:
                            {
                                ani_mode = ACOODYSSEY.cast_animus_pulse;
                                white2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // cast_scout alone fills gold4 from colour 0 and plays
                        // ACOODYSSEY.cast_scout.
                        case Events.cast_scout: // <!-- 探路 -->
                            {
                                ani_mode = ACOODYSSEY.cast_scout;
                                gold4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Menu and phone screens use no shape group. The whole Animation1 grid is
                        // hidden and the single path_for_Velnefen is shown in colour 0, so only one
                        // profile colour is needed. ani_mode stays empty, so the lookup after the
                        // switch still tries a storyboard named after the event.
                        case Events.skill_smartphone:
                        case Events.sta_menu:
                            {
                                Animation1.Visibility = Visibility.Hidden;
                                path_for_Velnefen.Visibility = Visibility.Visible;
                                path_for_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                // Tag is set to Stop before the style lookup and becomes Start
                                // only after a style has been applied. If Animation_NoAnimation is
                                // not found, Tag stays Stop and the element keeps its old style.
                                path_for_Velnefen.Tag = "Stop";
                                // A second SleepTime pause, so a menu or phone call blocks for
                                // about 20 ms in all, counting the pause before the outer switch.
                                Thread.Sleep(SleepTime);
                                // TryFindResource searches this control, its ancestors and the
                                // application resources, and returns null instead of throwing when
                                // the key is missing. The as cast also gives null if the resource
                                // is not a Style, which sends control past the assignment below.
                                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                                if (StyleResource != null)
                                {
                                    path_for_Velnefen.Style = StyleResource;
                                    path_for_Velnefen.Tag = "Start";
                                }
                            }
                            break;
                    }
                    break;
                // This token is matched as a literal string, and its groups set ani_mode to plain
                // string keys rather than constants, so storyboard resources must carry exactly
                // these names. The atk_assassinate, sta_alert, cast_item_upgrade and cast_scout
                // groups here set no key and fall back to the event name.
                case "95324862-6f3f-47ab-a988-a97cae78416d":
                    switch (EventMode)
                    {
                        //此處可以設定特效預設顏色
                        case Events.loading: // <!-- 載入ICON --> //已切換場景觸發的狀態
                        // Three events share the three-colour layout and the literal "loading"
                        // key; each needs three colours in its profile entry.
                        case Events.login:
                        case Events.debuff_low_oxygen: // 氧氣過低
                            {
                                ani_mode = "loading";
                                //內部
                                _1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //中間
                                _2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //外部
                                _3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            }
                            break;
                        // sta_take_down joins sta_level_up on gold from colour 0 and white from
                        // colour 1, keyed by the literal "sta_level_up".
                        case Events.sta_level_up: // <!-- 升級、傳送、模組一次 -->
                        case Events.sta_take_down:
                            {
                                ani_mode = "sta_level_up";
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Swapped gold/white colours as in other branches, but with no key set, so
                        // the storyboard is looked up under the atk_assassinate event string
                        // itself.
                        case Events.atk_assassinate: // <!-- 刺殺 -->
                            {
                                //外部
                                gold.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                //內部
                                white.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Seven events, including sta_enemy_alert, cast_gadget and cast_ability,
                        // fill red from colour 0 and use the literal "sta_low_hp" key.
                        case Events.sta_low_hp: // <!-- 血少了 -->
                        case Events.sta_high_lv_npc: // <!-- 高階怪 -->
                        case Events.sta_head_shot:
                        case Events.basic_hunter: // <!-- 怪是你的 -->
                        case Events.sta_enemy_alert:
                        case Events.cast_gadget:
                        case Events.cast_ability:
                            {
                                ani_mode = "sta_low_hp";
                                red.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // gold1 from colour 1 and red1 from colour 0 as elsewhere, but with no
                        // ani_mode, so the storyboard key is the sta_alert event string.
                        case Events.sta_alert: // <!-- 警戒 -->
                            {
                                //外部
                                gold1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));

                                //內部
                                red1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Thirteen events fill red4 from colour 0 with the "sta_restriected_area"
                        // key, including the completion states and sta_min_game_win. debuff_poison
                        // sits here, not in the white2 group, which in this branch holds only
                        // three events.
                        case Events.sta_restriected_area: // <!-- 住戶 -->
                        case Events.sta_investigation_area: // <!-- 調查員 -->
                        case Events.sta_eradication_area: // <!-- 清除員 -->
                        case Events.debuff_poison:
                        case Events.sta_mission_completed:
                        case Events.sta_outpost_completed:
                        case Events.sta_assault_completed:
                        case Events.sta_cockfighting_completed:
                        case Events.sta_racing_completed:
                        case Events.sta_dominoes_completed:
                        case Events.sta_guerilla_completed:
                        case Events.sta_match_completed:
                        case Events.sta_min_game_win:
                            {
                                ani_mode = "sta_restriected_area";
                                red4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // sta_min_game_lose uses gold2/red2 with the "basic_warrior" key, while
                        // sta_min_game_win uses red4, so the two outcomes light different
                        // elements.
                        case Events.basic_warrior: // <!-- 單字技能 -->
                        case Events.basic_assassin:
                        case Events.basic_health:
                        case Events.atk_parry:
                        case Events.sta_min_game_lose:
                            {
                                ani_mode = "basic_warrior";
                                //外部
                                gold2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                red2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // sta_explosion joins the loot pair here, so p1 and p2 both show colour 0
                        // and the "cast_loot_epic" storyboard plays.
                        case Events.cast_loot_epic: // <!-- 各種稀裡 -->
                        case Events.cast_loot_legend:
                        case Events.sta_explosion:
                            {
                                ani_mode = "cast_loot_epic";
                                p1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                                p2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // gold3 from colour 0 and white1 from colour 1, with no key set, so the
                        // lookup uses the cast_item_upgrade event string.
                        case Events.cast_item_upgrade: // <!-- 羅盤、武器秀 -->
                            {
                                //外部
                                gold3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                //內部
                                white1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            }
                            break;
                        // Three events fill white2 from colour 0 and use the "cast_animus_pulse"
                        // key.
                        case Events.cast_animus_pulse: // <!-- animus脈衝 -->
                        case Events.debuff_fire: // <!-- 怪火攻擊你 -->
                        case Events.debuff_death: // <!-- 掛了 -->
                            {
                                ani_mode = "cast_animus_pulse";
                                white2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // gold4 from colour 0 with no key set; the storyboard is looked up under
                        // the cast_scout event string.
                        case Events.cast_scout: // <!-- 探路 -->
                            {
                                gold4.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            }
                            break;
                        // Literal labels that lead to the same single-path handling as the menu
                        // group in the previous branch, with the same Stop and Start Tag steps and
                        // the extra pause. Their colour is read from an events entry under this
                        // exact text.
                        case "in_phone":
                        case "in_menu":
                            {
                                Animation1.Visibility = Visibility.Hidden;
                                path_for_Velnefen.Visibility = Visibility.Visible;
                                path_for_Velnefen.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                path_for_Velnefen.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                                if (StyleResource != null)
                                {
                                    path_for_Velnefen.Style = StyleResource;
                                    path_for_Velnefen.Tag = "Start";
                                }
                            }
                            break;
                    }
                    break;
                // An unlisted token skips every fill. ani_mode stays empty, so only the lookup by
                // event name below runs, and the elements keep the fills left by earlier calls.
                default:
                    break;

            }
            // Chooses the resource key: the group key when one was set, otherwise EventMode. For
            // example, a CyberpunkRed call with sta_in_combat looks up OOS.sta_level_up, while an
            // OdysseyHue call with sta_in_combat, which that branch does not list, looks up the
            // Events.sta_in_combat string itself.
            if (ani_mode == "")
            {
                // TryFindResource returns null for a missing key, and the as cast gives null for a
                // resource that is not a Storyboard. Either way slot 0 is overwritten with null
                // instead of keeping the previous storyboard.
                Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
            }
            else
            {
                Array_Storyboard[0] = TryFindResource(ani_mode) as Storyboard;
            }
            // Begin runs only for a storyboard that was found; with null nothing animates and the
            // fills set above stay still. The storyboard stays in slot 0 so the next call's stop
            // loop can stop it.
            if (Array_Storyboard[0] != null)
            {
                Array_Storyboard[0].Begin();
            }
        }
    }
}
