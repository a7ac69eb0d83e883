// Stand-in for the Windows Media Player type library's interfaces (WMPLib) that the player control hands out:
// its settings and its transport controls.
namespace WMPLib
{
    public interface IWMPSettings
    {
        bool autoStart { get; set; }
    }

    public interface IWMPControls
    {
        void play();
        void stop();
    }
}
