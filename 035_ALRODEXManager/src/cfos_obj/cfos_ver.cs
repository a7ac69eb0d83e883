using Microsoft.Win32;

namespace cfos_obj
{
    /// <summary>
    /// Whether the service is installed: its registry key, looked for as cfos_transmission_data
    /// looks for its data folder (this process's view of HKLM, then the 64-bit view).
    /// </summary>
    public class cfos_ver : cfos
    {
        private const string RegeditPath = @"SOFTWARE\cFos\cFosSpeed";

        public bool bIsCfosExist { get; protected set; }

        public cfos_ver() : base()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegeditPath))
            {
                bIsCfosExist = key != null;
            }
            if (!bIsCfosExist)
            {
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(RegeditPath))
                {
                    bIsCfosExist = key != null;
                }
            }
        }
    }
}
