// Stand-in for the audio-effects engine's COM interface `ObnenexControl` (its type library, and so the
// interface's ID, is not in the repo). A wrapper around the engine's COM object that calls the members
// 005_ObnenexMonitorX64 uses by name through IDispatch, so it works with the engine's COM server on
// Windows; out and ref arguments go by reference, typed as the interface declared them. Compiled into
// 005 beside the embedded IObnenexNotifierClient, whose ID is known.
namespace ObnenexAPILib
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    public class ObnenexControl
    {
        private readonly object engine;

        /// <summary>Wraps the engine's COM object (created from its class ID).</summary>
        public ObnenexControl(object engine)
        {
            this.engine = engine;
        }

        /// <summary>Calls a member of the engine by name; with bByRef, every argument goes by reference
        /// and comes back in args.</summary>
        private object[] Call(string sName, bool bByRef, params object[] args)
        {
            ParameterModifier[] modifiers = null;
            if (bByRef)
            {
                ParameterModifier byRef = new ParameterModifier(args.Length);
                for (int i = 0; i < args.Length; i++)
                {
                    byRef[i] = true;
                }
                modifiers = new[] { byRef };
            }
            engine.GetType().InvokeMember(sName, BindingFlags.InvokeMethod, null, engine, args, modifiers, null, null);
            return args;
        }

        public void GetAllProfiles(out Array sProfileNames, out int uNumProfiles)
        {
            object[] args = Call("GetAllProfiles", true, new string[0], 0);
            sProfileNames = (Array)args[0];
            uNumProfiles = Convert.ToInt32(args[1]);
        }

        public void GetCurrentProfile(out string sName)
        {
            sName = (string)Call("GetCurrentProfile", true, "")[0];
        }

        public void SetCurrentProfile(string sName)
        {
            Call("SetCurrentProfile", false, sName);
        }

        public void GetGlobalFx(out bool bFxState)
        {
            bFxState = Convert.ToBoolean(Call("GetGlobalFx", true, false)[0]);
        }

        public void SetGlobalFx(bool bFxState)
        {
            Call("SetGlobalFx", false, bFxState);
        }

        public void IsHTCViveOptimized(out bool bOptimized)
        {
            bOptimized = Convert.ToBoolean(Call("IsHTCViveOptimized", true, false)[0]);
        }

        public void RegisterNotifierClient(ref IObnenexNotifierClient client)
        {
            Call("RegisterNotifierClient", true, new UnknownWrapper(client));
        }

        public void UnregisterNotifierClient(ref IObnenexNotifierClient client)
        {
            Call("UnregisterNotifierClient", true, new UnknownWrapper(client));
        }
    }
}
