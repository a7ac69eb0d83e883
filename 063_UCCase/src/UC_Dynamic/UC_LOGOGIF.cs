/*
 * Plays an animated GIF on a WPF Canvas by pairing WPF's GifBitmapDecoder, which supplies the
 * decoded frame images, with a hand-written walk over the raw GIF bytes, which supplies each
 * frame's position, size, delay and disposal value and the NETSCAPE loop count. GIFFrame is an
 * Image that carries those per-frame values. Parsing adds one collapsed GIFFrame per image
 * descriptor to the target canvas in file order, so canvas child n is frame n. A DispatcherTimer
 * then reveals the children one at a time, each for its own delay. CurByteIndex, CurFrameIndex and
 * GIFFrameBuffer are shared between parsing and playback, so a SetGIFAnimation call must finish
 * before Start or the timer can do anything.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;

namespace UC_Dynamic
{
    /// <summary>
    /// GIF动画的每一帧 
    /// </summary>
    public class GIFFrame : Image
    {
        /// <summary>
        /// 左侧偏移 
        /// </summary>
        public int Left;
        /// <summary>
        /// 顶部偏移 
        /// </summary>
        public int Top;
        /// <summary>
        /// 本帧图像的处置方式 
        /// </summary>
        public int DisposalMethod;
        /// <summary>
        /// 本帧的延时时间 
        /// </summary>
        public int DelayTime;
    }

    /// <summary>
    /// GIF动画解析播放 
    /// </summary>
    public class CGIFParse
    {
        /// <summary>
        /// Created once by ParseGIFData; every tick stops it and restarts it with the delay of the
        /// frame just shown.
        /// </summary>
        private DispatcherTimer _DispatcherTimer = null;
        /// <summary>
        /// Supplies the decoded bitmaps; during parsing the nth image descriptor takes Frames[n] as
        /// its Source.
        /// </summary>
        private GifBitmapDecoder _GifBitmapDecoder = null;

        /// <summary>
        /// GIF文件数据 
        /// </summary>
        private byte[] GIFDataBytes;
        /// <summary>
        /// 当前要解析的GIF数据字节序索引 
        /// </summary>
        private int CurByteIndex;
        /// <summary>
        /// 当前要解析出来的帧图像的序号 
        /// </summary>
        private int CurFrameIndex;

        /// <summary>
        /// 帧数 
        /// </summary>
        public int _FramesCounts = 0;
        /// <summary>
        /// 图像宽 
        /// </summary>
        public double ImageWidth;
        /// <summary>
        /// 图像高 
        /// </summary>
        public double ImageHeight;
        /// <summary>
        /// GIF循环播放次数。-1：无限播放 
        /// </summary>
        private int NumberOfLoops = -1;

        /// <summary>
        /// 当前正在解析的一帧 
        /// </summary>
        private GIFFrame GIFFrameBuffer;
        /// <summary>
        /// 动态显示GIF图形的控件 
        /// </summary>
        private Canvas TargetCanvas;
        /// <summary>
        /// 是否在解析后自动开始播放 
        /// </summary>
        private bool AutoStart;
        /// <summary>
        /// 是否自动循环播放 
        /// </summary>
        private bool AutoRepeat;

        /// <summary>
        /// 强制播放 
        /// </summary>
        private bool Enforce;

        /// <summary>
        /// Opened by SetGIFAnimation_out and left open after loading; only Stop closes it.
        /// </summary>
        private Stream imageStreamSourceout;

        /// <summary>
        /// Multiplier applied to each frame's GIF delay field to get timer milliseconds; the
        /// default 10 turns a field value of 5 into 50 ms.
        /// </summary>
        private int SetDelayTime = 10;

        /// <summary>
        /// 从相对路径装载GIF动画文件，进行自动播放和解析。 
        /// </summary>
        /// <param name="ResourceUri">GIF动画文件</param>
        /// <param name="TargetCanvas">显示GIF动画的帧</param>
        /// <param name="AutoStart">是否需要在装载后自动开始播放</param>
        /// <param name="AutoRepeat">是否循环反复播放</param>
        public bool SetGIFAnimation(string ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false, int delay = 10)
        {
            // ParseBlockData indexes the decoder's frames with CurFrameIndex, so it must start at
            // 0 for each load.
            CurFrameIndex = 0;
            SetDelayTime = delay;
            // UriKind.Absolute means ResourceUri has to be a complete pack URI; a relative string
            // makes the Uri constructor throw.
            System.Windows.Resources.StreamResourceInfo sri = Application.GetResourceStream(new Uri(ResourceUri, UriKind.Absolute));

            if (sri != null)
            {
                this.TargetCanvas = TargetCanvas;
                this.AutoStart = AutoStart;
                this.AutoRepeat = AutoRepeat;

                //绘制GIF时需要的解码器

                _GifBitmapDecoder = new GifBitmapDecoder(sri.Stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);

                _FramesCounts = _GifBitmapDecoder.Frames.Count;

                //用二进制读取器将GIF数据转换为byte数组并保存，用于解析GIF块数据
                int Lenth = (int)sri.Stream.Length;
                if (Lenth > 0)
                {
                    try
                    {
                        // The OnLoad decoder has already read the stream, so it is rewound before
                        // the raw bytes are copied out.
                        sri.Stream.Position = 0;
                        using (BinaryReader reader = new BinaryReader(sri.Stream))
                        {
                            GIFDataBytes = reader.ReadBytes(Lenth);

                            // Closing is harmless to the frames because BitmapCacheOption.OnLoad
                            // cached all pixel data when the decoder was built.
                            sri.Stream.Close();
                            sri.Stream.Dispose();
                            // Besides the loop count, this builds every frame image on the canvas
                            // and creates the timer.
                            ParseGIFData();//解析出循环次数
                        }
                    }
                    catch
                    {
                        // Any exception, including the format exception from ParseBlockData, ends
                        // here silently; frames already added to the canvas before the failure
                        // stay there.
                        sri.Stream.Close();
                        sri.Stream.Dispose();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Loads from a file-system path instead of a resource. CurFrameIndex and SetDelayTime are
        /// not reset here, so the delay multiplier keeps its last value (10 if never set).
        /// </summary>
        public bool SetGIFAnimation_out(string ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false)
        {
            // FileShare.Read is what lets the second read-only open below succeed while this
            // stream is still held.
            imageStreamSourceout = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read, FileShare.Read);

            if (imageStreamSourceout != null)
            {
                this.TargetCanvas = TargetCanvas;
                this.AutoStart = AutoStart;
                this.AutoRepeat = AutoRepeat;

                //绘制GIF时需要的解码器

                _GifBitmapDecoder = new GifBitmapDecoder(imageStreamSourceout, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);

                _FramesCounts = _GifBitmapDecoder.Frames.Count;

                //用二进制读取器将GIF数据转换为byte数组并保存，用于解析GIF块数据
                int Lenth = (int)imageStreamSourceout.Length;
                if (Lenth > 0)
                {
                    try
                    {



                        // A separate stream is read for the raw bytes so the position of the
                        // stream the decoder holds is left untouched.
                        FileStream gifFileStream = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read);
                        using (BinaryReader reader = new BinaryReader(gifFileStream, new ASCIIEncoding()))
                        {
                            GIFDataBytes = reader.ReadBytes(Lenth);
                            ParseGIFData();//解析出循环次数
                        }

                        gifFileStream.Close();
                        gifFileStream.Dispose();
                    }
                    catch
                    {

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取本GIF动画的帧数
        /// </summary>
        public int FramesCounts
        {
            get
            {
                // Returns -1 until a decoder exists, so the tick handler's CurFrameIndex <
                // FramesCounts test fails before anything is loaded.
                if (_GifBitmapDecoder != null)
                {
                    return _FramesCounts;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// 强制启动动态图形播放 
        /// </summary>
        public void Start()
        {
            // Does nothing unless ParseGIFData has already created the timer.
            if (_DispatcherTimer != null)
            {
                // Placing the index at the frame count sends the next tick into the end-of-pass
                // branch; Enforce makes that branch restart from frame 0 even when AutoRepeat is
                // false.
                CurFrameIndex = this.FramesCounts;
                Enforce = true;

                // Stopping first restarts the countdown, so the forced restart does not wait out
                // the remainder of the current interval.
                _DispatcherTimer.Stop();
                _DispatcherTimer.Start();
            }
        }

        /// <summary>
        /// 停止动态图形播放 
        /// </summary>
        public void Stop()
        {
            if (_DispatcherTimer != null)
            {
                _DispatcherTimer.Stop();
            }

            try
            {
                // Only set when SetGIFAnimation_out was used; after a resource load this field is
                // still null.
                if (imageStreamSourceout != null)
                {
                    imageStreamSourceout.Close();
                    imageStreamSourceout.Dispose();
                }

            }
            catch { }
        }

        /// <summary>
        /// 解析出GIF文件数据，构造动画用的图形 
        /// </summary>
        private bool ParseGIFData()
        {
            //判断是不是GIF87a或者GIF89a格式，是的话就继续解析
            string tag = Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
            // The cursor now sits after the 6-byte signature, on the logical screen descriptor:
            // width(2), height(2), packed byte, background index, aspect ratio, 7 bytes in all.
            CurByteIndex = 6;

            //解析数据块 
            if (tag.Equals("GIF87a") || tag.Equals("GIF89a"))
            {
                // Receives the delay and disposal values of a graphic control extension before its
                // image descriptor arrives.
                GIFFrameBuffer = new GIFFrame();

                //每个解码块中帧的宽和高，已经退色信息
                ImageWidth = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex);
                // BitConverter reads in machine byte order, which matches GIF's little-endian
                // fields on little-endian hardware.
                ImageHeight = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex + 2);
                byte Pack = GIFDataBytes[CurByteIndex + 4];
                // Bit 7 of the packed byte is the global colour table flag; the low three bits
                // give the table size.
                int IsGlobalColorTableFlag = (Pack & 0x80) > 0 ? 1 : 0;
                this.CurByteIndex += 7;


                if (IsGlobalColorTableFlag > 0)
                {
                    int SizeOfTable = 0;
                    SizeOfTable = Pack & 0x7;//取色彩列表大小字段
                    // The table has 2^(n+1) RGB entries; for example n = 7 gives 256 × 3 = 768
                    // bytes to skip.
                    SizeOfTable = (int)Math.Pow(2, SizeOfTable + 1) * 3;
                    CurByteIndex += SizeOfTable;

                }
                // ParseBlockData returns -1 only at the 0x3B trailer; without a trailer the cursor
                // runs past the array and an exception ends the load.
                while (CurByteIndex != -1)
                {
                    CurByteIndex = this.ParseBlockData();
                }

                // Parsing moved CurFrameIndex to the frame count; playback must begin at canvas
                // child 0.
                CurFrameIndex = 0;//第一个图片块，把Index设置为0，当前帧的序号
                // The timer and its Tick handler are made once, so reloading does not attach a
                // second handler.
                if (_DispatcherTimer == null)
                {
                    _DispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
                    _DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                }
                // A zero interval makes the first tick fire as soon as the dispatcher gets to it.
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);

                // Without AutoStart the animation stays hidden until Start is called.
                if (AutoStart)
                {
                    _DispatcherTimer.Start();
                }
                return true;
            }
            return false;//不是既不是89a也不是87a
        }


        /// <summary>
        /// Same parse as ParseGIFData, then shows the first decoded frame as the canvas background
        /// and sizes the canvas to the first child image; it builds a new timer on every call.
        /// </summary>
        private bool ParseGIFData_m()
        {
            //判断是不是GIF87a或者GIF89a格式，是的话就继续解析
            string tag = Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
            CurByteIndex = 6;

            //解析数据块 
            if (tag.Equals("GIF87a") || tag.Equals("GIF89a"))
            {
                GIFFrameBuffer = new GIFFrame();

                //每个解码块中帧的宽和高，已经退色信息
                ImageWidth = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex);
                ImageHeight = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex + 2);
                byte Pack = GIFDataBytes[CurByteIndex + 4];
                int IsGlobalColorTableFlag = (Pack & 0x80) > 0 ? 1 : 0;
                this.CurByteIndex += 7;


                if (IsGlobalColorTableFlag > 0)
                {
                    int SizeOfTable = 0;
                    SizeOfTable = Pack & 0x7;//取色彩列表大小字段
                    SizeOfTable = (int)Math.Pow(2, SizeOfTable + 1) * 3;
                    CurByteIndex += SizeOfTable;

                }
                while (CurByteIndex != -1)
                {
                    CurByteIndex = this.ParseBlockData();
                }


                TargetCanvas.Background = new ImageBrush(_GifBitmapDecoder.Frames[0]);
                // Relies on the parse having added at least one frame; Children[0] is that first
                // GIFFrame.
                TargetCanvas.Width = (TargetCanvas.Children[0] as Image).Width;
                TargetCanvas.Height = (TargetCanvas.Children[0] as Image).Height;

                CurFrameIndex = 0;//第一个图片块，把Index设置为0，当前帧的序号
                _DispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
                _DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);

                if (AutoStart)
                {
                    _DispatcherTimer.Start();
                }
                return true;
            }
            return false;//不是既不是89a也不是87a
        }



        /// <summary>
        /// 判断块的类型，获取GIF数据的一个图形块
        /// </summary>
        /// <returns>返回下一个完整图形块的开始序号  </returns>
        private int ParseBlockData()
        {
            // The first byte of a block identifies it: 0x21 introduces an extension, 0x2C an image
            // descriptor, 0x3B the trailer.
            switch (GIFDataBytes[CurByteIndex])
            {
                case 0x21://判断是不是扩展块
                    // Label 0xF9 marks a graphic control extension, which carries this frame's
                    // delay and disposal; every other label is skipped generically.
                    if (GIFDataBytes[CurByteIndex + 1] == 0xF9)
                    {
                        return ParseGraphicControlExtension();//处理图形控制扩展
                    }
                    else
                    {
                        return ParseExtensionBlock();//处理特殊用途块
                    }
                case 0x2C:
                    // ParseGraphicBlock moves CurByteIndex past the image data itself, so its
                    // return value is not needed here.
                    ParseGraphicBlock();//解析图形块
                    // Matches descriptors to decoded frames by order; more descriptors than
                    // decoder frames would throw here.
                    GIFFrameBuffer.Source = _GifBitmapDecoder.Frames[CurFrameIndex];//解码将图形块转化为图片数据
                    GIFFrameBuffer.Margin = new Thickness(GIFFrameBuffer.Left, GIFFrameBuffer.Top, 0, 0);//设置呈现布局的图像的位置 
                    // Frames start hidden; only the tick handler makes them visible.
                    GIFFrameBuffer.Visibility = Visibility.Collapsed;
                    // Adding in file order is what lets the tick handler use CurFrameIndex as a
                    // canvas child index.
                    TargetCanvas.Children.Add(GIFFrameBuffer);//添加到目标画布
                    ++CurFrameIndex;
                    // A fresh buffer keeps the next frame's control extension from overwriting
                    // this frame's values.
                    GIFFrameBuffer = new GIFFrame();//最后清空以便下一次解析
                    return CurByteIndex;

                case 0x3B:
                    return -1;//只有最后一个才是0x3B,所以直接退出
                default:
                    // Any other byte stops the parse; both loaders catch this silently.
                    throw new Exception("GIF format incorrect: missing graphic block or special-purpose block. ");
            }
        }

        /// <summary>
        /// 解析图形控制扩展 
        /// </summary>
        /// <returns>返回下一个完整图形块的开始序号 </returns>
        private int ParseGraphicControlExtension()
        {
            //块大小
            int BlockSize = GIFDataBytes[CurByteIndex + 2];

            //压缩字段
            byte Pack = GIFDataBytes[CurByteIndex + 3];
            //取出处置方式
            GIFFrameBuffer.DisposalMethod = (Pack & 0x1C) >> 2;//取各个字节，并且右移动

            //延时时间
            GIFFrameBuffer.DelayTime = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 4) * SetDelayTime;

            // Skips introducer, label, size byte and the block itself: from offset p with block
            // size 4 the cursor lands on p+7, the terminator, and the loop below then finds zero
            // at once.
            CurByteIndex = CurByteIndex + BlockSize + 2 + 1;//跳转偏移到下一个不同的块

            //判断现在跳转到的地址是不是0块，不是的话就继续跳转到下一个 大小大约为256的块
            while (GIFDataBytes[CurByteIndex] != 0)
            {
                // Each data sub-block is a length byte L followed by L bytes, so L + 1 moves to
                // the next length byte.
                CurByteIndex += GIFDataBytes[CurByteIndex] + 1;
            }

            // Steps past the zero terminator onto the next block's first byte, e.g. p+8 for a
            // standard control extension.
            CurByteIndex++;//最终跳转到了下一个完整块的开始序号
            return CurByteIndex;
        }

        /// <summary>
        /// 解析图形块 
        /// </summary>
        /// <returns>返回下一个完整块的开始序号  </returns>
        private int ParseGraphicBlock()
        {
            // The descriptor is 0x2C, then left, top, width and height as 16-bit fields at +1, +3,
            // +5 and +7.
            GIFFrameBuffer.Left = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex + 1);//图像位置
            GIFFrameBuffer.Top = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex + 3);
            GIFFrameBuffer.Width = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex + 5);
            GIFFrameBuffer.Height = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex + 7);

            // A frame can be larger than the logical screen, so the reported image size grows to
            // the largest frame seen.
            if (GIFFrameBuffer.Width > ImageWidth)
            {
                ImageWidth = GIFFrameBuffer.Width;//整体图像宽度，已经每个解码块中的宽度信息
            }
            if (GIFFrameBuffer.Height > ImageHeight)
            {
                ImageHeight = GIFFrameBuffer.Height;//整体图像的高度，已经每个解码块中的高度信息
            }

            // Moves the cursor onto the descriptor's packed byte at +9.
            this.CurByteIndex += 9;

            byte Pack = GIFDataBytes[CurByteIndex];
            int isLocalColorTableFlag = (Pack & 0x80) > 0 ? 1 : 0;//判断是不是局部色盘

            if (isLocalColorTableFlag > 0)
            {
                int sizeOfLocalColorTable = Pack & 0x7;
                // Same size rule as the global table: 2^(n+1) entries of 3 bytes.
                sizeOfLocalColorTable = (int)Math.Pow(2, sizeOfLocalColorTable + 1) * 3;

                //跳过局部的色盘
                this.CurByteIndex += sizeOfLocalColorTable;
            }

            //跳过后面一个字段，解码块的时候没有什么用
            CurByteIndex++;
            //跳过一个长度字段
            CurByteIndex++;

            // Without a local table the cursor started on the packed byte at p+9, and the two
            // increments land on p+11, the first sub-block length after the LZW code-size byte;
            // the loop hops sub-blocks until the zero one.
            while (GIFDataBytes[CurByteIndex] != 0)
            {
                CurByteIndex += GIFDataBytes[this.CurByteIndex];
                CurByteIndex++;
            }
            // Past the terminator, onto the next block's first byte.
            this.CurByteIndex++;
            return this.CurByteIndex;
        }

        /// <summary>
        /// 解析特殊用途块 
        /// </summary>
        /// <returns>返回下一个完整图形块的开始序号  </returns>
        private int ParseExtensionBlock()
        {
            //块大小
            int sizeOfExtBlock = GIFDataBytes[CurByteIndex + 2];

            // Moves past the introducer, the label, the size byte and the fixed block of
            // sizeOfExtBlock bytes.
            CurByteIndex += sizeOfExtBlock + 2 + 1;//跳转到的是0块的地方啊，

            if ((GIFDataBytes[CurByteIndex + 1] == 0xFF) && (sizeOfExtBlock > 10) &&
                (Encoding.ASCII.GetString(GIFDataBytes, CurByteIndex + 3, 8).Equals("NETSCAPE")))
            {
                //获得循环的数目
                NumberOfLoops = BitConverter.ToUInt16(GIFDataBytes, this.CurByteIndex + 16);
                // A stored count of 0 stays 0, while a positive count gets one added, so 3 becomes
                // 4.
                if (NumberOfLoops > 0)
                {
                    NumberOfLoops++;
                }
            }

            // Skips any remaining sub-blocks up to the zero terminator, as in the other extension
            // parser.
            while (GIFDataBytes[CurByteIndex] != 0)
            {
                CurByteIndex += GIFDataBytes[CurByteIndex] + 1;
            }
            CurByteIndex++;
            return CurByteIndex;

        }

        /// <summary>
        /// 周期性调度以实现GIF动画的解析展示
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first lets the interval be changed before the next countdown starts, and no
            // tick fires while this one runs.
            _DispatcherTimer.Stop();//先关闭计时器
            if (CurFrameIndex < FramesCounts)//如果当前帧序号小于帧的总数量，
            {
                // Frames are not hidden during a pass, so each revealed frame stays on screen and
                // later children draw over earlier ones.
                TargetCanvas.Children[CurFrameIndex].Visibility = Visibility.Visible;//设置当前帧为可见
                // Delays of 10 ms or less are raised to 10, so a GIF delay of 0 still waits 10 ms,
                // while 40 stays 40.
                int DelayTimers = ((TargetCanvas.Children[CurFrameIndex] as GIFFrame).DelayTime <= 10) ? 10 :
                    (TargetCanvas.Children[CurFrameIndex] as GIFFrame).DelayTime;//获取到当前帧的延时时间，如果小于10的话就为10
                _DispatcherTimer.Interval = new System.TimeSpan(0, 0, 0, 0, DelayTimers);//设置新的中断时间间隔为当前帧的延时时间
                _DispatcherTimer.Start();//重新开始计时
                ++CurFrameIndex;//让当前的序号走向下一个序号
            }
            else
            {
                // At the end of a pass the timer stays stopped, with the last frame showing,
                // unless Start forced a restart or AutoRepeat is set.
                if (Enforce || AutoRepeat)
                {
                    // Cleared so a Start call produces only one extra pass.
                    Enforce = false;

                    // The loop starts at 1, so frame 0 stays visible as the base under the next
                    // pass.
                    for (int i = 1; i < FramesCounts; i++)
                    {
                        TargetCanvas.Children[i].Visibility = Visibility.Collapsed;
                    }
                    // A zero interval begins the next pass at once, with CurFrameIndex back at 0.
                    _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                    _DispatcherTimer.Start();

                    CurFrameIndex = 0;

                }
            }
        }
    }
}
