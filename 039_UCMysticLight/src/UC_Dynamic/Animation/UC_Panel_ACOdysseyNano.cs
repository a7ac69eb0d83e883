#pragma warning disable 1591

namespace UC_Dynamic.Animation {
    
    
    /// <summary>
    /// UC_Panel_ACOdysseyNano
    /// </summary>
    public partial class UC_Panel_ACOdysseyNano : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/UC_Mystic Light;component/animation/uc_panel_acodysseynano.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Animation1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.login = ((System.Windows.Controls.Canvas)(target));
            return;
            case 3:
            this.Path1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 4:
            this.Path2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 5:
            this.Path3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 6:
            this.Path4 = ((System.Windows.Shapes.Path)(target));
            return;
            case 7:
            this.Path5 = ((System.Windows.Shapes.Path)(target));
            return;
            case 8:
            this.Path6 = ((System.Windows.Shapes.Path)(target));
            return;
            case 9:
            this.Path7 = ((System.Windows.Shapes.Path)(target));
            return;
            case 10:
            this.Path8 = ((System.Windows.Shapes.Path)(target));
            return;
            case 11:
            this.sta_level_up_1 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 12:
            this.Path9 = ((System.Windows.Shapes.Path)(target));
            return;
            case 13:
            this.Path10 = ((System.Windows.Shapes.Path)(target));
            return;
            case 14:
            this.Path11 = ((System.Windows.Shapes.Path)(target));
            return;
            case 15:
            this.Path12 = ((System.Windows.Shapes.Path)(target));
            return;
            case 16:
            this.Path13 = ((System.Windows.Shapes.Path)(target));
            return;
            case 17:
            this.Path14 = ((System.Windows.Shapes.Path)(target));
            return;
            case 18:
            this.Path15 = ((System.Windows.Shapes.Path)(target));
            return;
            case 19:
            this.Path16 = ((System.Windows.Shapes.Path)(target));
            return;
            case 20:
            this.sta_level_up_2 = ((System.Windows.Controls.Canvas)(target));
            return;
            case 21:
            this.Path17 = ((System.Windows.Shapes.Path)(target));
            return;
            case 22:
            this.Path18 = ((System.Windows.Shapes.Path)(target));
            return;
            case 23:
            this.Path19 = ((System.Windows.Shapes.Path)(target));
            return;
            case 24:
            this.Path20 = ((System.Windows.Shapes.Path)(target));
            return;
            case 25:
            this.Path21 = ((System.Windows.Shapes.Path)(target));
            return;
            case 26:
            this.Path22 = ((System.Windows.Shapes.Path)(target));
            return;
            case 27:
            this.Path23 = ((System.Windows.Shapes.Path)(target));
            return;
            case 28:
            this.Path24 = ((System.Windows.Shapes.Path)(target));
            return;
            case 29:
            this.sta_low_hp = ((System.Windows.Controls.Canvas)(target));
            return;
            case 30:
            this.red = ((System.Windows.Shapes.Path)(target));
            return;
            case 31:
            this.sta_alert = ((System.Windows.Controls.Canvas)(target));
            return;
            case 32:
            this.gold = ((System.Windows.Shapes.Path)(target));
            return;
            case 33:
            this.red1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 34:
            this.sta_restriecte_area = ((System.Windows.Controls.Canvas)(target));
            return;
            case 35:
            this.red2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 36:
            this.basic_warrior = ((System.Windows.Controls.Canvas)(target));
            return;
            case 37:
            this.gold1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 38:
            this.red3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 39:
            this.cast_loot_epic = ((System.Windows.Controls.Canvas)(target));
            return;
            case 40:
            this.p1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 41:
            this.p2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 42:
            this.cast_item_upgrade = ((System.Windows.Controls.Canvas)(target));
            return;
            case 43:
            this.gold2 = ((System.Windows.Shapes.Path)(target));
            return;
            case 44:
            this.white = ((System.Windows.Shapes.Path)(target));
            return;
            case 45:
            this.cast_scout = ((System.Windows.Controls.Canvas)(target));
            return;
            case 46:
            this.gold3 = ((System.Windows.Shapes.Path)(target));
            return;
            case 47:
            this.cast_animus_pulse = ((System.Windows.Controls.Canvas)(target));
            return;
            case 48:
            this.Path25 = ((System.Windows.Shapes.Path)(target));
            return;
            case 49:
            this.Path30 = ((System.Windows.Shapes.Path)(target));
            return;
            case 50:
            this.atk_assassinate = ((System.Windows.Controls.Canvas)(target));
            return;
            case 51:
            this.white1 = ((System.Windows.Shapes.Path)(target));
            return;
            case 52:
            this.red4 = ((System.Windows.Shapes.Path)(target));
            return;
            case 53:
            this.debuff_fire = ((System.Windows.Controls.Canvas)(target));
            return;
            case 54:
            this.Path26 = ((System.Windows.Shapes.Path)(target));
            return;
            case 55:
            this.Path27 = ((System.Windows.Shapes.Path)(target));
            return;
            case 56:
            this.Path28 = ((System.Windows.Shapes.Path)(target));
            return;
            case 57:
            this.Path29 = ((System.Windows.Shapes.Path)(target));
            return;
            case 58:
            this.Path31 = ((System.Windows.Shapes.Path)(target));
            return;
            case 59:
            this.Path32 = ((System.Windows.Shapes.Path)(target));
            return;
            case 60:
            this.Path33 = ((System.Windows.Shapes.Path)(target));
            return;
            case 61:
            this.Path34 = ((System.Windows.Shapes.Path)(target));
            return;
            case 62:
            this.path_for_Andy = ((System.Windows.Controls.Canvas)(target));
            return;
            case 63:
            this.Path_3_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 64:
            this.Path_4_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 65:
            this.Path_5_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 66:
            this.Path_7_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 67:
            this.Path_2_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 68:
            this.path_1_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 69:
            this.Path_6_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            case 70:
            this.Path_8_Andy = ((System.Windows.Shapes.Path)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
