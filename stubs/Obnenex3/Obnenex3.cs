// Stand-in for the vendor application's audio-effects profile switcher (Obnenex3), a class of the
// vendor's main program that is not in the repo, called by 055. It finds no audio-effects engine:
// InitObnenex is false, so callers record the engine as unsupported and switch no profile.
public class Obnenex3
{
    public bool InitObnenex { get; private set; } = false;

    public int CurrentPorfileIndex { get; private set; } = 0;

    public void SetProfile(int Index)
    {
    }

    public void closeObnenex()
    {
    }
}
