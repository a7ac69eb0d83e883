/*
 * Plays an animated GIF on a WPF Canvas by stacking one hidden Image per frame and revealing them
 * in order from a dispatcher timer. SetGIFAnimation (embedded resource) or SetGIFAnimation_out
 * (file path) hands the stream to a GifBitmapDecoder for the frame bitmaps and also reads the raw
 * bytes. ParseGIFData walks those bytes block by block to recover each frame's offset, size and
 * delay, and adds a GIFFrame child per image descriptor. DispatcherTimer_Tick then uses the canvas
 * child index as the frame index. That works only when the canvas holds nothing but these frames,
 * in file order.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Resources;

//GIF播放演示
namespace UC_Coreliquid
{
    /// <summary>
    /// An Image that also carries the per-frame values read from the GIF byte stream, so the timer
    /// can read its delay straight from the canvas child.
    /// </summary>
    public class GIFFrame : Image
    {
        public int Left;// 当前帧的左XY坐标
        public int Top;
        public int DisposalMethod;// 前一帧的处理方法 1:不操作 2:恢复到背景色 3：恢复到前一帧
        /// <summary>
        /// Holds the header delay multiplied by SetDelayTime, so with the default 10 a header value
        /// of 5 becomes 50 ms for the timer.
        /// </summary>
        public int DelayTime;// 帧延时
    }

    /// <summary>
    /// GIF图像处理
    /// </summary>
    public class CGIFParse
    {

        #region variables

        // 播放定时器
        System.Windows.Threading.DispatcherTimer _DispatcherTimer;
        // GIF动画循环次数
        private int NumberOfLoops = -1;
        // UI设定延迟时间
        private int SetDelayTime = 10;
        // GIF解码器
        System.Windows.Media.Imaging.GifBitmapDecoder _GifBitmapDecoder;
        // 文件源数据
        byte[] GIFDataBytes;
        /// <summary>
        /// Byte offset into GIFDataBytes shared by all the Parse methods; each one starts reading
        /// at it and returns the offset just past the block it consumed.
        /// </summary>
        int CurByteIndex;// 当前指针位置
        /// <summary>
        /// Used twice: while parsing it is the decoder frame to attach next, and during playback it
        /// is the canvas child to reveal next.
        /// </summary>
        int CurFrameIndex; // 当前帧编号
        public int _FramesCounts;// 图像帧个数
        public double ImageWidth; // GIF图像宽度
        public double ImageHeight;	// GIF图像高度
        /// <summary>
        /// Collects graphic control values first, then descriptor values, until an image descriptor
        /// adds it to the canvas and a fresh one replaces it.
        /// </summary>
        GIFFrame GIFFrameBuffer2;	// GIF帧缓冲区
        Canvas TargetCanvas;	// 目标Canvas
        bool AutoStart;
        bool AutoRepeat;
        /// <summary>
        /// Set by Start so the next tick restarts playback even when AutoRepeat is false; the tick
        /// clears it again.
        /// </summary>
        bool Enforce = false;
        Stream imageStreamSourceout;

        #endregion

        // 设定GIF插图资源（运行内资源）
        public bool SetGIFAnimation(string ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false, int delay = 10)
        {
            // Reset before parsing so frames are attached to the decoder starting from frame 0.
            CurFrameIndex = 0;
            SetDelayTime = delay;
            // 读取文件
            StreamResourceInfo myResourceStream = Application.GetResourceStream(new Uri(ResourceUri, UriKind.Absolute));
            if (myResourceStream != null)
            {
                this.TargetCanvas = TargetCanvas;
                this.AutoStart = AutoStart;
                this.AutoRepeat = AutoRepeat;
                // 用GifBitmapDecoder可以得到GIF文件中的帧数
                _GifBitmapDecoder = new GifBitmapDecoder(myResourceStream.Stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                _FramesCounts = _GifBitmapDecoder.Frames.Count;

                // 读取二进制文件流
                int nFileLen = (int)myResourceStream.Stream.Length;
                if (nFileLen > 0)
                {
                    try
                    {
                        // The decoder has already advanced the stream, so it is rewound before the
                        // raw bytes are read for block parsing.
                        myResourceStream.Stream.Position = 0;
                        using (BinaryReader br = new BinaryReader(myResourceStream.Stream))
                        {
                            GIFDataBytes = br.ReadBytes(nFileLen);
                            myResourceStream.Stream.Close();
                            myResourceStream.Stream.Dispose();
                            ParseGIFData();
                        }
                    }
                    catch (Exception ex) { 
                        // A parse error, such as the exception thrown for an unknown block byte,
                        // ends up here and is only traced, leaving any frames already added on the
                        // canvas.
                        Trace.WriteLine(">> Test GIF" + ex.ToString());
                        myResourceStream.Stream.Close();
                        myResourceStream.Stream.Dispose();
                    }
                }
            }
            return false;
        }
        // 设定GIF插图资源(运行外资源)
        public bool SetGIFAnimation_out(string ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false)
        {
            // This stream stays open after the method returns because the decoder was created with
            // BitmapCacheOption.Default; Stop is where it is closed.
            imageStreamSourceout = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read, FileShare.Read);
            if (imageStreamSourceout != null)
            {
                this.TargetCanvas = TargetCanvas;
                this.AutoStart = AutoStart;
                this.AutoRepeat = AutoRepeat;
                // 用GifBitmapDecoder可以得到GIF文件中的帧数
                _GifBitmapDecoder = new GifBitmapDecoder(imageStreamSourceout, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                _FramesCounts = _GifBitmapDecoder.Frames.Count;

                // 读取二进制文件流
                int nFileLen = (int)imageStreamSourceout.Length;
                if (nFileLen > 0)
                {
                    try
                    {
                        // A second, separate handle on the same file supplies the raw bytes,
                        // leaving the decoder's stream where it is.
                        FileStream fs = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read);
                        using (BinaryReader br = new BinaryReader(fs, new System.Text.ASCIIEncoding()))
                        {
                            GIFDataBytes = br.ReadBytes(nFileLen);
                            ParseGIFData();
                        }
                        fs.Close();
                        fs.Dispose();
                    } catch {; }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns -1 until a decoder exists, so the tick's frame comparison fails before any GIF
        /// is loaded.
        /// </summary>
        public int FramesCounts
        {
            get
            {
                if (_GifBitmapDecoder != null)
                    return _FramesCounts;
                else
                    return -1;
            }
        }
        // 开始播放
        public void Start()
        {
            if (_DispatcherTimer != null)
            {
                // Jumping past the last frame with Enforce set makes the first tick take the reset
                // branch: it hides the later frames and restarts from frame 0.
                CurFrameIndex = FramesCounts;
                Enforce = true;
                // Stop then Start restarts the timer even if it was already running.
                _DispatcherTimer.Stop();
                _DispatcherTimer.Start();
            }                
        }
        // 停止播放
        public void Stop()
        {
            if (_DispatcherTimer != null)
                _DispatcherTimer.Stop();
            try
            {
                if (imageStreamSourceout != null)
                {
                    imageStreamSourceout.Close();
                    imageStreamSourceout.Dispose();
                }
            } catch {; }
        }

        #region 解析GIF图像
        // 解析GIF图像
        private bool ParseGIFData()
        {
            // The 6-byte signature must read GIF87a or GIF89a, or nothing is parsed.
            string header = System.Text.Encoding.UTF8.GetString(GIFDataBytes, 0, 6);
            CurByteIndex = 6;
            
            // 判断文件格式
            if (header.Equals("GIF87a") || header.Equals("GIF89a"))
            {
                // 获取第一帧控制信息
                GIFFrameBuffer2 = new GIFFrame();
                // 图像宽度
                ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);
                // 图像高度
                ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2);

                // 确定是否是全局颜色表及颜色种类
                byte PackedFields = GIFDataBytes[CurByteIndex + 4];
                // Bit 7 of the logical screen descriptor's packed byte flags a global color table.
                bool GlobalColorTableFlag = ((PackedFields & 0x80) > 0);
                // 打过倒数第四位
                CurByteIndex += 7;
                // 后面是全局颜色表
                if (GlobalColorTableFlag)
                {
                    // 取出颜色种类
                    int GlobalTblSize = PackedFields & 0x07;
                    // The table holds 2^(n+1) RGB entries of 3 bytes; for example n = 7 gives 256
                    // * 3 = 768 bytes to skip.
                    GlobalTblSize = (int)(Math.Pow(2, GlobalTblSize + 1)) * 3;
                    CurByteIndex += GlobalTblSize;
                }
                // 没有全局颜色表则直接进入真实数据块
                else
                {
                    Trace.WriteLine(">> ParseGIF(1)");
                }

                // ParseBlockData returns -1 only at the 0x3B trailer; a byte it does not know
                // raises an exception instead of ending the loop.
                while (CurByteIndex != -1)
                    CurByteIndex = ParseBlockData();

                CurFrameIndex = 0;
                // The timer is created and wired once and reused on later parses, so Tick is not
                // subscribed twice.
                if (_DispatcherTimer == null)
                {
                    _DispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
                    _DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);// 显式的事件对应处理函数
                }
                // A zero interval makes the first tick fire at once and show frame 0 without
                // waiting.
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);

                if (AutoStart)
                    _DispatcherTimer.Start();
                return true;
            }
            Trace.WriteLine(">> ParseGIF return false");
            return false;
        }
        // 解析GIF图像
        private bool ParseGIFData_m()
        {
            // Walks the same blocks as ParseGIFData, but it also paints the first decoder frame as
            // the canvas background, sizes the canvas to the first frame, and builds a new timer
            // on every call.
            string header = System.Text.Encoding.UTF8.GetString(GIFDataBytes, 0, 6);
            CurByteIndex = 6;
            
            // 判断文件格式
            if (header.Equals("GIF87a") || header.Equals("GIF89a"))
            {
                // 获取第一帧控制信息
                GIFFrameBuffer2 = new GIFFrame();
                // 图像宽度
                ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);
                // 图像高度
                ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2);

                // 确定是否是全局颜色表及颜色种类
                byte PackedFields = GIFDataBytes[CurByteIndex + 4];
                bool GlobalColorTableFlag = ((PackedFields & 0x80) > 0);
                 // 打过倒数第四位
                CurByteIndex += 7;
                // 后面是全局颜色表
                if (GlobalColorTableFlag)
                {
                    // 取出颜色种类
                    int GlobalTblSize = PackedFields & 0x07;
                    GlobalTblSize = (int)(Math.Pow(2, GlobalTblSize + 1)) * 3;
                    CurByteIndex += GlobalTblSize;
                }

                while (CurByteIndex != -1)
                    CurByteIndex = ParseBlockData();
                this.TargetCanvas.Background = new ImageBrush(this._GifBitmapDecoder.Frames[0]);
                // Relies on the first canvas child being an Image, which is the first frame added
                // by the block loop above.
                this.TargetCanvas.Width = (TargetCanvas.Children[0] as Image).Width;
                this.TargetCanvas.Height = (TargetCanvas.Children[0] as Image).Height;

                CurFrameIndex = 0;
                _DispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
                _DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);// 显式的事件对应处理函数
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);

                if (AutoStart)
                    _DispatcherTimer.Start();
                return true;
            }            
            return false;
        }

        // 解析数据块
        private int ParseBlockData()
        {
            // Dispatches on the block introducer: 0x21 is an extension, 0x2C an image descriptor
            // and 0x3B the trailer.
            switch (GIFDataBytes[CurByteIndex])
            {
                // 扩展块
                case 0x21:
                    {
                        //图像控制拓展块
                        if (GIFDataBytes[CurByteIndex + 1] == 0xF9)
                        {
                            return ParseGraphicControlExtension();
                        }
                            // 其他扩展块
                        else
                        {
                            return ParseExtensionBlock();
                        }
                    }
                    // 图像描述块
                case 0x2C:
                    {
                        // 获取信息
                        ParseGraphicBlock();
                        // Pairs the Nth image descriptor in the byte stream with the decoder's Nth
                        // frame, so the two must agree on frame order.
                        GIFFrameBuffer2.Source = _GifBitmapDecoder.Frames[CurFrameIndex];
                        // The frame's left/top offset within the logical screen becomes a canvas
                        // margin, which places the frame at its offset.
                        GIFFrameBuffer2.Margin = new Thickness(GIFFrameBuffer2.Left, GIFFrameBuffer2.Top, 0, 0);
                        GIFFrameBuffer2.Visibility = Visibility.Hidden;
                        TargetCanvas.Children.Add(GIFFrameBuffer2);
                        CurFrameIndex++;
                        GIFFrameBuffer2 = new GIFFrame();
                        return CurByteIndex;
                    }
                // 结束块
                case 0x3B:
                    {
                        return -1;
                    }
                default:
                    throw new Exception("GIF format incorrect: missing graphic block or special-purpose block. ");
            }
        }

        // 图像控制拓展块
        private int ParseGraphicControlExtension()
        {
            // Byte +2 is the block size; the graphic control extension normally has 4 data bytes.
            int BlockSize = GIFDataBytes[CurByteIndex + 2];
            // 取前一帧的处理方法，将倒数第4、3、2位转换为10进制数据，得到帧处理方式。
            byte PackedFields = GIFDataBytes[CurByteIndex + 3];
            // Bits 2-4 of the packed byte hold the disposal method; for example 0x08 & 0x1C =
            // 0x08, shifted right by 2, gives 2.
            GIFFrameBuffer2.DisposalMethod = (PackedFields & 0x1C) >> 2;
            GIFFrameBuffer2.DelayTime = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 4) * SetDelayTime;
            // Skips the introducer, label, size byte and the fixed data, landing on the next
            // sub-block size byte.
            CurByteIndex += BlockSize + 2 + 1;
            // 指针指到块最后
            while (GIFDataBytes[CurByteIndex] != 0x00)
            {
                // Each sub-block is a length byte followed by that many bytes; skipping both
                // continues until the 0x00 terminator.
                CurByteIndex += GIFDataBytes[CurByteIndex] + 1;
            }
            // Steps past the terminator so the next block starts at its introducer.
            CurByteIndex++;
            return CurByteIndex;
        }
        // 图像块
        private int ParseGraphicBlock()
        {
            // Image Descriptor (9 bytes)
            GIFFrameBuffer2.Left = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 1);
            // The descriptor fields follow the 0x2C byte as little-endian 16-bit values at +1
            // (left), +3 (top), +5 (width) and +7 (height).
            GIFFrameBuffer2.Top = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 3);
            GIFFrameBuffer2.Width = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 5);
            GIFFrameBuffer2.Height = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 7);
            // The image size grows to fit any frame that is larger than the logical screen size
            // read from the header.
            if (GIFFrameBuffer2.Width > ImageWidth)
                ImageWidth = GIFFrameBuffer2.Width;
            if (GIFFrameBuffer2.Height > ImageHeight)
                ImageHeight = GIFFrameBuffer2.Height;

            // Lands on the descriptor's packed byte, whose bit 7 flags a local color table that
            // follows it.
            CurByteIndex += 9;
            //local color table
            byte PackedFields = GIFDataBytes[CurByteIndex];

            if ((PackedFields & 0x80) > 0)
            {
                // 取颜色种类
                int LocalTblSize = PackedFields & 0x07;
                // Sized the same way as the global table: 2^(n+1) entries of 3 bytes each.
                LocalTblSize = (int)(Math.Pow(2, LocalTblSize + 1)) * 3;
                CurByteIndex += LocalTblSize;
            }

            // 第一个字节
            CurByteIndex++;
            // 第二个字节
            CurByteIndex++;
            // sub block
            while (GIFDataBytes[CurByteIndex] != 0x00)
            {
                // Adds the sub-block length and then one more for the length byte itself,
                // repeating until the 0x00 terminator.
                CurByteIndex += GIFDataBytes[CurByteIndex];
                CurByteIndex++;
            }
            CurByteIndex++;
            return CurByteIndex;
        }

        // 其他扩展块
        private int ParseExtensionBlock()
        {
            #region 5.4 Other Extensions
            // 14.____________________________
            //Field Name   Type       Contents/
            //                             _  Size (bytes)
            //
            //Extension
            //Introducer    Byte     !0x21_____________1
            //Extension     Byte     0xFF1 label._______1
            //Block Size    Byte     0x0B   1st subblock size
            //Application
            //Identifier    8Bytes   e.g."NETSCAPE" 
            //Application
            //Authentication
            //Code          3Bytes   e.g. "2.0"
            //Sub-block_Data_Size_Byte_Until_block_terminator
            //Terminator    Byte     0x00
            //____________________________________ 
            int BlockSize = GIFDataBytes[CurByteIndex + 2];
            // 到达数据块规定的地方
            CurByteIndex+= BlockSize + 2 + 1; //设置地址位置
            // The NETSCAPE test only runs when the byte at this position is 0xFF and the declared
            // block size is over 10; otherwise the block is just skipped.
            int currentpos = CurByteIndex + 1;
            if ( GIFDataBytes[currentpos] == 0xFF 
                && BlockSize > 10 
                && System.Text.Encoding.UTF8.GetString(GIFDataBytes, CurByteIndex + 3, 8).Equals("NETSCAPE"))
            {
                
                // Reads a 16-bit value as the loop count; a positive count is then raised by one,
                // and a zero stays zero.
                NumberOfLoops = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 16);
                if (NumberOfLoops > 0)
                {
                    NumberOfLoops++;
                }
            }
            // Skips the remaining data sub-blocks, so any extension, known or not, is passed over
            // up to its terminator.
            while (GIFDataBytes[CurByteIndex] != 0x00)
            {
                CurByteIndex += GIFDataBytes[CurByteIndex] + 1;
            }
            CurByteIndex++;
            return CurByteIndex;
            #endregion
        }

        #endregion 解析GIF图像

        #region 播放GIF动画.DispatcherTimer.DispatcherTimer.Tick
        /// <summary>
        /// Each tick shows at most one frame and then re-arms the timer with that frame's delay, so
        /// frames advance one per tick.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first and restarted only where another tick is wanted, so once
            // the last frame is shown without repeat it simply stays stopped.
            _DispatcherTimer.Stop();
            // 当CurFrameIndex小于FramesCounts时逐帧显示
            if (CurFrameIndex < FramesCounts)
            {
                // Earlier frames stay visible, so each newly revealed frame is drawn over them in
                // canvas child order.
                TargetCanvas.Children[CurFrameIndex].Visibility = Visibility.Visible;
                // 消除某些定义延时为0的图像延时。
                int DelayTime = (((GIFFrame)TargetCanvas.Children[CurFrameIndex]).DelayTime <= 10) ? 10 : ((GIFFrame)TargetCanvas.Children[CurFrameIndex]).DelayTime;
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, DelayTime);
                _DispatcherTimer.Start();
                CurFrameIndex++;
            }
            else if (Enforce || AutoRepeat)
            {
                // Cleared here so a Start request restarts only once, after which AutoRepeat alone
                // decides.
                Enforce = false;
                // 重置画图
                for (int i = 1; i < FramesCounts; i++)
                {
                    // The loop starts at 1, so frame 0 stays visible as the base image while the
                    // other frames are hidden again.
                    TargetCanvas.Children[i].Visibility = Visibility.Hidden;
                }
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                _DispatcherTimer.Start();
                // Together with the zero interval above, the next tick reveals frame 0 at once and
                // the sequence repeats.
                CurFrameIndex = 0;
            }
        }
        #endregion 播放GIF动画.DispatcherTimer.DispatcherTimer.Tick
    }
}
