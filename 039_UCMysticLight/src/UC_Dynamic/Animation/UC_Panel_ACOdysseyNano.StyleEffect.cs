/*
 * Recolors the vector shapes of a preview panel for one application token and one event, then
 * starts the storyboard that animates them. The token is looked up in MainData.lightobjEx_list,
 * and up to three colors are read from that entry's event and profile. A switch on the token, then
 * on the event name, decides which named shapes take which color. In most branches it also picks a
 * shared storyboard key in tmpEventMode, so many event names reuse a few animations. Steps run in
 * a fixed order: stop storyboards, pause, reset panel visibility, recolor, then look up and begin
 * one storyboard.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;

namespace UC_Dynamic.Animation
{
    public partial class UC_Panel_ACOdysseyNano : UserControl
    {
        /// <summary>
        /// Takes the application token, the event name and the index of the color row to use, and
        /// returns nothing. It works only through side effects on the control's shapes, on its
        /// token and lightobj_index members, and on Array_Storyboard. Because it sets Fill, Style,
        /// Tag and Visibility on WPF elements, it has to run on the thread that owns the control;
        /// WPF throws when these are set from another thread. EventMode is compared with exact,
        /// case-sensitive string cases, so "Login" matches no case and leaves every shape as it
        /// was.
        /// </summary>
        public void SetStyleEffect(string _token, string EventMode, int profileIndex)
        {
            // 需要更换改色
            token = _token;
            // FindIndex returns the position of the first entry whose application_token equals
            // token, or -1 when none does. With duplicate tokens, only the first entry's colors
            // are ever read. When the result is -1, any branch below that indexes
            // MainData.lightobjEx_list with it throws ArgumentOutOfRangeException; a token that
            // matches no case in the switch never indexes the list. The index is stored on the
            // control rather than in a local, so it stays set after the call returns.
            lightobj_index = MainData.lightobjEx_list.FindIndex(x => x.application_token == token);
            // Every slot of Array_Storyboard is stopped before any color changes, so the previous
            // event's animation is no longer driving the shapes when the new brushes go in. Only
            // slot 0 is refilled later in this method, but the loop runs over the whole array, so
            // a storyboard sitting in any other slot is stopped as well.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // The null-conditional call skips empty slots. That covers slot 0 after an earlier
                // call whose resource lookup found no Storyboard, because such a call stores null
                // there.
                Array_Storyboard[i]?.Stop();
            }

            // 0xFF is 255, fully opaque. Every brush this method builds uses this alpha, so only
            // the red, green and blue bytes come from the stored profile colors and a stored color
            // can never make a shape see-through.
            byte alpha = 0xFF;        //通道
            // Blocks the calling thread for SleepTime after the storyboards stop and before any
            // recolor. When that thread is the UI thread, nothing redraws during the pause. The
            // two Velnefen branches sleep a second time, so those calls block for two SleepTime
            // periods in total.
            System.Threading.Thread.Sleep(SleepTime);
            // An empty string means no alias was chosen. After the switch, the storyboard is
            // looked up under tmpEventMode when a branch set it, and under the raw EventMode
            // otherwise. The first token's branches, both Velnefen branches, and any token or
            // event that matches no case leave it empty.
            string tmpEventMode = "";

            // Every call starts from the normal view: the Velnefen group is hidden and Animation1
            // is shown. Only the two Velnefen branches reverse this, so any later call with
            // another event restores the normal view with no extra step.
            path_for_Velnefen.Visibility = Visibility.Collapsed;
            // Set on every call even when no case below matches, so an unknown token or event
            // still leaves Animation1 visible and the Velnefen group hidden.
            Animation1.Visibility = Visibility.Visible;

            // Outer switch on the stored token, compared as an exact string. A token with no case
            // here changes no shape and sets no alias. The method then only looks up a storyboard
            // named after EventMode and begins it if one is found. There is no default case.
            switch (token)
            {
                // For this token no branch assigns tmpEventMode, so the storyboard key afterwards
                // is the event name itself. For example, "login" looks up a resource called
                // "login", while the later tokens map "login" to "loading". Only the core event
                // names appear in these groups.
                case "95324862-6f3f-47ab-a988-a97cae78415d":
                    // No default case: an event name outside these labels recolors nothing but
                    // still reaches the storyboard lookup under its own name.
                    switch (EventMode)
                    {
                        // The loading group paints the eight shapes Path1 to Path8 with a fixed
                        // pattern of palette entries. Path1 and Path5 take color 0; Path2, Path3,
                        // Path7 and Path8 take color 1; Path4 and Path6 take color 2. The profile
                        // row must therefore hold at least three colors for these reads. Every
                        // token's loading group in this method uses exactly this pattern.
                        case "loading":
                        case "login":
                            // Traced from stored data to brush:
                            // MainData.lightobjEx_list[lightobj_index] is the token's entry,
                            // .events[EventMode] is this event's entry, and
                            // .vfx_infos.colors_ambilight[profileIndex] is the chosen profile's
                            // color row. Its [0] is the first color, whose r, g and b become the
                            // brush. A color with r 0x20, g 0x80 and b 0xFF yields the opaque
                            // brush #FF2080FF. Each call assigns a new SolidColorBrush instead of
                            // editing the old one.
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            // Path2 and Path3 share color 1, but each gets its own brush instance,
                            // so changing one brush later leaves the other untouched.
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            // Path4 is the first read of color 2 in this group, so it is the first
                            // read that needs a third color in the profile row.
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            // Each of r, g and b is fetched by walking the whole chain from
                            // MainData.lightobjEx_list again; nothing is cached between channels
                            // or between shapes.
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // The level-up group owns Path9 to Path24, sixteen shapes split into two
                        // halves. Both names here share it, and because this token sets no alias,
                        // the storyboards started are "sta_level_up" and "debuff_death"
                        // respectively.
                        case "sta_level_up":
                        case "debuff_death":
                            // Path9 through Path16 all take color 0, so the first half of the
                            // group is one uniform color. Only two palette entries are read in
                            // this whole group, so a two-color profile row is enough.
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path11.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path12.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path13.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path14.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path15.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path16.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            // From Path17 on, the second half switches to color 1. With colors 0
                            // and 1 stored equal, all sixteen shapes look the same.
                            Path17.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path18.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path19.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path20.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path21.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path22.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path23.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path24.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Four names share the single shape named red, which takes color 0, so one
                        // stored color suffices. Other tokens add more names to this group; here
                        // each name still starts a storyboard under its own name.
                        case "sta_low_hp":
                        case "sta_high_lv_npc":
                        case "sta_head_shot":
                        case "basic_hunter":
                            red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_alert is the only label of this group for every token in this
                        // method, and it colors two shapes.
                        case "sta_alert":
                            // The shape named gold takes color 1 and red1 takes color 0, the
                            // reverse of the order in which they are listed; swapping the two
                            // stored colors swaps the shapes. The assassinate group uses the same
                            // color-1-then-color-0 order for white1 and red4.
                            gold.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Three area names share red2, filled from color 0; as with red, a
                        // one-color row is enough.
                        case "sta_restriected_area":
                        case "sta_investigation_area":
                        case "sta_eradication_area":
                            red2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Warrior group: gold1 takes color 0 and red3 takes color 1. This is
                        // opposite to gold and red1 in the alert group, so the same stored row
                        // paints the two gold shapes with different colors.
                        case "basic_warrior":
                        case "basic_assassin":
                        case "basic_health":
                        case "atk_parry":
                            gold1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            red3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Loot group: p1 and p2 both read color 0, so any second color stored for
                        // these events is not used here.
                        case "cast_loot_epic":
                        case "cast_loot_legend":
                            p1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            p2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Upgrade group: gold2 takes color 0 and white takes color 1, so these
                        // events need two stored colors.
                        case "cast_item_upgrade":
                            gold2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            white.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Path25 and Path30 are filled together from color 0. Path30 belongs to
                        // this group, not to the debuff group, whose numbering runs Path26 to
                        // Path29 and then Path31 to Path34.
                        case "cast_animus_pulse":
                            Path25.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path30.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // cast_scout fills only gold3, from color 0.
                        case "cast_scout":
                            gold3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // white1 takes color 1 and red4 takes color 0, so this event needs two
                        // stored colors.
                        case "atk_assassinate":
                            white1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // The debuff group fills eight shapes with a mix of all three palette
                        // entries, so the profile row needs at least three colors.
                        case "debuff_fire":
                        case "debuff_poison":
                        case "debuff_low_oxygen":
                            // Color pattern for this group: Path26, Path29 and Path32 take color
                            // 0; Path27 and Path34 take color 1; Path28, Path31 and Path33 take
                            // color 2. Every token's debuff group in this method repeats exactly
                            // this pattern.
                            Path26.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path27.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path28.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path29.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path31.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path32.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path33.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path34.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                    }
                    // Ends the first token's block. No branch above assigned tmpEventMode, so it
                    // is still empty when control reaches the storyboard lookup.
                    break;
                // From this token on, each event group sets tmpEventMode to the name of the
                // group's first label. Every alias in a group therefore starts the same storyboard
                // as that first label. For example, "weather_rain" paints Path1 to Path8 like
                // "loading" and begins the storyboard keyed "loading".
                case "95324862-6f3f-47ab-a988-a97cae78415e":
                    switch (EventMode)
                    {
                        // Nine names share the loading shapes for this token: the two base names,
                        // four weather_ names and three sta_in_ states.
                        case "loading":
                        case "login":
                        case "weather_day":
                        case "weather_night":
                        case "weather_rain":
                        case "weather_fog":
                        case "sta_in_map":
                        case "sta_in_menu":
                        case "sta_in_cutscene":
                            // The alias only picks the animation. The brushes below still read
                            // events[EventMode], so "weather_fog" keeps its own stored colors
                            // while sharing the "loading" storyboard. The stored entry for each
                            // alias needs all three colors this group reads.
                            tmpEventMode = "loading";
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Six names share the sixteen-shape layout for this token, including
                        // sta_in_combat and three sta_death names; all of them begin
                        // "sta_level_up".
                        case "sta_level_up":
                        case "debuff_death":
                        case "sta_in_combat":
                        case "sta_death":
                        case "sta_death_fire":
                        case "sta_death_gas":
                            // Example: "sta_death_gas" reads colors 0 and 1 from
                            // events["sta_death_gas"] for Path9 to Path24 and then starts the
                            // "sta_level_up" storyboard.
                            tmpEventMode = "sta_level_up";
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path11.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path12.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path13.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path14.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path15.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path16.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path17.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path18.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path19.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path20.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path21.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path22.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path23.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path24.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Eight names share red here. sta_explosion belongs to this group for this
                        // token; later tokens file it with red2 or with the loot shapes, so the
                        // same event name lights different shapes depending on the token.
                        case "sta_low_hp":
                        case "sta_high_lv_npc":
                        case "sta_head_shot":
                        case "basic_hunter":
                        case "basic_chem_launcher":
                        case "sta_explosion":
                        case "sta_enemy_detected":
                        case "basic_buff":
                            // Example: "basic_buff" reads color 0 of its own entry for red and
                            // begins "sta_low_hp".
                            tmpEventMode = "sta_low_hp";
                            red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_alert has no aliases for any token, so its alias always equals its
                        // own name.
                        case "sta_alert":
                            tmpEventMode = "sta_alert";
                            gold.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Nine names share red2 and the "sta_restriected_area" key: the three area
                        // names, five more sta_ names and basic_healing.
                        case "sta_restriected_area":
                        case "sta_investigation_area":
                        case "sta_eradication_area":
                        case "sta_sharpshooter":
                        case "sta_demolitionist":
                        case "sta_survivalist":
                        case "sta_gunner":
                        case "sta_technician":
                        case "basic_healing":
                            // Example: "sta_gunner" takes red2's color from events["sta_gunner"]
                            // and then starts "sta_restriected_area".
                            tmpEventMode = "sta_restriected_area";
                            red2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Seventeen names, the largest group for this token: the four base names
                        // plus thirteen others. All of them set gold1 from color 0 and red3 from
                        // color 1 and share the "basic_warrior" storyboard.
                        case "basic_warrior":
                        case "basic_assassin":
                        case "basic_health":
                        case "atk_parry":
                        case "sta_shock":
                        case "sta_blind":
                        case "sta_ensnare":
                        case "sta_confuse":
                        case "sta_bleed":
                        case "sta_disrupt":
                        case "basic_seeker_mine":
                        case "basic_assault_drone":
                        case "basic_hive":
                        case "sta_generic_damage":
                        case "sta_healing":
                        case "basic_shooting":
                        case "basic_explosive":
                            // Because every alias needs colors 0 and 1 of its own entry, each of
                            // the seventeen event entries needs at least two stored colors for the
                            // chosen profile.
                            tmpEventMode = "basic_warrior";
                            gold1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            red3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_loot and sta_victory join the two loot names here and begin
                        // "cast_loot_epic", reading only color 0.
                        case "cast_loot_epic":
                        case "cast_loot_legend":
                        case "sta_loot":
                        case "sta_victory":
                            // Example: "sta_victory" fills p1 and p2 with color 0 of
                            // events["sta_victory"] and starts "cast_loot_epic".
                            tmpEventMode = "cast_loot_epic";
                            p1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            p2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_elite_enemy joins cast_item_upgrade, so both names fill gold2 and
                        // white and begin the "cast_item_upgrade" storyboard.
                        case "cast_item_upgrade":
                        case "sta_elite_enemy":
                            tmpEventMode = "cast_item_upgrade";
                            gold2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            white.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // For this token sta_reload goes to the Path25 and Path30 group and the
                        // "cast_animus_pulse" storyboard. Two later tokens put it with the red
                        // shape instead.
                        case "cast_animus_pulse":
                        case "sta_reload":
                            tmpEventMode = "cast_animus_pulse";
                            Path25.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path30.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "cast_scout":
                            // cast_scout has no alias for this token; the key equals the event
                            // name.
                            tmpEventMode = "cast_scout";
                            gold3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_shading shares white1 and red4 with atk_assassinate and begins the
                        // "atk_assassinate" storyboard.
                        case "atk_assassinate":
                        case "sta_shading":
                            tmpEventMode = "atk_assassinate";
                            white1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Seven names here, including sta_death_water, sta_burn and sta_running.
                        // This token's other death names go to the level-up group, so its death
                        // events do not all share one layout.
                        case "debuff_fire":
                        case "debuff_poison":
                        case "debuff_low_oxygen":
                        case "sta_death_water":
                        case "sta_burn":
                        case "sta_poison":
                        case "sta_running":
                            // Example: "sta_burn" reads three colors from events["sta_burn"].
                            // Path26 takes color 0, Path28 takes color 2 and Path34 takes color 1,
                            // and the storyboard keyed "debuff_fire" starts.
                            tmpEventMode = "debuff_fire";
                            Path26.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path27.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path28.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path29.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path31.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path32.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path33.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path34.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                    }
                    break;
                // Token ending in 161. Groups and aliases work as in the previous token; only the
                // sets of names per group differ.
                case "95324862-6f3f-47ab-a988-a97cae784161":
                    switch (EventMode)
                    {
                        // Four names share the loading layout: sta_map and sta_loading join
                        // loading and login.
                        case "loading":
                        case "login":
                        case "sta_map":
                        case "sta_loading":
                            // Example: "sta_map" takes Path1 to Path8 colors from
                            // events["sta_map"] and starts "loading".
                            tmpEventMode = "loading";
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_k_i_a is the only name this token adds to the level-up group.
                        case "sta_level_up":
                        case "debuff_death":
                        case "sta_k_i_a":
                            tmpEventMode = "sta_level_up";
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path11.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path12.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path13.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path14.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path15.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path16.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path17.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path18.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path19.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path20.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path21.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path22.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path23.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path24.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Ten names share red for this token, among them sta_take_down,
                        // sta_marked, the two skill_ drone names and sta_reload.
                        case "sta_low_hp":
                        case "sta_high_lv_npc":
                        case "sta_head_shot":
                        case "basic_hunter":
                        case "sta_take_down":
                        case "sta_marked":
                        case "sta_spotted_by_enemy":
                        case "skill_enable_drone":
                        case "skill_drone_sync_shot":
                        case "sta_reload":
                            // Example: "skill_drone_sync_shot" fills red with color 0 of its own
                            // entry and begins "sta_low_hp".
                            tmpEventMode = "sta_low_hp";
                            red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "sta_alert":
                            tmpEventMode = "sta_alert";
                            gold.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Eight names share red2 and the "sta_restriected_area" key. Among them
                        // are sta_explosion, sta_scout_drone_nearby and three class_ names.
                        case "sta_restriected_area":
                        case "sta_investigation_area":
                        case "sta_eradication_area":
                        case "sta_explosion":
                        case "class_sharpshooter":
                        case "sta_scout_drone_nearby":
                        case "class_panther":
                        case "class_assault":
                            tmpEventMode = "sta_restriected_area";
                            red2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Eight names share gold1 and red3 here, including class_engineer and
                        // skill_enable_binoculars. Each reads colors 0 and 1 from its own entry.
                        case "basic_warrior":
                        case "basic_assassin":
                        case "basic_health":
                        case "atk_parry":
                        case "sta_enemy_hostle":
                        case "class_engineer":
                        case "skill_enable_binoculars":
                        case "sta_fall_back":
                            tmpEventMode = "basic_warrior";
                            gold1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            red3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Only the two base loot names for this token.
                        case "cast_loot_epic":
                        case "cast_loot_legend":
                            tmpEventMode = "cast_loot_epic";
                            p1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            p2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // For this token sta_enemy_alert and sta_elite_enemy_caution use the
                        // upgrade shapes. The token ending in 165 sends both to the level-up
                        // group, and the token ending in 16d sends sta_enemy_alert to red.
                        case "cast_item_upgrade":
                        case "sta_enemy_alert":
                        case "sta_elite_enemy_caution":
                            // Example: "sta_elite_enemy_caution" sets gold2 from color 0 and white
                            // from color 1 of its own entry, then begins "cast_item_upgrade".
                            tmpEventMode = "cast_item_upgrade";
                            gold2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            white.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // No alias joins cast_animus_pulse for this token; sta_reload, which
                        // another token puts here, goes to red instead.
                        case "cast_animus_pulse":
                            tmpEventMode = "cast_animus_pulse";
                            Path25.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path30.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "cast_scout":
                            tmpEventMode = "cast_scout";
                            gold3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_ir_vision shares white1 and red4 with atk_assassinate for this
                        // token.
                        case "atk_assassinate":
                        case "sta_ir_vision":
                            tmpEventMode = "atk_assassinate";
                            white1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Fourteen names, the largest group for this token, including the four
                        // sta_loot_ names, class_field_medic and sta_menu. Every one of them needs
                        // a three-color profile row because Path28, Path31 and Path33 read color
                        // 2.
                        case "debuff_fire":
                        case "debuff_poison":
                        case "debuff_low_oxygen":
                        case "sta_recovery":
                        case "sta_gas_cloud":
                        case "sta_loot_green":
                        case "sta_loot_blue":
                        case "sta_loot_purple":
                        case "sta_loot_gold":
                        case "class_field_medic":
                        case "sta_rescuing_teammate":
                        case "sta_night_vision":
                        case "sta_down_in_coop":
                        case "sta_menu":
                            // Example: "sta_loot_purple" paints the eight debuff shapes from its
                            // own three stored colors and begins "debuff_fire".
                            tmpEventMode = "debuff_fire";
                            Path26.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path27.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path28.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path29.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path31.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path32.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path33.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path34.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                    }
                    break;
                // Token ending in 160. Same group layout, with more names per group than the
                // earlier tokens.
                case "95324862-6f3f-47ab-a988-a97cae784160":
                    switch (EventMode)
                    {
                        // in_loading and in_cutscene join loading and login.
                        case "loading":
                        case "login":
                        case "in_loading":
                        case "in_cutscene":
                            tmpEventMode = "loading";
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Nine names share the sixteen-shape layout here: mission_start, four
                        // buff_ names, basic_slash and claw_weapon_atk, plus the two base names.
                        case "sta_level_up":
                        case "debuff_death":
                        case "mission_start":
                        case "buff_atk_inc":
                        case "buff_def_inc":
                        case "buff_sta_inc":
                        case "buff_melody_effect":
                        case "basic_slash":
                        case "claw_weapon_atk":
                            // Example: "buff_def_inc" fills Path9 to Path16 with color 0 and
                            // Path17 to Path24 with color 1 of its own entry, then begins
                            // "sta_level_up".
                            tmpEventMode = "sta_level_up";
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path11.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path12.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path13.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path14.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path15.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path16.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path17.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path18.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path19.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path20.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path21.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path22.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path23.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path24.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Eight names share red for this token, including sta_struggle,
                        // sta_sos_flares, basic_shoot and claw_grappling.
                        case "sta_low_hp":
                        case "sta_high_lv_npc":
                        case "sta_head_shot":
                        case "basic_hunter":
                        case "sta_struggle":
                        case "sta_sos_flares":
                        case "basic_shoot":
                        case "claw_grappling":
                            tmpEventMode = "sta_low_hp";
                            red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "sta_alert":
                            tmpEventMode = "sta_alert";
                            gold.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Here sta_death, mission_failed and the two track_ names share red2. For
                        // this token a death event uses the one-shape area layout, while the token
                        // ending in 15e gives sta_death the sixteen-shape layout.
                        case "sta_restriected_area":
                        case "sta_investigation_area":
                        case "sta_eradication_area":
                        case "mission_failed":
                        case "sta_death":
                        case "track_monster":
                        case "track_ancient_dragon":
                            tmpEventMode = "sta_restriected_area";
                            red2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Fifteen names share gold1 and red3 here. sta_recovery is among them,
                        // while the token ending in 161 puts sta_recovery in the debuff group.
                        case "basic_warrior":
                        case "basic_assassin":
                        case "basic_health":
                        case "atk_parry":
                        case "basic_smash":
                        case "sta_parts_broken":
                        case "basic_explosion":
                        case "sta_ridding_atk":
                        case "claw_flinch_shot_slinger_burst":
                        case "sta_trap":
                        case "sta_recovery":
                        case "sta_weak_point_hit":
                        case "sta_being_hit":
                        case "sta_sharpness_dec":
                        case "basic_buff":
                            // Example: "sta_weak_point_hit" fills gold1 from color 0 and red3 from
                            // color 1 of its own entry and starts "basic_warrior".
                            tmpEventMode = "basic_warrior";
                            gold1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            red3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // mission_complete and steamworks_finish join the loot names and read only
                        // color 0.
                        case "cast_loot_epic":
                        case "cast_loot_legend":
                        case "mission_complete":
                        case "steamworks_finish":
                            tmpEventMode = "cast_loot_epic";
                            p1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            p2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_elite_enemy joins the upgrade group here, as it does for the token
                        // ending in 15e.
                        case "cast_item_upgrade":
                        case "sta_elite_enemy":
                            tmpEventMode = "cast_item_upgrade";
                            gold2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            white.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_flash_pod and in_map take Path25 and Path30 and the
                        // "cast_animus_pulse" storyboard.
                        case "cast_animus_pulse":
                        case "sta_flash_pod":
                        case "in_map":
                            tmpEventMode = "cast_animus_pulse";
                            Path25.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path30.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "cast_scout":
                            tmpEventMode = "cast_scout";
                            gold3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_shading again shares the assassinate shapes.
                        case "atk_assassinate":
                        case "sta_shading":
                            tmpEventMode = "atk_assassinate";
                            white1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Fifteen debuff names, tied with the warrior group as this token's
                        // largest. The event entries for all of them need at least three colors in
                        // the chosen profile.
                        case "debuff_fire":
                        case "debuff_poison":
                        case "debuff_low_oxygen":
                        case "debuff_water":
                        case "debuff_ice":
                        case "debuff_sleep":
                        case "debuff_bleeding":
                        case "debuff_blast":
                        case "debuff_paralyze":
                        case "debuff_thunder":
                        case "debuff_stun":
                        case "debuff_effluvial_buildup":
                        case "debuff_dragon":
                        case "sta_hunt_capture":
                        case "steamworks_fever":
                            // Example: "debuff_thunder" reads three colors from
                            // events["debuff_thunder"]; Path28, Path31 and Path33 take its color
                            // 2, and "debuff_fire" starts.
                            tmpEventMode = "debuff_fire";
                            Path26.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path27.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path28.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path29.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path31.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path32.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path33.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path34.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                    }
                    break;
                // Token ending in 168. Some names are filed differently here than for the other
                // tokens.
                case "95324862-6f3f-47ab-a988-a97cae784168":
                    switch (EventMode)
                    {
                        // sta_menu takes the loading layout for this token. The token ending in
                        // 161 sends it to the debuff shapes, and the token ending in 165 switches
                        // it to the Velnefen panel.
                        case "loading":
                        case "login":
                        case "sta_menu":
                            tmpEventMode = "loading";
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // cast_item_upgrade sits in the level-up group for this token, so it
                        // paints Path9 to Path24 and starts "sta_level_up" rather than the upgrade
                        // storyboard. The upgrade shapes are reached here only through
                        // cast_special_attack.
                        case "sta_level_up":
                        case "debuff_death":
                        case "sta_skill_point_granted":
                        case "cast_item_upgrade":
                            // Example: "sta_skill_point_granted" reads colors 0 and 1 of its own
                            // entry for the sixteen shapes and starts "sta_level_up".
                            tmpEventMode = "sta_level_up";
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path11.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path12.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path13.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path14.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path15.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path16.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path17.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path18.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path19.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path20.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path21.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path22.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path23.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path24.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Six names share red here, adding sta_zealot_knight_detect and
                        // basic_melee to the four base names.
                        case "sta_low_hp":
                        case "sta_high_lv_npc":
                        case "sta_head_shot":
                        case "basic_hunter":
                        case "sta_zealot_knight_detect":
                        case "basic_melee":
                            tmpEventMode = "sta_low_hp";
                            red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "sta_alert":
                            tmpEventMode = "sta_alert";
                            gold.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // The three sta_territory_ names join the area group and begin
                        // "sta_restriected_area".
                        case "sta_restriected_area":
                        case "sta_investigation_area":
                        case "sta_eradication_area":
                        case "sta_territory_wealth":
                        case "sta_territory_mysteries":
                        case "sta_territory_secrets":
                            tmpEventMode = "sta_restriected_area";
                            red2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // basic_range and basic_healing_item join the four base warrior names.
                        case "basic_warrior":
                        case "basic_assassin":
                        case "basic_health":
                        case "atk_parry":
                        case "basic_range":
                        case "basic_healing_item":
                            tmpEventMode = "basic_warrior";
                            gold1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            red3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_skill_tree_upgrade and cast_wealth_and_ability_celebration join the
                        // loot names and read only color 0.
                        case "cast_loot_epic":
                        case "cast_loot_legend":
                        case "sta_skill_tree_upgrade":
                        case "cast_wealth_and_ability_celebration":
                            tmpEventMode = "cast_loot_epic";
                            p1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            p2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // cast_special_attack is the only label of this group, and it is not
                        // "cast_item_upgrade".
                        case "cast_special_attack":
                            // The key chosen is "cast_item_upgrade", so this event borrows that
                            // storyboard while gold2 and white still take their colors from the
                            // cast_special_attack entry.
                            tmpEventMode = "cast_item_upgrade";
                            gold2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            white.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // cast_odin_sight shares Path25 and Path30 with cast_animus_pulse.
                        case "cast_animus_pulse":
                        case "cast_odin_sight":
                            tmpEventMode = "cast_animus_pulse";
                            Path25.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path30.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // cast_raven_search_area is the only alias of cast_scout for any token in
                        // this method.
                        case "cast_scout":
                        case "cast_raven_search_area":
                            tmpEventMode = "cast_scout";
                            gold3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Only atk_assassinate reaches the assassinate shapes for this token.
                        case "atk_assassinate":
                            tmpEventMode = "atk_assassinate";
                            white1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Only the three base debuff names for this token.
                        case "debuff_fire":
                        case "debuff_poison":
                        case "debuff_low_oxygen":
                            tmpEventMode = "debuff_fire";
                            Path26.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path27.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path28.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path29.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path31.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path32.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path33.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path34.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                    }
                    break;
                // Token ending in 165. Besides the usual groups, it has a branch that switches to
                // the Velnefen panel for skill_smartphone and sta_menu.
                case "95324862-6f3f-47ab-a988-a97cae784165":
                    switch (EventMode)
                    {
                        // sta_puzzle_solved and sta_map join the loading layout.
                        case "loading":
                        case "login":
                        case "sta_puzzle_solved":
                        case "sta_map":
                            tmpEventMode = "loading";
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_enemy_alert and sta_elite_enemy_caution join the level-up group for
                        // this token, together with sta_k_i_a.
                        case "sta_level_up":
                        case "debuff_death":
                        case "sta_k_i_a":
                        case "sta_enemy_alert":
                        case "sta_elite_enemy_caution":
                            // Example: "sta_enemy_alert" fills Path9 to Path24 from its own colors
                            // 0 and 1 and begins "sta_level_up".
                            tmpEventMode = "sta_level_up";
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path11.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path12.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path13.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path14.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path15.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path16.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path17.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path18.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path19.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path20.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path21.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path22.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path23.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path24.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_take_down, sta_device_hijack and sta_reload share red here.
                        case "sta_low_hp":
                        case "sta_high_lv_npc":
                        case "sta_head_shot":
                        case "basic_hunter":
                        case "sta_take_down":
                        case "sta_device_hijack":
                        case "sta_reload":
                            tmpEventMode = "sta_low_hp";
                            red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "sta_alert":
                            tmpEventMode = "sta_alert";
                            gold.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_loading goes to red2 and "sta_restriected_area" here, while for the
                        // token ending in 161 it lights the loading shapes. sta_explosion and two
                        // skill_ names also join this group.
                        case "sta_restriected_area":
                        case "sta_investigation_area":
                        case "sta_eradication_area":
                        case "sta_explosion":
                        case "skill_quick_hack":
                        case "skill_gadget_ability":
                        case "sta_loading":
                            tmpEventMode = "sta_restriected_area";
                            red2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_enemy_hostle is the only name added to the warrior group for this
                        // token.
                        case "basic_warrior":
                        case "basic_assassin":
                        case "basic_health":
                        case "atk_parry":
                        case "sta_enemy_hostle":
                            tmpEventMode = "basic_warrior";
                            gold1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            red3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Only the two base loot names.
                        case "cast_loot_epic":
                        case "cast_loot_legend":
                            tmpEventMode = "cast_loot_epic";
                            p1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            p2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Only cast_item_upgrade reaches the upgrade shapes for this token.
                        case "cast_item_upgrade":
                            tmpEventMode = "cast_item_upgrade";
                            gold2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            white.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        case "cast_animus_pulse":
                            tmpEventMode = "cast_animus_pulse";
                            Path25.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path30.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "cast_scout":
                            tmpEventMode = "cast_scout";
                            gold3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // skill_hacking shares white1 and red4 with atk_assassinate.
                        case "atk_assassinate":
                        case "skill_hacking":
                            tmpEventMode = "atk_assassinate";
                            white1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_mission_complete joins the three debuff names and needs a
                        // three-color row.
                        case "debuff_fire":
                        case "debuff_poison":
                        case "debuff_low_oxygen":
                        case "sta_mission_complete":
                            tmpEventMode = "debuff_fire";
                            Path26.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path27.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path28.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path29.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path31.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path32.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path33.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path34.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Velnefen branch: these two names switch from Animation1 to the Velnefen
                        // group, color its eight paths and swap their style. No alias is set, so
                        // the storyboard looked up afterwards is keyed "skill_smartphone" or
                        // "sta_menu" itself.
                        case "skill_smartphone":
                        case "sta_menu":
                            // These two visibility changes reverse the reset made at the start of
                            // every call; the next call with any other event reverses them again.
                            Animation1.Visibility = Visibility.Collapsed;
                            path_for_Velnefen.Visibility = Visibility.Visible;

                            // All eight Velnefen paths take color 0, so one stored color is enough
                            // for these events.
                            path_1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_2_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_3_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_4_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_5_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_6_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_7_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_8_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                            // While the pause below runs, all eight paths carry Tag "Stop". They
                            // change to "Start" only after the style below is found and applied.
                            path_1_Velnefen.Tag = "Stop";
                            Path_2_Velnefen.Tag = "Stop";
                            Path_3_Velnefen.Tag = "Stop";
                            Path_4_Velnefen.Tag = "Stop";
                            Path_5_Velnefen.Tag = "Stop";
                            Path_6_Velnefen.Tag = "Stop";
                            Path_7_Velnefen.Tag = "Stop";
                            Path_8_Velnefen.Tag = "Stop";

                            // Second pause, on the same thread as the first, so this call blocks
                            // for two SleepTime periods in total.
                            System.Threading.Thread.Sleep(SleepTime);
                            // TryFindResource searches this element's resources, then its
                            // ancestors', then the application's, and returns null when the key is
                            // missing. The as cast also yields null for a resource that is not a
                            // Style. The result overwrites the StyleResource member either way, so
                            // after a failed lookup it holds null.
                            StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                            // When no Style is found, the eight paths keep their current style and
                            // their Tag stays "Stop".
                            if (StyleResource != null)
                            {
                                // Under WPF value precedence, the Fill values set locally above
                                // outrank this style's setters and triggers, so applying the style
                                // does not undo the chosen colors.
                                path_1_Velnefen.Style = StyleResource;
                                Path_2_Velnefen.Style = StyleResource;
                                Path_3_Velnefen.Style = StyleResource;
                                Path_4_Velnefen.Style = StyleResource;
                                Path_5_Velnefen.Style = StyleResource;
                                Path_6_Velnefen.Style = StyleResource;
                                Path_7_Velnefen.Style = StyleResource;
                                Path_8_Velnefen.Style = StyleResource;

                                // The Tags move to "Start" only inside this block, so "Start"
                                // marks paths that have received the style.
                                path_1_Velnefen.Tag = "Start";
                                Path_2_Velnefen.Tag = "Start";
                                Path_3_Velnefen.Tag = "Start";
                                Path_4_Velnefen.Tag = "Start";
                                Path_5_Velnefen.Tag = "Start";
                                Path_6_Velnefen.Tag = "Start";
                                Path_7_Velnefen.Tag = "Start";
                                Path_8_Velnefen.Tag = "Start";
                            }
                            break;
                    }
                    break;
                // Token ending in 16d. It has its own Velnefen branch, keyed on in_phone and
                // in_menu.
                case "95324862-6f3f-47ab-a988-a97cae78416d":
                    switch (EventMode)
                    {
                        // Only loading and login share the loading layout for this token.
                        case "loading":
                        case "login":
                            tmpEventMode = "loading";
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_take_down joins the level-up group here, while the tokens ending in
                        // 161 and 165 put it with red.
                        case "sta_level_up":
                        case "debuff_death":
                        case "sta_take_down":
                            tmpEventMode = "sta_level_up";
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path11.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path12.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path13.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path14.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path15.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path16.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path17.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path18.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path19.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path20.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path21.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path22.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path23.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path24.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_enemy_alert, cast_gadget and cast_ability share red for this token.
                        case "sta_low_hp":
                        case "sta_high_lv_npc":
                        case "sta_head_shot":
                        case "basic_hunter":
                        case "sta_enemy_alert":
                        case "cast_gadget":
                        case "cast_ability":
                            tmpEventMode = "sta_low_hp";
                            red.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "sta_alert":
                            tmpEventMode = "sta_alert";
                            gold.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Thirteen names, the largest group for this token: the three area names,
                        // debuff_poison and nine completion or mini-game win names. debuff_poison
                        // lands here rather than in the debuff group, so for this token it lights
                        // only red2 and needs a single stored color.
                        case "sta_restriected_area":
                        case "sta_investigation_area":
                        case "sta_eradication_area":
                        case "debuff_poison":
                        case "sta_mission_completed":
                        case "sta_outpost_completed":
                        case "sta_assault_completed":
                        case "sta_cockfighting_completed":
                        case "sta_racing_completed":
                        case "sta_dominoes_completed":
                        case "sta_guerilla_completed":
                        case "sta_match_completed":
                        case "sta_min_game_win":
                            // Example: "sta_racing_completed" fills red2 with color 0 of its own
                            // entry and starts "sta_restriected_area".
                            tmpEventMode = "sta_restriected_area";
                            red2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // sta_min_game_lose joins the warrior group, while its win counterpart
                        // goes to the area group above.
                        case "basic_warrior":
                        case "basic_assassin":
                        case "basic_health":
                        case "atk_parry":
                        case "sta_min_game_lose":
                            tmpEventMode = "basic_warrior";
                            gold1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            red3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // sta_explosion joins the loot names for this token. Across the tokens it
                        // lands with red, with red2, or here with p1 and p2.
                        case "cast_loot_epic":
                        case "cast_loot_legend":
                        case "sta_explosion":
                            tmpEventMode = "cast_loot_epic";
                            p1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            p2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "cast_item_upgrade":
                            tmpEventMode = "cast_item_upgrade";
                            gold2.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            white.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        case "cast_animus_pulse":
                            tmpEventMode = "cast_animus_pulse";
                            Path25.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path30.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "cast_scout":
                            tmpEventMode = "cast_scout";
                            gold3.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        case "atk_assassinate":
                            tmpEventMode = "atk_assassinate";
                            white1.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            red4.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            break;
                        // Only debuff_fire and debuff_low_oxygen reach the debuff shapes here,
                        // because debuff_poison is handled in the area group.
                        case "debuff_fire":
                        case "debuff_low_oxygen":
                            tmpEventMode = "debuff_fire";
                            Path26.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path27.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            Path28.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path29.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path31.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path32.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path33.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][2].b));
                            Path34.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][1].b));
                            break;
                        // Same Velnefen sequence as in the token ending in 165, keyed here on
                        // in_phone and in_menu. With no alias set, the storyboard key afterwards
                        // is "in_phone" or "in_menu".
                        case "in_phone":
                        case "in_menu":
                            Animation1.Visibility = Visibility.Collapsed;
                            path_for_Velnefen.Visibility = Visibility.Visible;

                            path_1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_2_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_3_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_4_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_5_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_6_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_7_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));
                            Path_8_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].r, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].g, MainData.lightobjEx_list[lightobj_index].events[EventMode].vfx_infos.colors_ambilight[profileIndex][0].b));

                            path_1_Velnefen.Tag = "Stop";
                            Path_2_Velnefen.Tag = "Stop";
                            Path_3_Velnefen.Tag = "Stop";
                            Path_4_Velnefen.Tag = "Stop";
                            Path_5_Velnefen.Tag = "Stop";
                            Path_6_Velnefen.Tag = "Stop";
                            Path_7_Velnefen.Tag = "Stop";
                            Path_8_Velnefen.Tag = "Stop";

                            System.Threading.Thread.Sleep(SleepTime);
                            // A missing resource sets StyleResource to null, and the block below
                            // is then skipped for this token too.
                            StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                            if (StyleResource != null)
                            {
                                path_1_Velnefen.Style = StyleResource;
                                Path_2_Velnefen.Style = StyleResource;
                                Path_3_Velnefen.Style = StyleResource;
                                Path_4_Velnefen.Style = StyleResource;
                                Path_5_Velnefen.Style = StyleResource;
                                Path_6_Velnefen.Style = StyleResource;
                                Path_7_Velnefen.Style = StyleResource;
                                Path_8_Velnefen.Style = StyleResource;

                                path_1_Velnefen.Tag = "Start";
                                Path_2_Velnefen.Tag = "Start";
                                Path_3_Velnefen.Tag = "Start";
                                Path_4_Velnefen.Tag = "Start";
                                Path_5_Velnefen.Tag = "Start";
                                Path_6_Velnefen.Tag = "Start";
                                Path_7_Velnefen.Tag = "Start";
                                Path_8_Velnefen.Tag = "Start";
                            }
                            break;
                    }
                    break;
            }

            // Chooses the storyboard key. An empty tmpEventMode means no branch set an alias, so
            // the raw event name becomes the key. For the token ending in 15e, "sta_burn" set
            // "debuff_fire", so the resource "debuff_fire" is looked up; the first token with
            // "sta_alert" looks up "sta_alert".
            if (tmpEventMode == "")
            {
                // TryFindResource returns null for a missing key, and the as cast returns null for
                // a resource that is not a Storyboard. Slot 0 then holds null and nothing starts,
                // though the shapes keep their new colors.
                Array_Storyboard[0] = TryFindResource(EventMode) as Storyboard;
            }
            else
            {
                // The same lookup under the alias. This is how several event names share one
                // animation without a Storyboard resource for each name.
                Array_Storyboard[0] = TryFindResource(tmpEventMode) as Storyboard;
            }

            // Begins the chosen storyboard and is skipped when slot 0 is null. This call stopped
            // every slot at entry and starts at most this one.
            Array_Storyboard[0]?.Begin();
        }
    }
}
