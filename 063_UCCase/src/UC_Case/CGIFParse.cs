/*
 * Plays an animated GIF on a WPF Canvas by turning each frame into its own hidden Image child and
 * revealing them one after another with a DispatcherTimer. A SetGIFAnimation method loads the
 * bytes, GifBitmapDecoder supplies the decoded bitmaps, and ParseGIFData walks the raw GIF blocks
 * to read each frame's offset, size and delay. The walk pairs the n-th image descriptor with
 * decoder frame n and adds the frame to the canvas, so the canvas children and the frames share
 * the same indexes. Playback then uses CurFrameIndex as an index into TargetCanvas.Children, and
 * Start and Stop control the same timer.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;

namespace UC_Case
{
    /// <summary>
    /// A frame as placed on the canvas: the WPF Image shows the decoded bitmap, and the fields hold
    /// values read from the GIF's own blocks.
    /// </summary>
    public class GIFFrame : Image
    {
        /// <summary>
        /// Offset of the frame inside the logical screen, read from the image descriptor and
        /// applied as the Image's Margin.
        /// </summary>
        public int Left;
        public int Top;
        /// <summary>
        /// Bits 2 to 4 of the graphic control extension's packed byte, stored as a number from 0 to
        /// 7.
        /// </summary>
        public int DisposalMethod;
        /// <summary>
        /// The GIF delay in hundredths of a second multiplied by SetDelayTime, then used by the
        /// tick handler as milliseconds.
        /// </summary>
        public int DelayTime;
    }
    public class CGIFParse
    {
        private int NumberOfLoops = -1;         //记录GIF动态图的循环次数，-1为循环一次，0为无限循环，大于0为循环次数
        /// <summary>
        /// Multiplier for each frame's delay: with the default 10 a GIF delay of 5 hundredths
        /// becomes 50 ms, and with 20 it becomes 100 ms.
        /// </summary>
        private int SetDelayTime = 10;          //SET GIF DELAYTIME

        private DispatcherTimer _DispatcherTimer = null;   //定时器

        /// <summary>
        /// Supplies the decoded bitmaps; block parsing only finds positions and timing, and takes
        /// each frame's pixels from this decoder at the same index.
        /// </summary>
        private GifBitmapDecoder _GifBitmapDecoder = null;   //GIF动态图解码器

        /// <summary>
        /// Raw GIF bytes that ParseGIFData and the block parsers walk by hand.
        /// </summary>
        private byte[] GIFDataBytes;            //记录GIF动态图字符串
        /// <summary>
        /// Read cursor into GIFDataBytes; each block parser starts at the block's first byte,
        /// advances the cursor past the block and returns it, and -1 marks the trailer.
        /// </summary>
        private int CurByteIndex;               //当前字符索引

        /// <summary>
        /// While parsing, this is the decoder frame to attach to the next image descriptor; during
        /// playback, it is the canvas child to reveal on the next tick.
        /// </summary>
        private int CurFrameIndex;              //当前静态图索引

        public int _FramesCounts;
        public double ImageWidth;
        public double ImageHeight;
        /// <summary>
        /// Collects the graphic control values that come before an image descriptor, so they end up
        /// on the frame that follows them.
        /// </summary>
        private GIFFrame GIFFrameBuffer;
        Canvas TargetCanvas;
        bool AutoStart;
        bool AutoRepeat;
        /// <summary>
        /// Set by Start so that the next tick at the end of the frames rewinds playback even when
        /// AutoRepeat is off; the rewind clears it.
        /// </summary>
        bool Enforce;

        /// <summary>
        /// Kept open after SetGIFAnimation_out because that decoder uses BitmapCacheOption.Default
        /// and may read it later; Stop closes it.
        /// </summary>
        System.IO.Stream imageStreamSourceout = null;
        ///<summary>
        /// 設定GIF 動畫
        /// <param name="ResourceUri"></param>
        /// <param name="TargetCanvas"></param>
        /// <param name="AutoStart"></param>
        /// <param name="AutoRepeat"></param>
        /// <returns></returns>
        /// </summary>
        /// [02/14/2025]新增設定[delay]改變gif速度
        public bool SetGIFAnimation(String ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false, int delay = 10)
        {
            // Block parsing uses this as the decoder frame index, so it must start at 0 before
            // ParseGIFData runs.
            CurFrameIndex = 0;
            SetDelayTime = delay;
            // The URI must be absolute, such as a pack URI to an embedded resource.
            StreamResourceInfo StreamRes = Application.GetResourceStream(new Uri(ResourceUri, UriKind.Absolute));
            if (StreamRes != null)
            {
                this.TargetCanvas = TargetCanvas;
                this.AutoStart = AutoStart;
                this.AutoRepeat = AutoRepeat;
                // Frames from this decoder are attached to the canvas frames by position, so its
                // frame count must match the number of image descriptors the parser finds.
                _GifBitmapDecoder = new GifBitmapDecoder(StreamRes.Stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                _FramesCounts = _GifBitmapDecoder.Frames.Count;
                // The stream is rewound and read again after the decoder was made from it; with
                // BitmapCacheOption.OnLoad the decoder no longer needs it when it is closed.
                int StreamLength = (int)StreamRes.Stream.Length;
                // An empty stream skips parsing, which leaves the canvas and the timer untouched.
                if (StreamLength > 0)
                {
                    try
                    {
                        StreamRes.Stream.Position = 0;
                        using (BinaryReader br = new BinaryReader(StreamRes.Stream))
                        {
                            GIFDataBytes = br.ReadBytes(StreamLength);
                            StreamRes.Stream.Close();
                            StreamRes.Stream.Dispose();
                            // Parses and fills the canvas while still inside the reader's scope;
                            // the bytes are already in memory, so closing the stream first has no
                            // effect on the parse.
                            ParseGIFData();
                        }
                    }
                    catch
                    {
                        // Any parse error ends up here, including the format exception from
                        // ParseBlockData; frames added before the error stay on the canvas.
                        StreamRes.Stream.Close();
                        StreamRes.Stream.Dispose();
                    }
                }

            }
            // The result is false on every path, so success can only be seen from the frames on
            // the canvas.
            return false;
        }

        /// <summary>
        /// [09/16/2024]新增OUT路徑開啟
        /// 設定GIF 外部動畫
        /// </summary>
        /// <param name="ResourceUri"></param>
        /// <param name="TargetCanvas"></param>
        /// <param name="AutoStart"></param>
        /// <param name="AutoRepeat"></param>
        /// <returns></returns>
        public bool SetGIFAnimation_out(String ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false)
        {
            //外部的图片地址
            imageStreamSourceout = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read, FileShare.Read);
            //不等于空的时候
            if (imageStreamSourceout != null)
            {
                //目标画布
                this.TargetCanvas = TargetCanvas;
                //自动开始
                this.AutoStart = AutoStart;
                //自动重复
                this.AutoRepeat = AutoRepeat;
                //解码
                _GifBitmapDecoder = new GifBitmapDecoder(imageStreamSourceout, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                //获取帧数
                _FramesCounts = _GifBitmapDecoder.Frames.Count;
                //长度
                int StreamLength = (int)imageStreamSourceout.Length;
                if (StreamLength > 0)
                {
                    // The raw bytes come through a second stream on the same file, so the stream
                    // held by the decoder keeps its position; no delay is taken here, and the
                    // multiplier from an earlier call (or 10) applies.
                    try
                    {
                        //FILE I/O
                        System.IO.FileStream stream = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read);
                        using (BinaryReader br = new BinaryReader(stream, System.Text.Encoding.ASCII))
                        {
                            //BINARY
                            GIFDataBytes = br.ReadBytes(StreamLength);
                            //GIF解码操作
                            ParseGIFData();
                        }
                        // Only this second stream is closed here; the first one stays open until
                        // Stop.
                        stream.Close();
                        stream.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            return false;
        }
        //解析后的GIF帧数据
        public int FramesCounts
        {
            get
            {
                // Before any decoder exists this returns -1, and the tick handler then never
                // reveals a frame.
                if (_GifBitmapDecoder != null)
                {
                    return _FramesCounts;
                }
                return -1;
            }
        }

        //开始播放
        public void Start()
        {
            // Start rewinds by setting CurFrameIndex to the frame count: the next tick sees no
            // frame left, takes the rewind branch because Enforce is set, hides frames 1 and up,
            // and resets the index to 0.
            if (_DispatcherTimer != null)
            {
                //从0开始播放
                CurFrameIndex = (int)FramesCounts;
                Enforce = true;
                _DispatcherTimer.Stop();
                _DispatcherTimer.Start();
            }
        }

        //停止播放
        public void Stop()
        {
            if (_DispatcherTimer != null)
            {
                // Stopping keeps the frames visible as they are; a later Start rewinds through the
                // tick handler.
                _DispatcherTimer.Stop();
            }

            try
            {
                // Closes only the stream opened by SetGIFAnimation_out; the embedded-resource path
                // has already closed its stream.
                if (imageStreamSourceout != null)
                {
                    imageStreamSourceout.Close();
                    imageStreamSourceout.Dispose();
                }

            }
            catch { }

        }

        //解析GIF数据
        //Header block 
        //Logic screen descriptor block
        //Global color table block (optional)
        //Anything below here is repeatable
        //Local color table block (optional)
        //Extensions blocks(optional)-defines zero or more extension blocks
        //Table based image data
        //Trailer block
        private bool ParseGIFData()
        {
            // The first 6 bytes are the signature; anything else leaves the canvas and the timer
            // untouched and returns false.
            string magicStr = System.Text.Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
            CurByteIndex = 6;
            if (magicStr.Equals("GIF87a") || magicStr.Equals("GIF89a"))
            {
                GIFFrameBuffer = new GIFFrame();
                // Logical screen width and height are read with BitConverter from offsets 6 and 8;
                // ParseGraphicBlock may widen them later.
                ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);
                ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2);
                // The packed byte of the logical screen descriptor: bit 7 flags a global color
                // table, and the low 3 bits give its size.
                byte packedByte = GIFDataBytes[CurByteIndex + 4];
                bool isGlobalColorTables = (packedByte & 0x80) > 0;
                // Skips the 7-byte logical screen descriptor (width, height, packed, background
                // index, aspect) so the cursor is at the table or the first block.
                CurByteIndex += 7;
                if (isGlobalColorTables)
                {
                    int sizeOfGlobalColorTable = (packedByte & 0x7);
                    // Entries are 2^(n+1) and each one has 3 bytes: low bits 7 give 256 entries,
                    // or 768 bytes to skip.
                    sizeOfGlobalColorTable = (int)Math.Pow(2, sizeOfGlobalColorTable + 1) * 3;
                    CurByteIndex += sizeOfGlobalColorTable;
                }
                // Each call handles one block and returns the cursor at the next one, until the
                // trailer returns -1.
                while (CurByteIndex != -1)
                {
                    CurByteIndex = ParseBlockData();
                }
                CurFrameIndex = 0;
                // The timer is created once, so loading another GIF does not attach the Tick
                // handler twice.
                if (_DispatcherTimer == null)
                {
                    _DispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
                    _DispatcherTimer.Tick += DispatcherTimer_Tick;
                }
                // GIF播放控制
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                
                if (AutoStart)
                {
                    _DispatcherTimer.Start();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same walk as ParseGIFData, but it also paints decoder frame 0 as the canvas background
        /// and takes the canvas size from its first child.
        /// </summary>
        private bool ParseGIFData_m()
        {
            string magicStr = System.Text.Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
            CurByteIndex = 6;
            if (magicStr.Equals("GIF87a") || magicStr.Equals("GIF89a"))
            {
                GIFFrameBuffer = new GIFFrame();
                ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);
                ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2);
                byte packedByte = GIFDataBytes[CurByteIndex + 4];
                bool isGlobalColorTables = (packedByte & 0x80) > 0;
                CurByteIndex += 7;
                if (isGlobalColorTables)
                {
                    int sizeOfGlobalColorTable = (packedByte & 0x7);
                    sizeOfGlobalColorTable = (int)Math.Pow(2, sizeOfGlobalColorTable + 1) * 3;
                    CurByteIndex += sizeOfGlobalColorTable;
                }
                while (CurByteIndex != -1)
                {
                    CurByteIndex = ParseBlockData();
                }
                //skip use Logo image
                TargetCanvas.Background = new ImageBrush(_GifBitmapDecoder.Frames[0]);
                // Assumes the canvas's first child is an Image, which holds once the walk has
                // added a frame.
                TargetCanvas.Width = (TargetCanvas.Children[0] as Image).Width;
                TargetCanvas.Height = (TargetCanvas.Children[0] as Image).Height;
                //skip use Logo image--end

                CurFrameIndex = 0;
                // A new timer is created on each call here, without reusing an existing one.
                _DispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
                _DispatcherTimer.Tick += DispatcherTimer_Tick;
                // GIF播放控制
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                if (AutoStart)
                {
                    _DispatcherTimer.Start();
                }
                return true;
            }
            return false;
        }

        private int ParseBlockData()
        {
            // The byte under the cursor selects the block type: 0x21 starts an extension, 0x2C an
            // image descriptor, and 0x3B the trailer.
            byte lastByte = GIFDataBytes[CurByteIndex];
            switch (lastByte)
            {
                case (byte)0x21:
                    // The second byte is the extension label; 0xF9 marks graphic control, and
                    // every other label is skipped by ParseExtensionBlock.
                    if (GIFDataBytes[CurByteIndex + 1] == 0xF9)
                    {
                        //graphic control extension
                        return ParseGraphicControlExtension();
                    }
                    //other extension
                    return ParseExtensionBlock();
                case (byte)0x2C:
                    //image descriptor + local color table + image data
                    ParseGraphicBlock();
                    // The n-th image descriptor gets decoder frame n; CurFrameIndex must be in
                    // range of the decoder's frames or the indexer throws.
                    GIFFrameBuffer.Source = _GifBitmapDecoder.Frames[CurFrameIndex];
                    GIFFrameBuffer.Margin = new Thickness(GIFFrameBuffer.Left, GIFFrameBuffer.Top, 0, 0);
                    // Frames start hidden, and the tick handler reveals them in order; later
                    // children draw over earlier ones, so each newly shown frame covers the one
                    // before it.
                    GIFFrameBuffer.Visibility = Visibility.Hidden;
                    // Adding frames in file order makes canvas child i equal to frame i, which the
                    // tick handler relies on; any child already on the canvas would shift that
                    // mapping.
                    TargetCanvas.Children.Add(GIFFrameBuffer);
                    CurFrameIndex++;
                    // A fresh buffer for the next frame, so values from one graphic control
                    // extension do not carry over to a frame that has none.
                    GIFFrameBuffer = new GIFFrame();
                    return CurByteIndex;
                case (byte)0x3B:
                    //terminator
                    return -1;
                default:
                    // Any other byte means the cursor is not on a block start; the exception ends
                    // parsing and is caught by the SetGIFAnimation methods.
                    throw new Exception("GIF format incorrect: missing graphic block or special-purpose block. ");
            }
        }

        //Graphic Control Extension( Extensions blocks)
        private int ParseGraphicControlExtension()
        {
            // Layout from the cursor: 0x21, 0xF9, block size (normally 4), packed byte, 2-byte
            // delay, transparent index, then the 0 terminator.
            int blockLength = GIFDataBytes[CurByteIndex + 2];
            byte byte3 = GIFDataBytes[CurByteIndex + 3];
            // Mask 28 is binary 11100: a packed byte of 0x09 gives 8, shifted right by 2 to give
            // disposal method 2.
            GIFFrameBuffer.DisposalMethod = (byte3 & 28) >> 2;
            // A stored delay of 8 with the default multiplier gives 80, which the tick handler
            // uses as milliseconds.
            GIFFrameBuffer.DelayTime = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 4) * SetDelayTime; //SET GIF DELAYTIME--ADD *SetDelayTime

            //blockLength + 2个块内容标识 + 一个block结束符
            CurByteIndex += (blockLength + 2 + 1);
            // With block size 4 the cursor moves 7 bytes onto the terminator; this loop skips any
            // extra sub-blocks, and the increment below steps past the 0.
            while (GIFDataBytes[CurByteIndex] != 0)
            {
                CurByteIndex += (GIFDataBytes[CurByteIndex] + 1);
            }
            CurByteIndex++;
            //一直读到0X00，并+1返回
            return CurByteIndex;
        }

        //Graphic rendering block
        //   ——>  Table based image
        //Image descriptor(定義的主要圖片)
        //   ——>  Local color table(如果有定義就會使用)
        //Table based image data(image internal algorithm)
        private int ParseGraphicBlock()
        {
            //left、top、width、height用于定位每一帧在canvas的位置
            GIFFrameBuffer.Left = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 1);
            GIFFrameBuffer.Top = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 3);
            // The frame Image is sized to the descriptor's width and height, so each frame covers
            // only its own rectangle.
            GIFFrameBuffer.Width = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 5);
            GIFFrameBuffer.Height = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 7);
            // A frame larger than the logical screen widens ImageWidth or ImageHeight to fit it.
            if (GIFFrameBuffer.Width > ImageWidth)
            {
                ImageWidth = (int)GIFFrameBuffer.Width;
            }
            if (GIFFrameBuffer.Height > ImageHeight)
            {
                ImageHeight = (int)GIFFrameBuffer.Height;
            }

            //前面是9个byte的标识符，所以要+9
            CurByteIndex += 9;
            // After the 9 bytes of separator, left, top, width and height, the cursor is on the
            // descriptor's packed byte.
            byte packedByte = (byte)GIFDataBytes[CurByteIndex];
            if ((packedByte & 0x80) > 0)
            {
                int lengthOfLocalColorTable = (packedByte & 0x7);
                //+1是为了把标识的0转换为2的一次方，4是100，2的二次方，8是1000,2的3次方，所以是1+
                //*3是因为色彩的颜色是3的倍数，3个颜色为一组
                lengthOfLocalColorTable = (int)Math.Pow(2, lengthOfLocalColorTable + 1) * 3;
                // This leaves the cursor on the last byte of the table; the first increment below
                // then reaches the LZW code size byte.
                CurByteIndex += lengthOfLocalColorTable;
            }
            //这个byte是Lzw算法的minimum code size，表明算法使用的图片库的大小，我们不需要任何处理，但是需要加到下标上
            CurByteIndex++;
            // The cursor is now on the first data sub-block's length byte.
            CurByteIndex++;
            //循环读数据块直到0字节
            while (GIFDataBytes[CurByteIndex] != 0)
            {
                // Jumps over the sub-block's data, then the increment below moves onto the next
                // length byte; a length of 0 ends the image data.
                CurByteIndex += GIFDataBytes[CurByteIndex];
                CurByteIndex++;
            }
            //读到0字节后还要加1个下标，才是一个完整的graphic block
            CurByteIndex++;
            return CurByteIndex;
        }

        //解析Extensions blocks内容
        //BYTE              Contents
        //0                 扩展標識符0x21
        //1                 扩展的类型
        //2                 块的长度，不包括标识和块终结符
        //3 to (weshapes-1) 块的数据
        private int ParseExtensionBlock()
        {
            //这部份是用来确定循环播放的次数
            int blockLength = GIFDataBytes[CurByteIndex + 2];
            // Skips the label, the size byte and the first sub-block's data, leaving the cursor on
            // the next sub-block's length byte.
            CurByteIndex += (blockLength + 2 + 1);
            //有一些其他类型的扩展块，但用处不大，所以直接跳过
            if ((GIFDataBytes[CurByteIndex + 1] == 0xFF) && blockLength > 10 && System.Text.Encoding.ASCII.GetString(GIFDataBytes, CurByteIndex + 3, 8).Equals("NETSCAPE"))
            {
                NumberOfLoops = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 16);
                //循环播放次数，-1，为了能够填入WPF中BitmapLoops的int值，负数：单次播放 0：循环播放 正值：循环播放次数
                if (NumberOfLoops > 0)
                {
                    NumberOfLoops++;
                }
            }
            // Remaining sub-blocks are skipped by their length bytes until the 0 terminator, which
            // the increment below steps past.
            while (GIFDataBytes[CurByteIndex] != 0)
            {
                CurByteIndex += (GIFDataBytes[CurByteIndex] + 1);
            }
            CurByteIndex++;
            return CurByteIndex;
        }

        /// <summary>
        /// Each tick reveals one frame and schedules the next with that frame's delay; once the
        /// frames run out, it either rewinds or leaves the timer stopped.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // 定时器停止，等待下一个GIF动画帧的循环
            _DispatcherTimer.Stop();
            // Revealed frames are never hidden one by one, so frames stack up on the canvas until
            // a rewind.
            if (CurFrameIndex < FramesCounts)
            {
                TargetCanvas.Children[CurFrameIndex].Visibility = Visibility.Visible;
                //最小延迟10毫秒
                int delayTime = ((TargetCanvas.Children[CurFrameIndex] as GIFFrame).DelayTime <= 10) ? 10 : (TargetCanvas.Children[CurFrameIndex] as GIFFrame).DelayTime;
                // Frame delays at or below 10 are raised to 10 ms: a stored 0 plays at 10 ms, and
                // 80 plays at 80 ms.
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, delayTime);
                _DispatcherTimer.Start();
                CurFrameIndex++;
            }
            else if(Enforce||AutoRepeat)
            {
                // Rewinding keeps frame 0 visible and hides the rest; without Enforce or
                // AutoRepeat the timer stays stopped with the last frame on top.
                Enforce = false;
                // Starts at 1 so frame 0 stays visible as the base while the animation restarts.
                for (int i = 1; i < FramesCounts; i++)
                {
                    TargetCanvas.Children[i].Visibility = Visibility.Hidden;
                }
                // A zero interval restarts at once, and the next tick reveals frame 0 over it.
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                _DispatcherTimer.Start();
                CurFrameIndex = 0;
                
            }

        }
    }
}
