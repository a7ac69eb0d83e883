/*
 * Declares two entry points of the SSD native library: one to initialise it, and one that returns
 * a model name through a BSTR out parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace PELRAVEL.CentralServer
{
    static class DiskDoctor
    {
        [DllImport("API_SSD Doctor.dll")]
        public static extern bool InitDLL();

        [DllImport("API_SSD Doctor.dll")]
        public static extern void GetSupport([MarshalAs(UnmanagedType.BStr)] out String modelname);
    }
}
