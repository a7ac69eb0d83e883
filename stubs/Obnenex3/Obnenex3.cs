// Stand-in for the vendor application's audio-effects profile switcher (Obnenex3), a class of the
// vendor's main program that is not in the repo, called by 055 and 058. It finds no audio-effects engine:
// InitObnenex is false, so callers record the engine as unsupported and switch no profile.
using System;

public class Obnenex3
{
    /// <summary>Whether the audio-effects engine is installed: none is here.</summary>
    public static bool SoftwareExist()
    {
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
