// Stand-in for the Windows Script Host Object Model interop (IWshRuntimeLibrary, wshom.ocx),
// called members only: the WScript.Shell object and the shortcut it opens. The calls go through
// IDispatch to the real COM object, so they work on Windows; elsewhere creating the shell throws.
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    [ComImport, Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShell
    {
        /// <summary>Opens (or prepares) the shortcut at PathLink; the result is an IWshShortcut.</summary>
        [DispId(1002)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateShortcut([MarshalAs(UnmanagedType.BStr)] string PathLink);
    }

    [ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        [DispId(1005)]
        string TargetPath
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    [ComImport, Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")]
    public class WshShellClass
    {
    }

    /// <summary>The WScript.Shell object; <c>new WshShell()</c> creates WshShellClass.</summary>
    [ComImport, Guid("F935DC21-1CF0-11D0-ADB9-00C04FD58A0B"), CoClass(typeof(WshShellClass))]
    public interface WshShell : IWshShell
    {
    }
}
