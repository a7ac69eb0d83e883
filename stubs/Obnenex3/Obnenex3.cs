// Stand-in for the vendor application's audio-effects profile switcher (Obnenex3), a class of the
// vendor's main program that is not in the repo, called by 055 and 058. It drives the audio-effects
// engine's COM server (the class 005 creates) through 005's IDispatch wrapper (stubs/ObnenexAPILib):
// the profiles are the engine's list (GetAllProfiles) by index, the current one its GetCurrentProfile,
// a switch its SetCurrentProfile, and the engine's profile notices (RegisterNotifierClient) raise
// OnProfileChagne with the new index. Where the engine can't be created, InitObnenex is false and
// callers record the engine as unsupported. SoftwareExist checks that the engine's class is registered.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using ObnenexAPILib;

public class Obnenex3
{
    private const string EngineClassKey = @"CLSID\{683E7DCE-B813-4A2C-9EB8-DE0BC9442E25}";
    private static readonly Guid EngineClass = new Guid("683E7DCE-B813-4A2C-9EB8-DE0BC9442E25");

    private readonly ObnenexControl Engine;
    private IObnenexNotifierClient Notifier;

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

    /// <summary>Creates the engine's COM object and registers for its profile notices.</summary>
    public Obnenex3()
    {
        try
        {
            Engine = new ObnenexControl(Activator.CreateInstance(Type.GetTypeFromCLSID(EngineClass, true)));
            Notifier = new NotifierClient(this);
            Engine.RegisterNotifierClient(ref Notifier);
            InitObnenex = true;
        }
        catch (Exception)
        {
            InitObnenex = false;
        }
    }

    /// <summary>Raised with the new profile index when the engine switches profile.</summary>
    public event Action<int> OnProfileChagne;

    public bool InitObnenex { get; private set; }

    /// <summary>The engine's current profile as an index of its profile list; -1 when it is not in the list.</summary>
    public int CurrentPorfileIndex
    {
        get
        {
            string Name;
            Engine.GetCurrentProfile(out Name);
            return Array.IndexOf(Profiles(), Name);
        }
    }

    /// <summary>Switches the engine to the profile of that index of its list; an index outside the list switches nothing.</summary>
    public void SetProfile(int Index)
    {
        string[] Names = Profiles();
        if (Index >= 0 && Index < Names.Length)
        {
            Engine.SetCurrentProfile(Names[Index]);
        }
    }

    /// <summary>Stops the engine's profile notices; the engine object stays for the next call.</summary>
    public void closeObnenex()
    {
        if (Notifier != null)
        {
            Engine.UnregisterNotifierClient(ref Notifier);
            Notifier = null;
        }
    }

    private string[] Profiles()
    {
        Array Names;
        int Count;
        Engine.GetAllProfiles(out Names, out Count);
        return Names == null ? new string[0] : Names.Cast<object>().Take(Count).Select(Convert.ToString).ToArray();
    }

    [ComVisible(true)]
    private class NotifierClient : IObnenexNotifierClient
    {
        private readonly Obnenex3 Owner;

        internal NotifierClient(Obnenex3 Owner)
        {
            this.Owner = Owner;
        }

        public void OnProfileChanged(string sName)
        {
            Owner.OnProfileChagne?.Invoke(Array.IndexOf(Owner.Profiles(), sName));
        }

        public void OnGlobalFxChanged(bool bFxState)
        {
        }
    }
}
