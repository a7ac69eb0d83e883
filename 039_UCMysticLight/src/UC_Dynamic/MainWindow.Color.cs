/*
 * Turns on LEDEffect for the current part and takes it out of all-sync, but only when the flag was
 * false. The stack button whose Tag matches CurrentPartTag has its sync box cleared and its start
 * index removed from every style list. The profile is then saved and the style threads restarted.
 */
using CS_CommonAPI.Class;
using CS_CommonAPI.Manager;
using System.Management;
using System.Collections.Generic;
using System.Windows;

namespace UC_Dynamic
{
    public partial class MainWindow
    {
        public void SmartRGB_Break_Chan()
        {
            if (MainData.List_PartItem[CurrentPartIndex].LEDEffect == false)
            {
                MainData.List_PartItem[CurrentPartIndex].LEDEffect = true;

                List<int> ChangeIndexs = new List<int>();
                for (int i = 0; i < StackButtonArray.Length; i++)
                {
                    if (StackButtonArray[i] != null)
                    {
                        if (StackButtonArray[i].stack_button.Tag.ToString() == CurrentPartTag)
                        {
                            StackButtonArray[i].SyncCheck.IsChecked = false;
                            StopAllSyncThread();

                            ChangeIndexs.Add(StackButtonArray[i].iStartIndex);
                            // A style of -1 matches no list in ChangeAllLists, so the index is
                            // only removed from each list and added to none.
                            ChangeAllLists(ChangeIndexs, -1);

                            break;
                        }
                    }
                }

                SaveProfile("ML3.cfg", false);
                StartAllSyncThread();
            }
        }
    }
}
