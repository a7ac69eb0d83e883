/*
 * Previews lighting effects by coloring named parts of this panel from stored per-event ambilight
 * colors and then starting a storyboard resource. The constructor and SetStyleEffect find, in
 * MainData.lightobjEx_list, the first entry whose application_token equals the given token.
 * SetStyleEffect then stops the one tracked storyboard and switches on the token and on EventMode.
 * That decides which parts receive which entries of
 * events[EventMode].vfx_infos.colors_ambilight[profileIndex], and which storyboard key is
 * recorded. With no key recorded, EventMode itself is the key, and a few event modes instead show
 * path_for_Andy with a style found by key.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation
{
    /// <summary>
    /// UC_Panel_ACOdysseyHue.xaml - Hue Ambilight animation panel
    /// </summary>
    public partial class UC_Panel_ACOdysseyHue : UserControl
    {
        // Resource reference for the static style
        Style StyleResource;

        // Storyboard for the current event
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Defines the delay between changing Opacity property and updataing the color
        /// </summary>
        int SleepTime = 10;

        // Application Token
        string token = "";

        // index of the light object that belongs to the token
        int lightobj_index;

        /// <summary>
        /// Initializes a new instance of the UC_Panel_ACOdysseyHue class.
        /// Constructor
        /// </summary>
        public UC_Panel_ACOdysseyHue(string _token)
        {
            // Must run before anything reads the named parts such as gold or path_for_Andy,
            // because the markup-defined members are attached to this instance by this call; every
            // branch of SetStyleEffect relies on them.
            InitializeComponent();
            // Kept so that the index lookup below has a value to match against; SetStyleEffect
            // replaces both the token and the index on each call, so this value only matters until
            // the first such call.
            token = _token;
            // FindIndex scans from the start and returns the position of the first entry whose
            // application_token equals the token, so with duplicate tokens the later entries are
            // ignored; when nothing matches it returns -1, and that -1 is stored as it is.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
        }

        /// <summary>
        /// --------------------------------------------
        /// Set Style for Events
        /// 
        /// Hue & Ambilight Service
        /// --------------------------------------------
        /// </summary>
        /// <param name="_token">Token string to identify the application</param>
        /// <param name="EventMode">Contains the name of the Events</param>
        /// <param name="profileIndex">last profileIndex</param>
        public void SetStyleEffect(string _token, string EventMode, int profileIndex)
        {
            // Each call may name a different application than the constructor did, so the panel is
            // re-pointed here before any color is read; the token held before this call plays no
            // further part.
            token = _token;
            // The same first-match search as in the constructor, redone for the new token. It has
            // to come before the switch, because every colors_ambilight read below indexes
            // MainData.lightobjEx_list with this value; a token absent from the list gives -1, and
            // that value reaches those reads unchanged.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);

            // Stop All Storyboard
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // A slot is null before any storyboard has been found and after a call whose
                // lookup found none, so this check keeps Stop from being called on null.
                if (Array_Storyboard[i] != null)
                {
                    // Halts the effect begun by the previous call before new colors are assigned,
                    // so an older animation is not left running over the new colors. The array has
                    // one slot and only index 0 is ever assigned, so only the most recent
                    // storyboard is tracked: a first call finds null and skips this, a second call
                    // stops what the first began.
                    Array_Storyboard[i].Stop();
                }
            }

            // Opacity (0-255)
            byte tmpOpacity = 255;

            // Redraw UI safety
            Thread.Sleep(SleepTime);

            // StoryBoard Name
            string tmpStoryBoardName = "";

            // default is hidden
            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
            // Together with hiding path_for_Andy just above, this resets the panel to its default
            // layout at the start of every call. It undoes the swap made by a previous call's
            // path_for_Andy branch; only those branches swap the two again later in this call.
            Animation1.Visibility = System.Windows.Visibility.Visible;

            // The outer switch picks one mapping table by application token, compared as an exact,
            // case-sensitive string. A token with no case here changes no fill and leaves
            // tmpStoryBoardName empty, so the storyboard lookup at the end of the method uses
            // EventMode itself as the resource key.
            switch (token)
            {
                // In this token's table no branch records a storyboard key, so after the fills the
                // lookup uses EventMode directly. Events whose names equal a key other tables
                // record, such as sta_level_up or cast_scout, reach that same storyboard; others,
                // such as basic_hunter, look up a resource under their own name and start nothing
                // if none exists.
                case "95324862-6f3f-47ab-a988-a97cae78415d":
                    {
                        // The inner switch only chooses which parts are colored; an EventMode with
                        // no case in this table assigns no fill, but its storyboard is still
                        // looked up by its own name at the end.
                        switch (EventMode)
                        {
                            // These three events fill _1, _2 and _3 from the first three colors of
                            // the chosen profile, so for each of them the stored color list for
                            // that profile needs at least three entries.
                            case "loading":
                            case "login":
                            case "debuff_low_oxygen":
                                {
                                    // profileIndex selects one stored color profile of this event
                                    // and must be a valid index into colors_ambilight. Alpha comes
                                    // from tmpOpacity, fixed at 255, so the brush is fully opaque
                                    // whatever the stored color holds; only r, g and b are taken
                                    // from the data.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    // Second color of the same profile. As a worked case, a stored
                                    // r=0, g=128, b=255 becomes the brush color #FF0080FF, with FF
                                    // as the alpha from tmpOpacity.
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    // Index 2 is read only by this three-color group within this
                                    // table, so only these events need a third stored color here.
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    // C# does not let one case body run on into the next, so each
                                    // group ends with break; control then leaves the inner switch
                                    // and reaches the outer break.
                                    break;
                                }
                            // sta_level_up fills gold from color 0 and white from color 1. No key
                            // is recorded, yet the fallback name equals the key the other tables
                            // record for this pair, so the same storyboard is found.
                            case "sta_level_up":
                                {
                                    // A new SolidColorBrush is created on every call and replaces
                                    // the brush gold held before; parts this branch does not touch
                                    // keep whatever brush an earlier call gave them.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    // Reading index 1 means the profile must hold at least two
                                    // colors for this event.
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // atk_assassinate fills the same two parts as sta_level_up but with
                            // the colors swapped, so one pair of stored colors can look different
                            // under the two events.
                            case "atk_assassinate":
                                {
                                    // Index 1, not 0, is the swap: with color A stored at [0] and
                                    // color B at [1], gold shows B here while sta_level_up would
                                    // show A on gold.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    // white takes the first color, which completes the swap
                                    // against the sta_level_up branch.
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // Four events share this body and color only red from color 0. Since
                            // the key is again EventMode, only sta_low_hp equals the key other
                            // tables record for red; basic_hunter, sta_high_lv_npc and
                            // sta_head_shot look up resources under their own names.
                            case "basic_hunter":
                            case "sta_high_lv_npc":
                            case "sta_low_hp":
                            case "sta_head_shot":
                                {
                                    // A single stored color is enough for this group, so a profile
                                    // holding one entry is valid for these events.
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_alert reads two colors, but gold1 takes the second and red1 the
                            // first, the reverse of the order in which the two parts are written.
                            case "sta_alert":
                                {
                                    // Color 1 goes to gold1, so the profile for sta_alert needs at
                                    // least two colors.
                                    gold1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    // red1 takes color 0, completing the reversed pairing.
                                    red1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // The three area events share red4 and color 0; only
                            // sta_restriected_area equals the key other tables record for red4, so
                            // the other two look up storyboards named after themselves.
                            case "sta_restriected_area":
                            case "sta_eradication_area":
                            case "sta_investigation_area":
                                {
                                    // Only the first stored color is read for these area events.
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // gold2 takes color 0 and red2 takes color 1, in order and not
                            // swapped; of these four events only basic_warrior equals the key the
                            // other tables record for this pair.
                            case "basic_health":
                            case "basic_warrior":
                            case "atk_parry":
                            case "basic_assassin":
                                {
                                    // gold2 is filled first from color 0 of the event's profile.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    // Reading index 1 here means a one-color profile is not enough
                                    // for any of these four events.
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // Both loot events give p1 and p2 the same color 0, so a second stored
                            // color, if present, is not read; only cast_loot_epic equals the key
                            // the other tables record for this pair.
                            case "cast_loot_epic":
                            case "cast_loot_legend":
                                {
                                    // Color 0 of the profile is used for p1.
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    // p2 reads the same index as p1, so both show one identical
                                    // color.
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_item_upgrade fills gold3 from color 0 and white1 from color 1;
                            // its event name equals the key the other tables record for this pair.
                            case "cast_item_upgrade":
                                {
                                    // gold3 receives the first stored color.
                                    gold3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    // white1 receives the second stored color, so two colors are
                                    // needed.
                                    white1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // These four events color white2 only. cast_animus_pulse is the key
                            // the other tables share; debuff_death, debuff_poison and debuff_fire
                            // are looked up under their own names, and debuff_poison and
                            // debuff_death are also keys that one other table records.
                            case "cast_animus_pulse":
                            case "debuff_death":
                            case "debuff_poison":
                            case "debuff_fire":
                                {
                                    // One color is read, index 0, for all four events.
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_scout colors gold4 alone, and its name doubles as the key the
                            // other tables record for gold4.
                            case "cast_scout":
                                {
                                    // Only the first stored color is used for gold4.
                                    gold4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token; tmpStoryBoardName is still empty
                        // here whichever inner case ran, since none assigns it.
                        break;
                    }
                // From this table on, most branches record a storyboard key, letting many event
                // names reuse one storyboard. Worked case: EventMode sta_in_combat with
                // profileIndex 2 fills gold from colors_ambilight[2][0] and white from
                // colors_ambilight[2][1], then starts the storyboard keyed sta_level_up.
                case "95324862-6f3f-47ab-a988-a97cae78415e":
                    {
                        // An event missing from this list leaves every part as it was and still
                        // triggers a storyboard lookup keyed by its own name.
                        switch (EventMode)
                        {
                            // Eleven events, from loading down to sta_death_water, share the
                            // three-color body and the loading storyboard.
                            case "loading":
                            case "login":
                            case "debuff_low_oxygen":
                            case "weather_day":
                            case "weather_fog":
                            case "sta_in_menu":
                            case "weather_night":
                            case "weather_rain":
                            case "sta_in_map":
                            case "sta_in_cutscene":
                            case "sta_death_water":
                                {
                                    // Once non-empty, this value replaces EventMode as the
                                    // resource key in the lookup at the end of the method.
                                    tmpStoryBoardName = "loading";
                                    // The colors still come from the event's own entry, because
                                    // events is indexed by EventMode and not by the storyboard
                                    // key; for example weather_fog plays loading but shows the
                                    // colors stored for weather_fog.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    // Each of these eleven events needs a third stored color for
                                    // the profile in use.
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // sta_in_combat borrows the sta_level_up effect together with its
                            // gold/white pair and color order.
                            case "sta_in_combat":
                            case "sta_level_up":
                                {
                                    // One storyboard serves both events because both record this
                                    // key.
                                    tmpStoryBoardName = "sta_level_up";
                                    // gold takes color 0 here, the unswapped order.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    // white takes color 1, so two colors are needed.
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_shading borrows the swapped gold/white mapping of
                            // atk_assassinate.
                            case "sta_shading":
                            case "atk_assassinate":
                                {
                                    // With the key recorded, sta_shading does not look for a
                                    // storyboard under its own name.
                                    tmpStoryBoardName = "atk_assassinate";
                                    // Swap again: gold from color 1 and white, below, from color
                                    // 0.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // Eight events map onto red and the sta_low_hp storyboard, so
                            // basic_hunter and the others in this group reach that storyboard
                            // here, unlike in the first table where they looked up their own
                            // names.
                            case "sta_head_shot":
                            case "sta_explosion":
                            case "basic_hunter":
                            case "sta_low_hp":
                            case "basic_buff":
                            case "sta_high_lv_npc":
                            case "basic_chem_launcher":
                            case "sta_enemy_detected":
                                {
                                    // Key for the single-color red effect used by all eight
                                    // events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    // One stored color suffices for these eight events.
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_alert keeps its own mapping; its recorded key equals the event
                            // name, so the result matches what the empty-name fallback would give.
                            case "sta_alert":
                                {
                                    // Recorded anyway, so this branch does not depend on the
                                    // fallback at the end of the method.
                                    tmpStoryBoardName = "sta_alert";
                                    // Reversed again: gold1 from color 1 and red1, below, from
                                    // color 0.
                                    gold1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    red1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // Nine events, the three area events among them, share red4 and the
                            // storyboard keyed sta_restriected_area.
                            case "sta_demolitionist":
                            case "basic_healing":
                            case "sta_gunner":
                            case "sta_survivalist":
                            case "sta_restriected_area":
                            case "sta_eradication_area":
                            case "sta_investigation_area":
                            case "sta_sharpshooter":
                            case "sta_technician":
                                {
                                    // TryFindResource matches string keys exactly, so this key
                                    // must stay character for character identical to the resource
                                    // key; the same spelling recurs in every later table.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    // Only the first color is read for red4.
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // The largest group in this table: seventeen events share the
                            // gold2/red2 pair and the basic_warrior storyboard.
                            case "basic_seeker_mine":
                            case "sta_healing":
                            case "sta_ensnare":
                            case "sta_confuse":
                            case "sta_disrupt":
                            case "basic_warrior":
                            case "basic_health":
                            case "basic_hive":
                            case "basic_explosive":
                            case "basic_assault_drone":
                            case "sta_generic_damage":
                            case "atk_parry":
                            case "sta_shock":
                            case "sta_blind":
                            case "sta_bleed":
                            case "basic_assassin":
                            case "basic_shooting":
                                {
                                    // Key recorded for all seventeen events of this group.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 gets color 0 of the event's own profile.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    // red2 gets color 1, so each of these seventeen events needs a
                                    // second stored color for the profile.
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_victory and sta_loot join the two loot events on p1/p2 and the
                            // cast_loot_epic storyboard.
                            case "sta_victory":
                            case "cast_loot_legend":
                            case "cast_loot_epic":
                            case "sta_loot":
                                {
                                    // cast_loot_legend also plays the storyboard keyed
                                    // cast_loot_epic in this table.
                                    tmpStoryBoardName = "cast_loot_epic";
                                    // p1 and p2 both read index 0, so a single color is enough
                                    // here.
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_elite_enemy borrows the gold3/white1 pair and its storyboard.
                            case "cast_item_upgrade":
                            case "sta_elite_enemy":
                                {
                                    // Key shared by cast_item_upgrade and sta_elite_enemy.
                                    tmpStoryBoardName = "cast_item_upgrade";
                                    // gold3 from color 0; white1 below takes color 1.
                                    gold3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // Eleven events share white2 and the cast_animus_pulse storyboard, so
                            // the debuff events here no longer look up their own names as in the
                            // first table.
                            case "cast_animus_pulse":
                            case "debuff_fire":
                            case "sta_running":
                            case "debuff_poison":
                            case "sta_death_gas":
                            case "debuff_death":
                            case "sta_poison":
                            case "sta_reload":
                            case "sta_death":
                            case "sta_death_fire":
                            case "sta_burn":
                                {
                                    // Key for the white2 effect in this table.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    // One color, index 0, fills white2.
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_scout alone maps to gold4 in this table.
                            case "cast_scout":
                                {
                                    // The key equals EventMode, so the explicit value gives the
                                    // same lookup the fallback would.
                                    tmpStoryBoardName = "cast_scout";
                                    gold4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // After this break tmpStoryBoardName is empty only when EventMode matched
                        // none of the cases above.
                        break;
                    }
                // Same pattern with a different set of events; here sta_reload and the skill_*
                // names reach the red sta_low_hp effect, and class_* names are spread across
                // several groups.
                case "95324862-6f3f-47ab-a988-a97cae784161":
                    {
                        // Events not listed change no fill and fall back to their own names as
                        // storyboard keys.
                        switch (EventMode)
                        {
                            // sta_menu, sta_loading and the other names of this group reuse the
                            // three-color loading effect.
                            case "loading":
                            case "sta_map":
                            case "login":
                            case "debuff_low_oxygen":
                            case "sta_loading":
                            case "sta_down_in_coop":
                            case "sta_menu":
                                {
                                    // Key shared by all seven events of this group.
                                    tmpStoryBoardName = "loading";
                                    // Colors 0, 1 and 2 are read, so a three-entry profile is
                                    // required.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // Only sta_level_up itself maps to this effect in this table.
                            case "sta_level_up":
                                {
                                    // Recorded key equals the event name, which keeps the lookup
                                    // explicit.
                                    tmpStoryBoardName = "sta_level_up";
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_ir_vision borrows the swapped gold/white mapping of
                            // atk_assassinate.
                            case "atk_assassinate":
                            case "sta_ir_vision":
                                {
                                    // Key shared by both events of this group.
                                    tmpStoryBoardName = "atk_assassinate";
                                    // gold from color 1, the swapped order.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // Ten events, including sta_reload and the two skill events, share red
                            // and sta_low_hp.
                            case "basic_hunter":
                            case "sta_high_lv_npc":
                            case "sta_head_shot":
                            case "sta_take_down":
                            case "sta_low_hp":
                            case "sta_marked":
                            case "sta_reload":
                            case "sta_spotted_by_enemy":
                            case "skill_enable_drone":
                            case "skill_drone_sync_shot":
                                {
                                    // Key recorded for all ten events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_alert keeps its own two-part effect here too.
                            case "sta_alert":
                                {
                                    tmpStoryBoardName = "sta_alert";
                                    // gold1 from color 1 and red1, below, from color 0.
                                    gold1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    red1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_explosion, sta_scout_drone_nearby and several class names join
                            // the area events on red4.
                            case "sta_explosion":
                            case "class_panther":
                            case "class_assault":
                            case "sta_restriected_area":
                            case "sta_eradication_area":
                            case "class_sharpshooter":
                            case "sta_investigation_area":
                            case "sta_scout_drone_nearby":
                                {
                                    // Key recorded for the whole red4 group.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_fall_back, class_engineer and the other names here use the
                            // gold2/red2 pair; each label, sta_enemy_hostle included, must equal
                            // the incoming EventMode exactly as written.
                            case "sta_enemy_hostle":
                            case "basic_health":
                            case "basic_warrior":
                            case "sta_fall_back":
                            case "atk_parry":
                            case "basic_assassin":
                            case "class_engineer":
                            case "skill_enable_binoculars":
                                {
                                    // Key recorded for the gold2/red2 group.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 from color 0, red2 below from color 1.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // Both loot events share p1/p2 and one storyboard.
                            case "cast_loot_legend":
                            case "cast_loot_epic":
                                {
                                    // Key shared with the first table's event name for this pair.
                                    tmpStoryBoardName = "cast_loot_epic";
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_enemy_alert and sta_elite_enemy_caution join cast_item_upgrade
                            // on gold3/white1; in other tables the same sta_enemy_alert maps to
                            // sta_level_up or to sta_low_hp instead.
                            case "cast_item_upgrade":
                            case "sta_enemy_alert":
                            case "sta_elite_enemy_caution":
                                {
                                    // Key recorded for all three events of this group.
                                    tmpStoryBoardName = "cast_item_upgrade";
                                    // gold3 from color 0, white1 below from color 1.
                                    gold3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // Fourteen events, the four sta_loot_* colors among them, share white2
                            // and cast_animus_pulse.
                            case "cast_animus_pulse":
                            case "class_field_medic":
                            case "debuff_fire":
                            case "sta_night_vision":
                            case "debuff_death":
                            case "sta_recovery":
                            case "sta_loot_purple":
                            case "sta_loot_blue":
                            case "debuff_poison":
                            case "sta_gas_cloud":
                            case "sta_loot_gold":
                            case "sta_rescuing_teammate":
                            case "sta_k_i_a":
                            case "sta_loot_green":
                                {
                                    // Key recorded for all fourteen events.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_scout alone maps to gold4.
                            case "cast_scout":
                                {
                                    // Key equals the event name.
                                    tmpStoryBoardName = "cast_scout";
                                    gold4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
                // Another table with its own event names; mission_*, buff_*, debuff_* and claw_*
                // events are folded into the same storyboards as before.
                case "95324862-6f3f-47ab-a988-a97cae784160":
                    {
                        switch (EventMode)
                        {
                            // in_loading, in_cutscene, debuff_dragon and others reuse the
                            // three-color loading effect.
                            case "loading":
                            case "login":
                            case "debuff_low_oxygen":
                            case "in_loading":
                            case "in_cutscene":
                            case "debuff_dragon":
                            case "sta_hunt_capture":
                            case "steamworks_fever":
                                {
                                    // Key recorded for all eight events of this group.
                                    tmpStoryBoardName = "loading";
                                    // Three colors are read, so each event here needs a
                                    // three-entry profile.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // mission_start and the four buff_* events join sta_level_up on
                            // gold/white.
                            case "mission_start":
                            case "sta_level_up":
                            case "buff_atk_inc":
                            case "buff_def_inc":
                            case "buff_sta_inc":
                            case "buff_melody_effect":
                                {
                                    // Key recorded for all six events.
                                    tmpStoryBoardName = "sta_level_up";
                                    // gold from color 0 and white below from color 1.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // atk_assassinate alone uses the swapped pair here.
                            case "atk_assassinate":
                                {
                                    // Key equals the event name.
                                    tmpStoryBoardName = "atk_assassinate";
                                    // gold from color 1, white below from color 0.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // Eight events, basic_shoot and claw_grappling among them, share red
                            // and sta_low_hp.
                            case "sta_low_hp":
                            case "basic_shoot":
                            case "sta_head_shot":
                            case "basic_hunter":
                            case "sta_struggle":
                            case "sta_high_lv_npc":
                            case "sta_sos_flares":
                            case "claw_grappling":
                                {
                                    // Key recorded for all eight events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_alert keeps its own effect.
                            case "sta_alert":
                                {
                                    tmpStoryBoardName = "sta_alert";
                                    // gold1 from color 1, red1 below from color 0.
                                    gold1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    red1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // track_* events, mission_failed and sta_death join the area events on
                            // red4.
                            case "track_monster":
                            case "mission_failed":
                            case "sta_death":
                            case "sta_restriected_area":
                            case "sta_eradication_area":
                            case "track_ancient_dragon":
                            case "sta_investigation_area":
                                {
                                    // Key recorded for all seven events.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // Fifteen events share the gold2/red2 pair and the basic_warrior
                            // storyboard.
                            case "sta_sharpness_dec":
                            case "basic_buff":
                            case "basic_smash":
                            case "basic_warrior":
                            case "sta_being_hit":
                            case "sta_parts_broken":
                            case "basic_health":
                            case "sta_recovery":
                            case "sta_weak_point_hit":
                            case "basic_explosion":
                            case "sta_ridding_atk":
                            case "basic_assassin":
                            case "atk_parry":
                            case "claw_flinch_shot_slinger_burst":
                            case "sta_trap":
                                {
                                    // Key recorded for all fifteen events.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 from color 0, red2 below from color 1, so two stored
                                    // colors are needed.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // steamworks_finish and mission_complete join the two loot events on
                            // p1/p2.
                            case "steamworks_finish":
                            case "cast_loot_legend":
                            case "mission_complete":
                            case "cast_loot_epic":
                                {
                                    // Key recorded for all four events.
                                    tmpStoryBoardName = "cast_loot_epic";
                                    // p1 and p2 both use color 0.
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_elite_enemy joins cast_item_upgrade on gold3/white1.
                            case "cast_item_upgrade":
                            case "sta_elite_enemy":
                                {
                                    // Key recorded for both events.
                                    tmpStoryBoardName = "cast_item_upgrade";
                                    // gold3 from color 0, white1 below from color 1.
                                    gold3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // Seventeen events, in_map among them, share white2 and the
                            // cast_animus_pulse storyboard.
                            case "cast_animus_pulse":
                            case "debuff_ice":
                            case "debuff_fire":
                            case "debuff_stun":
                            case "basic_slash":
                            case "debuff_poison":
                            case "sta_flash_pod":
                            case "debuff_death":
                            case "debuff_water":
                            case "debuff_sleep":
                            case "debuff_blast":
                            case "debuff_bleeding":
                            case "debuff_paralyze":
                            case "claw_weapon_atk":
                            case "debuff_thunder":
                            case "debuff_effluvial_buildup":
                            case "in_map":
                                {
                                    // Key recorded for all seventeen events.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    // One stored color fills white2.
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_scout alone maps to gold4.
                            case "cast_scout":
                                {
                                    // Key equals the event name.
                                    tmpStoryBoardName = "cast_scout";
                                    gold4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
                // In this table cast_item_upgrade maps to the gold/white pair and the sta_level_up
                // storyboard; the gold3/white1 pair is reached through cast_special_attack
                // instead.
                case "95324862-6f3f-47ab-a988-a97cae784168":
                    {
                        switch (EventMode)
                        {
                            // sta_menu joins the three-color loading group here.
                            case "loading":
                            case "login":
                            case "debuff_low_oxygen":
                            case "sta_menu":
                                {
                                    // Key recorded for all four events.
                                    tmpStoryBoardName = "loading";
                                    // Colors 0, 1 and 2 are read, so three stored colors are
                                    // needed.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // cast_item_upgrade, sta_level_up and sta_skill_point_granted share
                            // gold/white.
                            case "cast_item_upgrade":
                            case "sta_level_up":
                            case "sta_skill_point_granted":
                                {
                                    // For EventMode cast_item_upgrade this key replaces the event
                                    // name, so the storyboard keyed cast_item_upgrade is not used
                                    // in this table.
                                    tmpStoryBoardName = "sta_level_up";
                                    // gold from color 0, white below from color 1.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // atk_assassinate alone uses the swapped pair.
                            case "atk_assassinate":
                                {
                                    // Key equals the event name.
                                    tmpStoryBoardName = "atk_assassinate";
                                    // gold from color 1, white below from color 0.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_zealot_knight_detect and basic_melee join the red sta_low_hp
                            // group.
                            case "basic_hunter":
                            case "sta_high_lv_npc":
                            case "sta_low_hp":
                            case "sta_head_shot":
                            case "sta_zealot_knight_detect":
                            case "basic_melee":
                                {
                                    // Key recorded for all six events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_alert keeps its own effect.
                            case "sta_alert":
                                {
                                    tmpStoryBoardName = "sta_alert";
                                    // gold1 from color 1, red1 below from color 0.
                                    gold1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    red1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // The three sta_territory_* events join the area events on red4.
                            case "sta_territory_mysteries":
                            case "sta_restriected_area":
                            case "sta_eradication_area":
                            case "sta_territory_wealth":
                            case "sta_investigation_area":
                            case "sta_territory_secrets":
                                {
                                    // Key recorded for all six events.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // basic_range and basic_healing_item join the gold2/red2 group.
                            case "basic_health":
                            case "basic_warrior":
                            case "basic_range":
                            case "atk_parry":
                            case "basic_assassin":
                            case "basic_healing_item":
                                {
                                    // Key recorded for all six events.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 from color 0, red2 below from color 1.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_skill_tree_upgrade and cast_wealth_and_ability_celebration join
                            // the loot events on p1/p2.
                            case "sta_skill_tree_upgrade":
                            case "cast_loot_epic":
                            case "cast_loot_legend":
                            case "cast_wealth_and_ability_celebration":
                                {
                                    // Key recorded for all four events.
                                    tmpStoryBoardName = "cast_loot_epic";
                                    // p1 and p2 both read color 0.
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_special_attack is the only route to gold3/white1 in this table.
                            case "cast_special_attack":
                                {
                                    // The key differs from the event name; the colors still come
                                    // from cast_special_attack's own profile.
                                    tmpStoryBoardName = "cast_item_upgrade";
                                    // gold3 from color 0, white1 below from color 1.
                                    gold3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // cast_odin_sight joins the debuff events on white2.
                            case "cast_animus_pulse":
                            case "debuff_death":
                            case "cast_odin_sight":
                            case "debuff_poison":
                            case "debuff_fire":
                                {
                                    // Key recorded for all five events.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_raven_search_area joins cast_scout on gold4.
                            case "cast_scout":
                            case "cast_raven_search_area":
                                {
                                    // Key recorded for both events.
                                    tmpStoryBoardName = "cast_scout";
                                    // gold4 reads only color 0.
                                    gold4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
                // This table adds a branch that swaps Animation1 for path_for_Andy, besides the
                // usual groups.
                case "95324862-6f3f-47ab-a988-a97cae784165":
                    {
                        switch (EventMode)
                        {
                            // sta_map and sta_puzzle_solved reuse the three-color loading effect.
                            case "loading":
                            case "sta_map":
                            case "login":
                            case "debuff_low_oxygen":
                            case "sta_puzzle_solved":
                                {
                                    // Key recorded for all five events.
                                    tmpStoryBoardName = "loading";
                                    // Three stored colors are required for these five events.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // sta_enemy_alert and sta_elite_enemy_caution map to sta_level_up
                            // here, while another table sends them to gold3/white1.
                            case "sta_level_up":
                            case "sta_enemy_alert":
                            case "sta_elite_enemy_caution":
                                {
                                    // Key recorded for all three events.
                                    tmpStoryBoardName = "sta_level_up";
                                    // gold from color 0, white below from color 1.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // skill_hacking borrows the swapped gold/white mapping.
                            case "atk_assassinate":
                            case "skill_hacking":
                                {
                                    // Key recorded for both events.
                                    tmpStoryBoardName = "atk_assassinate";
                                    // gold from color 1, white below from color 0.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_device_hijack, sta_take_down and sta_reload join the red
                            // sta_low_hp group.
                            case "sta_device_hijack":
                            case "basic_hunter":
                            case "sta_high_lv_npc":
                            case "sta_head_shot":
                            case "sta_take_down":
                            case "sta_low_hp":
                            case "sta_reload":
                                {
                                    // Key recorded for all seven events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_alert keeps its own effect.
                            case "sta_alert":
                                {
                                    tmpStoryBoardName = "sta_alert";
                                    // gold1 from color 1, red1 below from color 0.
                                    gold1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    red1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_explosion, the two skill events and sta_loading join the area
                            // events on red4; sta_loading therefore plays the red4 storyboard
                            // here, whereas another table puts it with loading.
                            case "sta_explosion":
                            case "sta_restriected_area":
                            case "sta_eradication_area":
                            case "skill_gadget_ability":
                            case "sta_investigation_area":
                            case "skill_quick_hack":
                            case "sta_loading":
                                {
                                    // Key recorded for all seven events.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_enemy_hostle joins the gold2/red2 group.
                            case "basic_health":
                            case "basic_warrior":
                            case "atk_parry":
                            case "sta_enemy_hostle":
                            case "basic_assassin":
                                {
                                    // Key recorded for all five events.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 from color 0, red2 below from color 1.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // The two loot events share p1/p2.
                            case "cast_loot_legend":
                            case "cast_loot_epic":
                                {
                                    // Key recorded for both.
                                    tmpStoryBoardName = "cast_loot_epic";
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_item_upgrade keeps gold3/white1 in this table.
                            case "cast_item_upgrade":
                                {
                                    // Key equals the event name.
                                    tmpStoryBoardName = "cast_item_upgrade";
                                    gold3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_k_i_a and sta_mission_complete join the debuff events on white2.
                            case "cast_animus_pulse":
                            case "debuff_death":
                            case "debuff_poison":
                            case "sta_k_i_a":
                            case "sta_mission_complete":
                            case "debuff_fire":
                                {
                                    // Key recorded for all six events.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_scout alone maps to gold4.
                            case "cast_scout":
                                {
                                    // Key equals the event name.
                                    tmpStoryBoardName = "cast_scout";
                                    gold4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // These two events color none of the parts above; they show
                            // path_for_Andy alone, filled with color 0, and give it a style found
                            // by key. No key is recorded, so the final lookup uses
                            // skill_smartphone or sta_menu itself.
                            case "skill_smartphone":
                            case "sta_menu":
                                {
                                    // Hides the part that is visible by default; the reset near
                                    // the top of the next call makes it visible again.
                                    Animation1.Visibility = System.Windows.Visibility.Hidden;
                                    // Reverses the hiding applied at the start of this call.
                                    path_for_Andy.Visibility = System.Windows.Visibility.Visible;
                                    // Fill is set as a local value, which in WPF outranks setters
                                    // and triggers of the style applied below, so the style cannot
                                    // change this color.
                                    path_for_Andy.Fill = (new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b)));

                                    // Tag goes to Stop now and to Start only after a style is
                                    // found, so even when Tag already held Start from an earlier
                                    // call it changes value, and anything reacting to Tag sees a
                                    // fresh transition.
                                    path_for_Andy.Tag = "Stop";

                                    // Blocks the calling thread for SleepTime milliseconds, 10 as
                                    // initialized, between the two Tag values.
                                    Thread.Sleep(SleepTime);

                                    // Searches this panel and then its ancestors and application
                                    // resources for the key; the as cast gives null when the key
                                    // is absent or the resource is not a Style. The StyleResource
                                    // field is overwritten, dropping whatever an earlier call
                                    // stored.
                                    StyleResource = TryFindResource("Animation_NoAnimation") as Style;

                                    // Without a style, path_for_Andy keeps its previous style and
                                    // Tag stays at Stop.
                                    if (StyleResource != null)
                                    {
                                        // The found style is applied before Tag is set to Start.
                                        path_for_Andy.Style = StyleResource;
                                        // Start is written only after the style is in place.
                                        path_for_Andy.Tag = "Start";
                                    }
                                    // Ends this branch; the storyboard lookup at the end still
                                    // runs.
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
                // Several branches here record no key: atk_assassinate, sta_alert,
                // cast_item_upgrade and cast_scout. Each of those event names equals the key other
                // tables record, so the fallback to EventMode reaches the same storyboards.
                case "95324862-6f3f-47ab-a988-a97cae78416d":
                    {
                        switch (EventMode)
                        {
                            // Only the three common loading-type events share the three-color
                            // effect here.
                            case "loading":
                            case "login":
                            case "debuff_low_oxygen":
                                {
                                    // Key recorded for all three events.
                                    tmpStoryBoardName = "loading";
                                    // Three stored colors are needed for these events.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // sta_take_down joins sta_level_up on gold/white.
                            case "sta_level_up":
                            case "sta_take_down":
                                {
                                    // Key recorded for both events.
                                    tmpStoryBoardName = "sta_level_up";
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // No key is recorded; the lookup falls back to the name
                            // atk_assassinate, the same key other tables record.
                            case "atk_assassinate":
                                {
                                    // gold from color 1, white below from color 0.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_ability, sta_enemy_alert and cast_gadget join the red
                            // sta_low_hp group.
                            case "basic_hunter":
                            case "cast_ability":
                            case "sta_head_shot":
                            case "sta_high_lv_npc":
                            case "sta_enemy_alert":
                            case "sta_low_hp":
                            case "cast_gadget":
                                {
                                    // Key recorded for all seven events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // No key is recorded; the fallback name sta_alert finds the same
                            // storyboard other tables use.
                            case "sta_alert":
                                {
                                    // gold1 from color 1, red1 below from color 0.
                                    gold1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    red1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // debuff_poison and the many *_completed and sta_min_game_win events
                            // join the area effect, so debuff_poison plays sta_restriected_area on
                            // red4 here instead of the white2 effect other tables give it.
                            case "debuff_poison":
                            case "sta_restriected_area":
                            case "sta_eradication_area":
                            case "sta_racing_completed":
                            case "sta_investigation_area":
                            case "sta_dominoes_completed":
                            case "sta_guerilla_completed":
                            case "sta_mission_completed":
                            case "sta_outpost_completed":
                            case "sta_assault_completed":
                            case "sta_cockfighting_completed":
                            case "sta_match_completed":
                            case "sta_min_game_win":
                                {
                                    // Key recorded for all thirteen events of this group.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    // One stored color fills red4.
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_min_game_lose joins the gold2/red2 group.
                            case "sta_min_game_lose":
                            case "basic_health":
                            case "basic_warrior":
                            case "atk_parry":
                            case "basic_assassin":
                                {
                                    // Key recorded for all five events.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 from color 0, red2 below from color 1.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_explosion joins the loot events on p1/p2 here.
                            case "sta_explosion":
                            case "cast_loot_legend":
                            case "cast_loot_epic":
                                {
                                    // Key recorded for all three events.
                                    tmpStoryBoardName = "cast_loot_epic";
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // No key is recorded; the fallback name cast_item_upgrade matches the
                            // key other tables use for gold3/white1.
                            case "cast_item_upgrade":
                                {
                                    // gold3 from color 0, white1 below from color 1.
                                    gold3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // Only cast_animus_pulse and two debuff events use white2 in this
                            // table.
                            case "cast_animus_pulse":
                            case "debuff_death":
                            case "debuff_fire":
                                {
                                    // Key recorded for all three events.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // No key is recorded; the fallback name cast_scout finds the
                            // storyboard other tables use for gold4.
                            case "cast_scout":
                                {
                                    // gold4 reads only color 0.
                                    gold4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // in_menu and in_phone take the path_for_Andy route, with the
                            // storyboard lookup falling back to their own names.
                            case "in_menu":
                            case "in_phone":
                                {
                                    // Hides the default part; the next call's reset undoes this.
                                    Animation1.Visibility = System.Windows.Visibility.Hidden;
                                    path_for_Andy.Visibility = System.Windows.Visibility.Visible;
                                    // Fill is a local value, so the style applied below cannot
                                    // override it.
                                    path_for_Andy.Fill = (new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b)));

                                    // Stop is written first so a later Start is a real change of
                                    // value.
                                    path_for_Andy.Tag = "Stop";

                                    // Blocks the calling thread for SleepTime milliseconds between
                                    // the Tag values.
                                    Thread.Sleep(SleepTime);

                                    // Overwrites StyleResource with the style found by this key,
                                    // or with null.
                                    StyleResource = TryFindResource("Animation_NoAnimation") as Style;

                                    // Without a style, Tag stays at Stop and the old style
                                    // remains.
                                    if (StyleResource != null)
                                    {
                                        path_for_Andy.Style = StyleResource;
                                        // Start is written only once the style is applied.
                                        path_for_Andy.Tag = "Start";
                                    }
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
                // There is no case for sta_alert, cast_scout or sta_level_up in this table, so
                // those events change no fill and fall back to their own names as storyboard keys.
                case "95324862-6f3f-47ab-a988-a97cae78416f":
                    {
                        switch (EventMode)
                        {
                            // cast_meditation and sta_menu join the three-color loading group.
                            case "loading":
                            case "login":
                            case "cast_meditation":
                            case "debuff_low_oxygen":
                            case "sta_menu":
                                {
                                    // Key recorded for all five events.
                                    tmpStoryBoardName = "loading";
                                    // Three stored colors are needed for these five events.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // cast_item_upgrade and sta_skill_point_granted use gold/white and the
                            // sta_level_up storyboard.
                            case "cast_item_upgrade":
                            case "sta_skill_point_granted":
                                {
                                    // For cast_item_upgrade this key replaces the event name, as
                                    // in another table.
                                    tmpStoryBoardName = "sta_level_up";
                                    // gold from color 0, white below from color 1.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // atk_assassinate keeps its swapped pair.
                            case "atk_assassinate":
                                {
                                    // Key equals the event name.
                                    tmpStoryBoardName = "atk_assassinate";
                                    // gold from color 1, white below from color 0.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // Both pickpocket outcomes share the red sta_low_hp effect with
                            // sta_low_hp.
                            case "sta_low_hp":
                            case "sta_pickpocket_success":
                            case "sta_pickpocket_failure":
                                {
                                    // Key recorded for all three events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // The three cast_eagle_search_* events, sta_restricted_area_stealth,
                            // sta_unique_chest_open and sta_tool_upgrade share red4.
                            case "cast_eagle_search_quest":
                            case "cast_eagle_search_area":
                            case "cast_eagle_search_zone":
                            case "sta_restricted_area_stealth":
                            case "sta_unique_chest_open":
                            case "sta_tool_upgrade":
                                {
                                    // Key recorded for all six events; the label
                                    // sta_restricted_area_stealth is a different string from this
                                    // key.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // atk_parry and basic_healing_item share gold2/red2.
                            case "atk_parry":
                            case "basic_healing_item":
                                {
                                    // Key recorded for both events.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 from color 0, red2 below from color 1.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_skill_tree_upgrade alone uses p1/p2 in this table.
                            case "sta_skill_tree_upgrade":
                                {
                                    // The key differs from the event name; the colors come from
                                    // sta_skill_tree_upgrade's own profile.
                                    tmpStoryBoardName = "cast_loot_epic";
                                    // p1 and p2 both read color 0.
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_incoming_damage uses gold3/white1 here, whereas another table
                            // maps it to red and sta_low_hp.
                            case "cast_incoming_damage":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "cast_item_upgrade";
                                    // gold3 from color 0, white1 below from color 1.
                                    gold3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_thieves_sense joins the three debuff events on white2.
                            case "sta_thieves_sense":
                            case "debuff_fire":
                            case "debuff_poison":
                            case "debuff_death":
                                {
                                    // Key recorded for all four events.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
                // This table records keys that no other table records: login, debuff_low_oxygen,
                // debuff_poison and debuff_death; one branch records none.
                case "95324862-6f3f-47ab-a988-a97cae78416e":
                    {
                        switch (EventMode)
                        {
                            // login, loading and debuff_flooding share the three-color effect.
                            case "login":
                            case "loading":
                            case "debuff_flooding":
                                {
                                    // The key is login, not loading, so EventMode loading plays
                                    // the storyboard keyed login in this table.
                                    tmpStoryBoardName = "login";
                                    // Three stored colors are needed for these events.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // menu fills the same three parts as the branch above.
                            case "menu":
                                {
                                    // The two branches differ only in this key, so menu and login
                                    // can share colors yet play different storyboards.
                                    tmpStoryBoardName = "debuff_low_oxygen";
                                    // Colors 0, 1 and 2 of menu's own profile are read.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // The three sta_infamy_lv_up_* levels share gold/white and the
                            // sta_level_up storyboard.
                            case "sta_infamy_lv_up_low":
                            case "sta_infamy_lv_up_medium":
                            case "sta_infamy_lv_up_high":
                                {
                                    // Key recorded for all three events.
                                    tmpStoryBoardName = "sta_level_up";
                                    // gold from color 0, white below from color 1.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_damage alone uses red here.
                            case "sta_damage":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // debuff_effect_ambience alone uses red4.
                            case "debuff_effect_ambience":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_item_use colors white2 and plays the cast_animus_pulse
                            // storyboard.
                            case "sta_item_use":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // debuff_fire fills white2 but records no key, so the lookup uses
                            // debuff_fire itself; if no resource has that key, nothing starts and
                            // the slot stays null.
                            case "debuff_fire":
                                {
                                    // One stored color fills white2.
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // debuff_tearing colors white2 but plays the storyboard keyed
                            // debuff_poison.
                            case "debuff_tearing":
                                {
                                    // The key differs from the event name; the colors still come
                                    // from debuff_tearing's own stored profile.
                                    tmpStoryBoardName = "debuff_poison";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // debuff_sink colors white2 but plays the storyboard keyed
                            // debuff_death.
                            case "debuff_sink":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "debuff_death";
                                    // One stored color, index 0, fills white2.
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
                // Here two separate case groups lead to red4 and sta_restriected_area, and
                // gamestate_cutscene takes the path_for_Andy route.
                case "95324862-6f3f-47ab-a988-a97cae784171":
                    {
                        switch (EventMode)
                        {
                            // Seven events, photo mode, weapon module, reputation and spaceship
                            // names among them, share red4.
                            case "gamestate_photomode":
                            case "weapon_moduleremove":
                            case "reputation_decrease":
                            case "spaceship_takeoff":
                            case "spaceship_landing":
                            case "spaceship_preparehyperspace":
                            case "weapon_moduleassemble":
                                {
                                    // Key recorded for all seven events.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // gamestate_loading, lockpicking, the boost events and others share
                            // the three-color loading effect.
                            case "gamestate_loading":
                            case "gamestate_fullscreenmenu":
                            case "lockpicking":
                            case "spaceship_boost":
                            case "minigame":
                            case "spaceship_hyperspace":
                            case "speeder_boost":
                                {
                                    // Key recorded for all seven events.
                                    tmpStoryBoardName = "loading";
                                    // Three stored colors are needed for each of these events.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // gamestate_cutscene shows path_for_Andy alone; the storyboard lookup
                            // falls back to the name gamestate_cutscene.
                            case "gamestate_cutscene":
                                {
                                    // Hides the default part; the next call's reset undoes this.
                                    Animation1.Visibility = System.Windows.Visibility.Hidden;
                                    path_for_Andy.Visibility = System.Windows.Visibility.Visible;
                                    // Fill is a local value, so the style applied below cannot
                                    // override it.
                                    path_for_Andy.Fill = (new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b)));

                                    // Stop is written first so a later Start is a change of value.
                                    path_for_Andy.Tag = "Stop";

                                    // Blocks the calling thread for SleepTime milliseconds between
                                    // the Tag values.
                                    Thread.Sleep(SleepTime);

                                    // Overwrites StyleResource with the style found by this key,
                                    // or with null.
                                    StyleResource = TryFindResource("Animation_NoAnimation") as Style;

                                    // Without a style, Tag stays at Stop and the old style
                                    // remains.
                                    if (StyleResource != null)
                                    {
                                        path_for_Andy.Style = StyleResource;
                                        // Start is written only once the style is applied.
                                        path_for_Andy.Tag = "Start";
                                    }
                                    break;
                                }
                            // Six events, traversal_stealth and the minigame outcomes among them,
                            // share white2 and cast_animus_pulse.
                            case "traversal_stealth":
                            case "gamestate_death":
                            case "adrenaline_rush":
                            case "pet_pulse":
                            case "minigame_success":
                            case "minigame_failure":
                                {
                                    // Key recorded for all six events.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // The gadget_* events and pet_command share gold2/red2.
                            case "gadget_holoreader":
                            case "pet_command":
                            case "gadget_luminrod":
                            case "gadget_scope":
                                {
                                    // Key recorded for all four events.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 from color 0, red2 below from color 1.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // Four damage and wanted events share red; each label,
                            // payerhealth_damage included, must equal the incoming EventMode
                            // exactly as written.
                            case "reputation_wanted":
                            case "weapon_fire":
                            case "payerhealth_damage":
                            case "speeder_damage":
                                {
                                    // Key recorded for all four events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // Same key and part as the first group in this table; C# allows both
                            // groups because their labels differ.
                            case "reputation_increase":
                            case "weapon_overheat":
                            case "spaceship_iondisable":
                                {
                                    // Key recorded for all three events.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // speeder_collision uses the swapped gold/white pair of
                            // atk_assassinate.
                            case "speeder_collision":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "atk_assassinate";
                                    // gold from color 1, white below from color 0.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
                // A smaller table; several of its events also appear in another table with
                // different mappings.
                case "95324862-6f3f-47ab-a988-a97cae784170":
                    {
                        switch (EventMode)
                        {
                            // menu joins the three common loading-type events.
                            case "loading":
                            case "login":
                            case "debuff_low_oxygen":
                            case "menu":
                                {
                                    // Key recorded for all four events.
                                    tmpStoryBoardName = "loading";
                                    // Three stored colors are needed for each.
                                    _1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    _2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    _3.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                                    break;
                                }
                            // sta_restricted_area_stealth alone opens this table's red4 mappings.
                            case "sta_restricted_area_stealth":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_thieves_sense alone uses white2 and cast_animus_pulse here.
                            case "sta_thieves_sense":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // atk_assassinate keeps its swapped pair.
                            case "atk_assassinate":
                                {
                                    // Key equals the event name.
                                    tmpStoryBoardName = "atk_assassinate";
                                    // gold from color 1, white below from color 0.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // cast_incoming_damage plays red and sta_low_hp here, whereas another
                            // table sends it to gold3/white1.
                            case "sta_low_hp":
                            case "cast_incoming_damage":
                                {
                                    // Key recorded for both events.
                                    tmpStoryBoardName = "sta_low_hp";
                                    red.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // sta_skill_point_granted alone uses gold/white and sta_level_up here.
                            case "sta_skill_point_granted":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "sta_level_up";
                                    // gold from color 0, white below from color 1.
                                    gold.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    white.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // The kata and meditation outcomes and sta_unique_chest_open share
                            // red4.
                            case "sta_kata_celebration":
                            case "sta_unique_chest_open":
                            case "sta_kata_success":
                            case "sta_meditation_success":
                            case "sta_kata_fail":
                            case "sta_meditation_fail":
                            case "sta_meditation_celebration":
                                {
                                    // Key recorded for all seven events.
                                    tmpStoryBoardName = "sta_restriected_area";
                                    red4.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // atk_parry and basic_healing_item share gold2/red2.
                            case "atk_parry":
                            case "basic_healing_item":
                                {
                                    // Key recorded for both events.
                                    tmpStoryBoardName = "basic_warrior";
                                    // gold2 from color 0, red2 below from color 1.
                                    gold2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    red2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                                    break;
                                }
                            // sta_skill_tree_upgrade alone uses p1/p2.
                            case "sta_skill_tree_upgrade":
                                {
                                    // Key differs from the event name.
                                    tmpStoryBoardName = "cast_loot_epic";
                                    // p1 and p2 both read color 0.
                                    p1.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    p2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                            // The three debuff events share white2.
                            case "debuff_poison":
                            case "debuff_fire":
                            case "debuff_death":
                                {
                                    // Key recorded for all three events.
                                    tmpStoryBoardName = "cast_animus_pulse";
                                    white2.Fill = new SolidColorBrush(Color.FromArgb(tmpOpacity, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                                    break;
                                }
                        }
                        // Leaves the outer switch for this token.
                        break;
                    }
            }

            // The name is empty when the token has no table, when EventMode has no case in its
            // table, or when the matching branch records no key; in each of these the event name
            // itself is used.
            if (tmpStoryBoardName == "")
            {
                // get animation resource
                Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
            }
            else
            {
                // A recorded key wins over EventMode, which is how many event names share one
                // storyboard. The search runs from this panel through its ancestors to application
                // resources, and the as cast turns a missing key or a non-Storyboard resource into
                // null.
                Array_Storyboard[0] = TryFindResource(tmpStoryBoardName) as Storyboard;
            }


            // A null slot means nothing begins now, and the stop loop on the next call skips it;
            // otherwise Begin starts the found storyboard from its start, after all fills above
            // are in place.
            if (Array_Storyboard[0] != null)
            {
                // and begin
                Array_Storyboard[0].Begin();
            }
        }
    }
}
