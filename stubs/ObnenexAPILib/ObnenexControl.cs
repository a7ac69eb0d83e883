// Stand-in for the audio-effects engine's COM interface `ObnenexControl` (its type library is not in the
// repo). Only the members 005_ObnenexMonitorX64 calls; compiled into that part beside the embedded
// IObnenexNotifierClient, as the engine's interop types were. The engine's COM server does the work.
namespace ObnenexAPILib
{
    using System;

    public interface ObnenexControl
    {
        void GetAllProfiles(out Array sProfileNames, out int uNumProfiles);
        void GetCurrentProfile(out string sName);
        void SetCurrentProfile(string sName);
        void GetGlobalFx(out bool bFxState);
        void SetGlobalFx(bool bFxState);
        void IsHTCViveOptimized(out bool bOptimized);
        void RegisterNotifierClient(ref IObnenexNotifierClient client);
        void UnregisterNotifierClient(ref IObnenexNotifierClient client);
    }
}
