/*
 * Uploads a file from disk to a device through the native _UploadTargetFile export of
 * MSIDTOLEDDll.dll, which is looked for in the Coreliquid folder under the application base
 * directory. The constructor sets DllPath. _UploadTargetFile_CSharp then loads that library and
 * binds the export to a Cdecl delegate. It calls ChooseFileThread to read the whole file, compute
 * a 16-bit byte-sum checksum and allocate a GCHandle for the buffer. After the native call it
 * waits 100 ms, reports the result through ResultEvent and frees the handle.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace API_Coreliquid
{
    public class C_Nu_MSIDTOLEDDll_0DB0_B130
    {
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string lpFileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
        
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate int fNu_MSIDTOLEDDLL_UploadTargetFile(IntPtr pHWND, ushort usVID, ushort usPID, byte bType, byte bIndex, uint uiSize, ushort usCheckSum, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)] byte[] Buffer);

        [Flags]
        public enum FileType : byte
        {
            GIF_File = 0x0,
            Banner_File = 0x10,
        };


        [StructLayout(LayoutKind.Sequential)]
        public class FILEINFO
        {
            public string filename = "";
            public uint st_size = 0;
            public ushort usCheckSum = 0;
            public byte[] vbuf = null;
            public IntPtr pBuffer = IntPtr.Zero;
        }

        /// <summary>
        /// Invoked after an upload attempt, with the boxed int result as sender and null event
        /// args.
        /// </summary>
        public EventHandler ResultEvent = null;
       
        public string DllPath = "";
        public C_Nu_MSIDTOLEDDll_0DB0_B130()
        {                      
            DllPath = "";
            // DllPath stays empty when the DLL is absent from that folder.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\Coreliquid\\MSIDTOLEDDll.dll"))
                DllPath = AppDomain.CurrentDomain.BaseDirectory + "\\Coreliquid\\MSIDTOLEDDll.dll";
        }
        [STAThread]
        public int _UploadTargetFile_CSharp(IntPtr _hWnd, string fileName, byte GIFNumber = 0, FileType fileType = FileType.GIF_File)
        {
            IntPtr hModule = LoadLibrary(DllPath);

            if (hModule != IntPtr.Zero)
            {
                IntPtr intPtr = GetProcAddress(hModule, "_UploadTargetFile");
                if (intPtr != IntPtr.Zero)
                {
                    fNu_MSIDTOLEDDLL_UploadTargetFile _UploadTargetFile = (fNu_MSIDTOLEDDLL_UploadTargetFile)Marshal.GetDelegateForFunctionPointer(intPtr, typeof(fNu_MSIDTOLEDDLL_UploadTargetFile));
                    if (_UploadTargetFile != null)  
                    {
                        try
                        {

                            FILEINFO st = null;

                            st = ChooseFileThread(fileName);
                            int iRet = -1;

                            if (st != null && st.vbuf != null && st.pBuffer != IntPtr.Zero)
                            {
                                // usVID and usPID are fixed to 0x0DB0 and 0xB130. fileType goes in
                                // as its byte value (GIF_File 0x0, Banner_File 0x10), and
                                // GIFNumber goes in as bIndex.
                                iRet = _UploadTargetFile(_hWnd, 0x0DB0, 0xB130, (byte)fileType, GIFNumber, st.st_size, st.usCheckSum, st.vbuf);
                            }

                            System.Threading.Thread.Sleep(100);

                            // iRet is still -1 here when the file was not read, so subscribers
                            // receive -1 in that case.
                            ResultEvent?.Invoke(iRet, null);
                            ((GCHandle)st.pBuffer).Free();
                            return iRet;
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads the whole file into vbuf. Returns null when the file does not exist or when any
        /// step throws.
        /// </summary>
        public FILEINFO ChooseFileThread(string sFileName)
        {
            if (File.Exists(sFileName))
            {
                try
                {
                    FILEINFO Info = new FILEINFO();
                    Info.filename = sFileName;

                    using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        //將檔案轉成bytes  
                        byte[] dataSource = new byte[fs.Length];
                        fs.Read(dataSource, 0, dataSource.Length);

                        Info.vbuf = dataSource;
                        ushort cbCheckSum = 0;
                        // The sum is held in a ushort and wraps modulo 65536. For bytes 0xFF, 0xFF
                        // and 0x03 it is 0x0201.
                        for (int i = 0; i < dataSource.Length; i++)
                        {
                            cbCheckSum += dataSource[i];
                        }
                        // st_size is the byte count, the same as vbuf.Length.
                        Info.st_size = Convert.ToUInt32(dataSource.Length);
                        Info.usCheckSum = cbCheckSum;
                        // The handle is stored as an IntPtr in pBuffer, and the caller must free
                        // it, as _UploadTargetFile_CSharp does.
                        GCHandle gch = GCHandle.Alloc(Info.vbuf);
                        Info.pBuffer = (IntPtr)gch;
                    }

                    return Info;
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }
    }

}
