/*
 * Sends show and hide commands for an update animation to the "MainUI" target through
 * DataCenter.Transfer_ToUI, logging each send. The public fields are read when StartAnimation
 * runs, so set them before calling it.
 */
using System;
using System.Text;

namespace UC_Dynamic
{
   public class AnimationControlClass
    {
        public bool showAnimation;
        public bool showPercentText;
        public int ProgressValue;
        public string UpdateString;

        byte[] CMD_UPDATE_UI_HIDE = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        public AnimationControlClass() {
            showAnimation = false;
            showPercentText = false;
            ProgressValue = 0;
            UpdateString = "Update String";
        }

        public void StartAnimation() {
            // The array is created fresh on each call, so resizing it never carries an earlier
            // payload into the next send.
            byte[] CMD_UPDATE_UI_SHOW = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };

            try {                
                String s = "";
                if (showPercentText) {
                    // For example, ProgressValue 40 and UpdateString "Update String" give
                    // "40,Update String", which is 16 UTF-8 bytes, so the array grows to 24 and
                    // the text fills indices 8 to 23 after the unchanged eight-byte header.
                    s = ProgressValue.ToString() + "," + UpdateString;
                    Byte[] temp = Encoding.UTF8.GetBytes(s);
                    Array.Resize(ref CMD_UPDATE_UI_SHOW, 8 + temp.Length);
                    Array.Copy(temp, 0, CMD_UPDATE_UI_SHOW, 8, temp.Length);
                }
                DataCenter.Transfer_ToUI("MainUI", CMD_UPDATE_UI_SHOW);
                Helpers.Log("UPDATE_UI_SHOW");
            }
            catch (Exception ex) {
                Helpers.Log("RefreshUpdateStatus : " + ex.Message);
            }
        }

        public void StopAnimation() {
            DataCenter.Transfer_ToUI("MainUI", CMD_UPDATE_UI_HIDE);
            Helpers.Log("UPDATE_UI_HIDE");
        }
    }
}
