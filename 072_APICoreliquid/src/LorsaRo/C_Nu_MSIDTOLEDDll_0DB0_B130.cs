/*
 * Uploads a file from disk to a device through a native function loaded at run time from a DLL.
 * The constructor records the DLL path only if the DLL sits in a Coreliquid folder under the
 * application base directory. The upload method loads the library and resolves the exported
 * _UploadTargetFile. It then reads the file through ChooseFileThread into a FILEINFO that holds
 * the bytes, the size, a 16-bit sum and a GC handle. Finally it calls the native function, raises
 * ResultEvent with the result and frees the handle.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace LorsaRo
{
    public class C_Nu_MSIDTOLEDDll_0DB0_B130
    {
        #region Dll

        #region Types
        /// <summary>
        /// Cast to byte and passed as the bType argument of the native call; the default, GIF_File,
        /// has the value 0.
        /// </summary>
        [Flags]
        public enum FileType : byte
        {
            GIF_File = 0,
            Banner_File = 0x10,
        }
        /// <summary>
        /// Filled by ChooseFileThread; pBuffer carries a GCHandle to vbuf as an IntPtr, which the
        /// upload method turns back into a handle and frees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class FILEINFO
        {
            /// <summary>
            /// 檔名
            /// </summary>
            public string filename = "";
            /// <summary>
            /// 檔案大小
            /// </summary>
            public uint st_size;
            /// <summary>
            /// Checksum
            /// </summary>
            public ushort usCheckSum;
            /// <summary>
            /// 檔案內容
            /// </summary>
            public byte[] vbuf;
            /// <summary>
            /// Pointer
            /// </summary>
            public IntPtr pBuffer = IntPtr.Zero;
        }

        /// <summary>
        /// Cdecl signature that the exported _UploadTargetFile address is bound to; the file's byte
        /// array is passed as the last argument.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate int fNu_MSIDTOLEDDLL_UploadTargetFile(IntPtr pHWND, ushort usVID, ushort usPID, byte bType, byte bIndex, uint uiSize, ushort usCheckSum, byte[] Buffer);
        #endregion

        #region API
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Ansi)]
        static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string lpFileName);
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
        #endregion
        #region Variable
        /// <summary>
        /// Raised after each native call that runs, with the boxed int result as sender and null
        /// event args.
        /// </summary>
        public EventHandler ResultEvent;
        /// <summary>
        /// Stays empty when the DLL is not found at construction.
        /// </summary>
        public string DllPath = "";
        #endregion

        #endregion

        #region Contructor
        public C_Nu_MSIDTOLEDDll_0DB0_B130()
        {
            DllPath = "";
            // The path is BaseDirectory with a backslash-prefixed folder appended, and it is
            // stored only when a file exists there.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\Coreliquid\MSIDTOLEDDll.dll"))
            {
                DllPath = AppDomain.CurrentDomain.BaseDirectory + @"\Coreliquid\MSIDTOLEDDll.dll";
            }
        }

        #endregion

        #region Function
        /// <summary>
        /// Upload a file to the device
        /// </summary>
        /// <param name="_hWnd"></param>
        /// <param name="fileName"></param>
        /// <param name="GIFNumber"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        [STAThread]
        public int _UploadTargetFile_CSharp(IntPtr _hWnd,
                    string fileName, byte GIFNumber = 0, FileType fileType = FileType.GIF_File)
        {
            // The library is loaded again on every upload call.
            IntPtr hDll = LoadLibrary(DllPath);
            if (hDll != IntPtr.Zero)
            {
                IntPtr UploadTargetFileAdd = GetProcAddress(hDll, "_UploadTargetFile");
                if (UploadTargetFileAdd != IntPtr.Zero)
                {
                    fNu_MSIDTOLEDDLL_UploadTargetFile fUploadTargetFile = (fNu_MSIDTOLEDDLL_UploadTargetFile)
                        Marshal.GetDelegateForFunctionPointer(UploadTargetFileAdd, typeof(fNu_MSIDTOLEDDLL_UploadTargetFile));
                    if (fUploadTargetFile != null)
                    {
                        try
                        {
                            FILEINFO fINFO = null;
                            fINFO = ChooseFileThread(fileName);
                            Int32 _iCb = -1;
                            // The upload runs only when the file was read and a handle was
                            // created. Otherwise 0 is returned, the same value returned when the
                            // library or export cannot be resolved or an exception is caught.
                            if (fINFO != null && fINFO.vbuf != null && fINFO.pBuffer != IntPtr.Zero)
                            {
                                // The vendor and product arguments are fixed values that also
                                // appear in the class name; size and checksum come from
                                // ChooseFileThread.
                                _iCb = fUploadTargetFile(_hWnd,
                                    0xdb0,
                                    0xb130,
                                    (byte)fileType,
                                    GIFNumber,
                                    fINFO.st_size,
                                    fINFO.usCheckSum,
                                    fINFO.vbuf);
                            }
                            else
                            {
                                return 0;
                            }
                            // Waits 100 ms after the native call before reporting the result.
                            System.Threading.Thread.Sleep(100);

                            if (ResultEvent != null)
                            {
                                ResultEvent((object)_iCb, null);
                            }
                            // The IntPtr converts back to the GCHandle allocated in
                            // ChooseFileThread; after Free, pBuffer no longer refers to a valid
                            // handle.
                            GCHandle gCHandle = (GCHandle)fINFO.pBuffer;
                            gCHandle.Free();
                            return _iCb;
                        }
                        catch (Exception ex)
                        {
                            // Exceptions are only written to the console, and the method then
                            // falls through to return 0.
                            Console.WriteLine(ex.Message);
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Read file and transfer
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public FILEINFO ChooseFileThread(string sFileName)
        {
            // Returns null when the file is missing or when reading or handle allocation throws.
            if (File.Exists(sFileName))
            {
                try
                {
                    FILEINFO fINFO = new FILEINFO();
                    fINFO.filename = sFileName;
                    using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // The whole file is read into one array sized to the stream length.
                        byte[] byteArray = new byte[fs.Length];
                        fs.Read(byteArray, 0, byteArray.Length);

                        fINFO.vbuf = byteArray;

                        // The sum of all bytes is kept in 16 bits, so it wraps modulo 65536. For
                        // example, bytes 0xFF and 0x02 give 0x0101, and a sum of 65540 becomes 4.
                        ushort usCS = 0;
                        foreach (var item in byteArray)
                        {
                            usCS += item;
                        }

                        fINFO.st_size = Convert.ToUInt32(byteArray.Length);
                        fINFO.usCheckSum = usCS;

                        // The caller owns this handle and must free it; the upload method does so
                        // after the native call.
                        GCHandle gCHandle = GCHandle.Alloc(fINFO.vbuf);
                        fINFO.pBuffer = (IntPtr)gCHandle;
                    }
                    return fINFO;
                }
                catch
                {
                }
            }
            return null;
        }
        #endregion
    }
}
