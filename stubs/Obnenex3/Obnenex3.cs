// Stand-in for the vendor application's audio-effects profile switcher (Obnenex3), a class of the
// vendor's main program that is not in the repo, called by 055 and 058. SoftwareExist checks whether the
// audio-effects engine's COM class (the one 005 creates) is registered. The switcher itself reaches no
// engine: InitObnenex is false, so callers record the engine as unsupported and switch no profile.
using System;
using Microsoft.Win32;

public class Obnenex3
{
    private const string EngineClassKey = @"CLSID\{683E7DCE-B813-4A2C-9EB8-DE0BC9442E25}";

    /// <summary>Whether the audio-effects engine is installed: its COM class is registered, in the
    /// 64-bit or the 32-bit view.</summary>
    public static bool SoftwareExist()
    {
        foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
        {
            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, view).OpenSubKey(EngineClassKey))
            {
                if (key != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>Raised with the new profile index when the engine switches profile; never here.</summary>
    public event Action<int> OnProfileChagne;

    public bool InitObnenex { get; private set; } = false;

    public int CurrentPorfileIndex { get; private set; } = 0;

    public void SetProfile(int Index)
    {
    }

    public void closeObnenex()
    {
    }
}
