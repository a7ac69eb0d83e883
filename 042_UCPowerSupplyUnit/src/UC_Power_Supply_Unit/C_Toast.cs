/*
 * Shows Windows toast notifications for power-supply fault events. ShowToast maps an event code
 * such as "OVP_12V" or "OCP_12V2x6_1_1" to an embedded XML template, shows it through the notifier
 * picked by APP_ID[UI_Platform], and keeps the toast in a static field. T_CloseToast later reads
 * that field, waits ten seconds and hides the same toast. All state is static, so every call
 * shares it, and each ShowToast replaces the toast that a later close will hide.
 */
using System;
using Windows.Data.Xml.Dom;
using Windows.UI.Notifications;
using Windows.ApplicationModel.Core;


namespace UC_Power_Supply_Unit
{
    class C_Toast
    {
        private static System.Threading.Thread Thread_CloseToast = null;
        /// <summary>
        /// Index into APP_ID; with the value 1 every notifier is created with the second entry,
        /// never the first.
        /// </summary>
        private static uint UI_Platform = 1;
        private static string Toast_Command = "";
        /// <summary>
        /// Set by ShowToast and read by T_CloseToast; only the most recent toast is remembered, so
        /// an earlier one can no longer be hidden through this field.
        /// </summary>
        private static ToastNotification ToastNotification_Main = null;
        private static string[] APP_ID = new string[] { "Keep Empty", "YOUR_APP_USER_MODEL_ID" };

        //Main
        internal static void ShowToast(string StrType)
        {
            try
            {
                XmlDocument toastXml = new XmlDocument();
                // Each known code loads its matching resource string as toast XML; the codes must
                // match the callers' strings exactly, including case.
                switch (StrType)
                {
                    case "OVP_12V":
                        toastXml.LoadXml(Properties.Resources.PSU_OVP_12V_en_us);
                        break;
                    case "OVP_5V":
                        toastXml.LoadXml(Properties.Resources.PSU_OVP_5V_en_us);
                        break;
                    case "OVP_3_3V":
                        toastXml.LoadXml(Properties.Resources.PSU_OVP_3_3V_en_us);
                        break;
                    case "UVP_12V":
                        toastXml.LoadXml(Properties.Resources.PSU_UVP_12V_en_us);
                        break;
                    case "UVP_5V":
                        toastXml.LoadXml(Properties.Resources.PSU_UVP_5V_en_us);
                        break;
                    case "UVP_3_3V":
                        toastXml.LoadXml(Properties.Resources.PSU_UVP_3_3V_en_us);
                        break;
                    case "OCP_12V":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V_en_us);
                        break;
                    case "OCP_5V":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_5V_en_us);
                        break;
                    case "OCP_3_3V":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_3_3V_en_us);
                        break;

                    // Per-rail variants of the 12V over-current event, followed by single events
                    // for power, temperature, fan and AC.
                    case "OCP_12V1":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V1_en_us);
                        break;
                    case "OCP_12V2":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2_en_us);
                        break;
                    case "OCP_12V3":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V3_en_us);
                        break;
                    case "OCP_12V4":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V4_en_us);
                        break;
                    case "OCP_12V5":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V5_en_us);
                        break;
                    case "OPP":
                        toastXml.LoadXml(Properties.Resources.PSU_OPP_en_us);
                        break;
                    case "OTP":
                        toastXml.LoadXml(Properties.Resources.PSU_OTP_en_us);
                        break;
                    case "Fan":
                        toastXml.LoadXml(Properties.Resources.PSU_Fan_en_us);
                        break;
                    case "AC":
                        toastXml.LoadXml(Properties.Resources.PSU_AC_en_us);
                        break;

                    // Two groups of six 12V2x6 over-current codes; the two numbers in each code
                    // select its resource, for example "OCP_12V2x6_2_3" loads
                    // PSU_OCP_12V2x6_2_3_en_us.
                    case "OCP_12V2x6_1_1":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_1_1_en_us);
                        break;
                    case "OCP_12V2x6_1_2":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_1_2_en_us);
                        break;
                    case "OCP_12V2x6_1_3":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_1_3_en_us);
                        break;
                    case "OCP_12V2x6_1_4":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_1_4_en_us);
                        break;
                    case "OCP_12V2x6_1_5":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_1_5_en_us);
                        break;
                    case "OCP_12V2x6_1_6":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_1_6_en_us);
                        break;
                    case "OCP_12V2x6_2_1":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_2_1_en_us);
                        break;
                    case "OCP_12V2x6_2_2":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_2_2_en_us);
                        break;
                    case "OCP_12V2x6_2_3":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_2_3_en_us);
                        break;
                    case "OCP_12V2x6_2_4":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_2_4_en_us);
                        break;
                    case "OCP_12V2x6_2_5":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_2_5_en_us);
                        break;
                    case "OCP_12V2x6_2_6":
                        toastXml.LoadXml(Properties.Resources.PSU_OCP_12V2x6_2_6_en_us);
                        break;
                    // An unrecognised code loads nothing, leaving the document empty for the check
                    // below.
                    default:
                        break;
                }
                ToastNotification_Main = new ToastNotification(toastXml);
                // Showing happens only when the document holds some XML, so an unknown code never
                // reaches the notifier.
                if (!string.IsNullOrWhiteSpace(toastXml.GetXml()))
                {
                    ToastNotification_Main = new ToastNotification(toastXml);
                    ToastNotificationManager.CreateToastNotifier(APP_ID[UI_Platform]).Show(ToastNotification_Main);
                }
                // The predicate never returns true, so this blocks the calling thread for the full
                // 200 ms before returning.
                System.Threading.SpinWait.SpinUntil(() =>
                {
                    return false;
                }, 200);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Does nothing if no toast has been built yet; otherwise it blocks its thread for ten
        /// seconds and then hides whichever toast ShowToast stored last.
        /// </summary>
        private static void T_CloseToast()
        {
            if (ToastNotification_Main != null)
            {
                System.Threading.SpinWait.SpinUntil(() => { return false; }, 10000);
                // Uses the same APP_ID entry as ShowToast, so the hide goes to the notifier that
                // showed the toast.
                ToastNotificationManager.CreateToastNotifier(APP_ID[UI_Platform]).Hide(ToastNotification_Main);
            }
        }

    }
}
