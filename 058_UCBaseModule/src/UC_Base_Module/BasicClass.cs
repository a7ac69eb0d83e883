/*
 * Exposes static accessors that forward to PluginClass: Text1 and Text2 read and write through
 * PluginClass.Instance, and the other properties return PluginClass's static UI control fields.
 * ChagneUILanguage and ChagneUI_Color pass the call on to the gaming-mode control only when it
 * exists, so calling them before that control is assigned does nothing.
 */
using System;
using UC_Gaming_Mode;

namespace UC_Base_Module
{
    public class BasicClass
    {
        /// <summary>
        /// There is no backing field here, so the value lives on PluginClass.Instance and is shared
        /// with every other reader of that instance.
        /// </summary>
        public static String Text1
        {
            set
            {
                PluginClass.Instance.Text1 = value;
            }
            get
            {
                return PluginClass.Instance.Text1;
            }
        }
        public static String Text2
        {
            set
            {
                PluginClass.Instance.Text2 = value;
            }
            get
            {
                return PluginClass.Instance.Text2;
            }
        }

        #region (20240619)
         /// <summary>
         /// The static field is read on every access, so callers always see whatever PluginClass
         /// holds at that moment, including null.
         /// </summary>
         public static UC_New_Gaming_Mode Gaming_Mode_New
        {
            get
            {

                return PluginClass.uxGaming_Mode_New;
            }
        }
        public static void ChagneUILanguage()
        {

            // A null control means the language change is skipped without error.
            if (Gaming_Mode_New != null)
            {
                Gaming_Mode_New.ChangeLanguageGamesItem();
            }

        }
        public static void ChagneUI_Color()
        {
            if (Gaming_Mode_New != null)
            {
                Gaming_Mode_New.ChagneUI_Color();
            }
        }
        public static UC_CreatorMode_New Creator_Mode_New
        {
            get
            {

                return PluginClass.uxCreator_Mode_New;
            }
        }
        public static UC_General_Setting General_Setting
        {
            get
            {

                return PluginClass.uxUC_General_Setting;
            }
        }

        public static UC_User_Scenario User_Scenario
        {
            get
            {
                return PluginClass.uxUC_User_Scenario;
            }
        }
        public static UC_User_P_ScenarioIntelligent User_Scenario_Intelligent
        {
            get
            {
                return PluginClass.uxUC_User_Scenario_Intelligent;
            }
        }
        #endregion
    }
}
