namespace PELRAVEL.NotifyServer.Properties {
    /// <summary>
    ///   一個強型別的資源類別，用於查詢當地語系化的字串等等。
    /// </summary>
    // 這個類別是自動產生的，是透過 StronglyTypedResourceBuilder
    // 類別透過像是 ResGen 或 Visual Studio 這類工具。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (使用 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別所使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELRAVEL.NotifyServer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，對象是
        ///   使用這個強型別的資源類別的資源查閱。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AI_balanced_en_us {
            get {
                return ResourceManager.GetString("AI_balanced_en_us", resourceCulture);
            }
        }
        
        internal static string AI_balanced_zh_cn {
            get {
                return ResourceManager.GetString("AI_balanced_zh_cn", resourceCulture);
            }
        }
        
        internal static string AI_balanced_zh_tw {
            get {
                return ResourceManager.GetString("AI_balanced_zh_tw", resourceCulture);
            }
        }
        
        internal static string AI_battery_en_us {
            get {
                return ResourceManager.GetString("AI_battery_en_us", resourceCulture);
            }
        }
        
        internal static string AI_battery_zh_cn {
            get {
                return ResourceManager.GetString("AI_battery_zh_cn", resourceCulture);
            }
        }
        
        internal static string AI_battery_zh_tw {
            get {
                return ResourceManager.GetString("AI_battery_zh_tw", resourceCulture);
            }
        }
        
        internal static string AI_mobility_en_us {
            get {
                return ResourceManager.GetString("AI_mobility_en_us", resourceCulture);
            }
        }
        
        internal static string AI_mobility_zh_cn {
            get {
                return ResourceManager.GetString("AI_mobility_zh_cn", resourceCulture);
            }
        }
        
        internal static string AI_mobility_zh_tw {
            get {
                return ResourceManager.GetString("AI_mobility_zh_tw", resourceCulture);
            }
        }
        
        internal static string Backup_de {
            get {
                return ResourceManager.GetString("Backup_de", resourceCulture);
            }
        }
        
        internal static string Backup_en_us {
            get {
                return ResourceManager.GetString("Backup_en_us", resourceCulture);
            }
        }
        
        internal static string Backup_es {
            get {
                return ResourceManager.GetString("Backup_es", resourceCulture);
            }
        }
        
        internal static string Backup_fr {
            get {
                return ResourceManager.GetString("Backup_fr", resourceCulture);
            }
        }
        
        internal static string Backup_it {
            get {
                return ResourceManager.GetString("Backup_it", resourceCulture);
            }
        }
        
        internal static string Backup_ja {
            get {
                return ResourceManager.GetString("Backup_ja", resourceCulture);
            }
        }
        
        internal static string Backup_ko {
            get {
                return ResourceManager.GetString("Backup_ko", resourceCulture);
            }
        }
        
        internal static string Backup_nl {
            get {
                return ResourceManager.GetString("Backup_nl", resourceCulture);
            }
        }
        
        internal static string Backup_pl {
            get {
                return ResourceManager.GetString("Backup_pl", resourceCulture);
            }
        }
        
        internal static string Backup_pt {
            get {
                return ResourceManager.GetString("Backup_pt", resourceCulture);
            }
        }
        
        internal static string Backup_ru {
            get {
                return ResourceManager.GetString("Backup_ru", resourceCulture);
            }
        }
        
        internal static string Backup_tr {
            get {
                return ResourceManager.GetString("Backup_tr", resourceCulture);
            }
        }
        
        internal static string Backup_zh_cn {
            get {
                return ResourceManager.GetString("Backup_zh_cn", resourceCulture);
            }
        }
        
        internal static string Backup_zh_tw {
            get {
                return ResourceManager.GetString("Backup_zh_tw", resourceCulture);
            }
        }
        
        internal static string balanced_en_us {
            get {
                return ResourceManager.GetString("balanced_en_us", resourceCulture);
            }
        }
        
        internal static string balanced_zh_cn {
            get {
                return ResourceManager.GetString("balanced_zh_cn", resourceCulture);
            }
        }
        
        internal static string balanced_zh_tw {
            get {
                return ResourceManager.GetString("balanced_zh_tw", resourceCulture);
            }
        }
        
        internal static string battery_en_us {
            get {
                return ResourceManager.GetString("battery_en_us", resourceCulture);
            }
        }
        
        internal static string battery_zh_cn {
            get {
                return ResourceManager.GetString("battery_zh_cn", resourceCulture);
            }
        }
        
        internal static string battery_zh_tw {
            get {
                return ResourceManager.GetString("battery_zh_tw", resourceCulture);
            }
        }
        
        internal static string BSMI_XML {
            get {
                return ResourceManager.GetString("BSMI_XML", resourceCulture);
            }
        }
        
        internal static string mobility_en_us {
            get {
                return ResourceManager.GetString("mobility_en_us", resourceCulture);
            }
        }
        
        internal static string mobility_zh_cn {
            get {
                return ResourceManager.GetString("mobility_zh_cn", resourceCulture);
            }
        }
        
        internal static string mobility_zh_tw {
            get {
                return ResourceManager.GetString("mobility_zh_tw", resourceCulture);
            }
        }
    }
}
