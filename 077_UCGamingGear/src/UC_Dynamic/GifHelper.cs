/*
 * Plays a GIF from a file path on a WPF Canvas in two ways at once. A looping MediaElement plays
 * the file, and the raw bytes are walked block by block, adding one hidden GIFFrame per image
 * descriptor with its decoded bitmap, offset and scaled delay. The parse cursor CurByteIndex is
 * threaded through the block parsers, each of which returns the next block's offset or -1 at the
 * trailer. CurFrameIndex first counts frames during parsing, then marks the next frame to reveal.
 * ParseGIFData creates the DispatcherTimer, so Start and Stop affect playback only after a
 * SetGIFAnimation call has parsed a file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.IO;

namespace UC_Dynamic
{
    /// <summary>
    /// Represents one frame of a GIF, known as an
    /// Image Descriptor in the GIF file format. It is shown
    /// as an image and keeps the frame's position and timing.
    /// </summary>
    public class GIFFrame : Image
    {
        /// <summary>
        /// Left position of this frame.
        /// </summary>
        public int Left;

        /// <summary>
        /// Top position of this frame.
        /// </summary>
        public int Top;

        /// <summary>
        /// Disposal method for this frame.
        /// </summary>
        public int DisposalMethod;

        /// <summary>
        /// Delay time in milliseconds.
        /// </summary>
        public int DelayTime;
    }

    /// <summary>
    /// 根据输入的ResourceUri信息解析出GIF图像并播放。
    /// </summary>
    public class CGIFParse
    {

        /// <summary>
        /// Created once in ParseGIFData with Render priority. Its Tick reveals frames and
        /// reschedules itself with each frame's delay.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _DispatcherTimer = null;
        private GifBitmapDecoder _GifBitmapDecoder = null;
        /// <summary>
        /// Whole file copy that the block parsers index. CurByteIndex is the cursor into it.
        /// </summary>
        private Byte[] GIFDataBytes = null;
        private Int32 CurByteIndex = 0;
        /// <summary>
        /// While parsing, the count of image descriptors seen, used to pick the matching decoder
        /// frame. During playback, the next frame to show.
        /// </summary>
        private Int32 CurFrameIndex = 0;
        /// <summary>
        /// Set from the decoder's frame count. Read through FramesCounts, which returns -1 before
        /// any decoder exists.
        /// </summary>
        public Int32 _FramesCounts = 0;
        public Double ImageWidth = 0;                   // 动画图像的宽度
        public Double ImageHeight = 0;                  // 动画图像的高度
        private GIFFrame GIFFrameBuffer = null;         // 帧缓冲

        private Canvas TargetCanvas = null;             //显示图片的Canvas对象
        System.Windows.Controls.MediaElement _media = new System.Windows.Controls.MediaElement();

        /// <summary>
        /// Set from a NETSCAPE application extension. A positive count is stored plus one.
        /// </summary>
        private Int32 NumberOfLoops = -1;               // 循环播放次数
        private Boolean AutoStart = false;              // 是否启动时立即播放
        private Boolean AutoRepeat = false;             // 播放到最后一帧后是否自动重新播放

        /// <summary>
        /// Set by Start so that one restart happens at the end of the frames even when AutoRepeat
        /// is false.
        /// </summary>
        private Boolean Enforce = false;                // 动画播放第一次循环强制标记

        /// <summary>
        /// Multiplier turning the GIF delay field into timer milliseconds. With the default 10, a
        /// field of 5 gives 50 ms.
        /// </summary>
        private int SetDelayTime = 10;                  // 设置动画速度

        // <param name="ResourceUri">图像资源的URI：绝对路径或相对于starup project的相对路径</para>
        // <para name="TargetCanvas">显示GIF图像的Canvas控件</para>
        // <para name="AutoStart">是否启动时立即播放</para>
        // <para name="AutoRepeat">播放到最后一帧后是否自动重新播放</para>
        // </param>
        /// <summary>设置GIF图像动画（播放GIF动画方法入口），可以使用静态GIF,动态GIF以及循环或非循环。</summary> 
        public Boolean SetGIFAnimation(String ResourceUri, Canvas TargetCanvas, Boolean AutoStart = false, Boolean AutoRepeat = false, int delay = 10)
        {
            CurFrameIndex = 0;              //初始化当前帧

            SetDelayTime = delay;

            // The MediaElement plays the same file in Manual mode. MediaEnded rewinds it so that
            // it loops.
            _media.Source = new Uri(ResourceUri, UriKind.RelativeOrAbsolute);
            _media.LoadedBehavior = MediaState.Manual;
            _media.MediaEnded += _media_MediaEnded;
            _media.Play();

            System.IO.Stream imageStreamSource = new System.IO.FileStream(ResourceUri, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            if (imageStreamSource != null)
            {
                this.TargetCanvas = TargetCanvas;         //保存目标Canvas对象
                this.AutoStart = AutoStart;               //保存循环设置值
                this.AutoRepeat = AutoRepeat;

                // Sized to the canvas as it is now, before ParseGIFData resizes the canvas to the
                // GIF's logical screen.
                _media.Width = TargetCanvas.Width;
                _media.Height = TargetCanvas.Height;
                // Canvas挂载媒体控件
                TargetCanvas.Children.Add(_media);

                // 读取图像数据源 
                _GifBitmapDecoder = new GifBitmapDecoder(imageStreamSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);

                // 取得每一个图像文件
                _FramesCounts = _GifBitmapDecoder.Frames.Count;

                // 读取GIF文件中所有的字节
                int iGIFSize = (int)imageStreamSource.Length;

                // An empty file skips parsing entirely, leaving the canvas with only the media
                // element.
                if (iGIFSize > 0)
                {
                    try
                    {
                        using (System.IO.BinaryReader br = new System.IO.BinaryReader(imageStreamSource))
                        {
                            // The decoder was created with OnLoad and has already consumed the
                            // stream, so the stream is rewound before the raw bytes are copied.
                            br.BaseStream.Position = 0;
                            GIFDataBytes = br.ReadBytes((int)br.BaseStream.Length);
                            imageStreamSource.Close();
                            imageStreamSource.Dispose();

                            // Parsing runs inside the try, so the exception ParseBlockData throws
                            // on an unknown block byte lands in the catch, which closes the stream
                            // and returns false.
                            ParseGIFData();                     //对读取的数据进行解析                              
                        }
                    }
                    catch (Exception)
                    {
                        imageStreamSource.Close();
                        imageStreamSource.Dispose();

                        return false;
                    }
                }

            }

            return false;
        }

        private void _media_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinds to 1 ms and plays again, so the media element repeats without stopping.
            _media.Position = TimeSpan.FromMilliseconds(1);
            _media.Play();
        }

        /// <summary>
        /// Holds the file open after SetGIFAnimation_out returns, because that decoder uses the
        /// Default cache option. Stop closes it.
        /// </summary>
        System.IO.Stream imageStreamSourceout;
        public Boolean SetGIFAnimation_out(String ResourceUri, Canvas TargetCanvas, Boolean AutoStart = false, Boolean AutoRepeat = false)
        {

            // FileShare.Read lets the second FileStream below open the same file while this one
            // stays open.
            imageStreamSourceout = new System.IO.FileStream(ResourceUri, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.Read);

            if (imageStreamSourceout != null)
            {
                this.TargetCanvas = TargetCanvas;         //保存目标Canvas对象
                this.AutoStart = AutoStart;               //保存循环设置值
                this.AutoRepeat = AutoRepeat;

                // 读取图像数据源 
                _GifBitmapDecoder = new GifBitmapDecoder(imageStreamSourceout, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);


                // 取得每一个图像文件
                _FramesCounts = _GifBitmapDecoder.Frames.Count;

                // 读取GIF文件中所有的字节
                int iGIFSize = (int)imageStreamSourceout.Length;

                if (iGIFSize > 0)
                {
                    try
                    {

                        // Raw bytes come from a separate stream so that the decoder's stream
                        // position is left alone. Any failure here is swallowed, leaving parsing
                        // incomplete.
                        System.IO.FileStream fs = new System.IO.FileStream(ResourceUri, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        using (System.IO.BinaryReader br = new System.IO.BinaryReader(fs, new System.Text.ASCIIEncoding()))
                        {
                            // Reads as many bytes as the first stream's length.
                            GIFDataBytes = br.ReadBytes(iGIFSize);

                            ParseGIFData();                     //对读取的数据进行解析                              

                        }
                        fs.Close();
                        fs.Dispose();
                    }
                    catch
                    {
                    }
                }

            }

            return false;
        }




        /// <summary>
        /// 取得图像的帧数。
        /// </summary>
        public Int32 FramesCounts
        {
            get
            {
                if (_GifBitmapDecoder == null)
                    return -1;
                else
                    return _FramesCounts;
            }
        }

        /// <summary>
        /// 启动强行播放GIF动画。(用于NumberOfLoops=0,AutoStart=False时,强迫启动播放)
        /// </summary>
        public void Start()
        {
            if (_DispatcherTimer != null)
            {
                // Setting the index to the frame count makes the next tick take its end branch.
                // There, Enforce forces the reset that hides frames and starts again from frame 0.
                CurFrameIndex = FramesCounts;         //强行播放GIF动画
                Enforce = true;
                _DispatcherTimer.Stop();
                _DispatcherTimer.Start();
            }
        }

        /// <summary>
        /// 停止播放GIF动画。
        /// </summary>
        public void Stop()
        {
            // Stopping the timer freezes whichever frames are visible. The file held open by
            // SetGIFAnimation_out is released as well.
            if (_DispatcherTimer != null)
                _DispatcherTimer.Stop();

            try
            {
                if (imageStreamSourceout != null)
                {
                    imageStreamSourceout.Close();
                    imageStreamSourceout.Dispose();
                }


            }
            catch
            {

            }
        }
        /// <summary>
        /// 解析GIF文件中的数据。
        /// </summary>
        private Boolean ParseGIFData()
        {
            // GIF Header
            String Header = System.Text.Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
            // The cursor moves past the 6-byte signature, so the Logical Screen Descriptor starts
            // at offset 6.
            CurByteIndex = 6;

            if (Header.Equals("GIF87a") || Header.Equals("GIF89a"))
            {
                // Prepare to read first imaged block.

                GIFFrameBuffer = new GIFFrame();

                // Logical Screen Descriptor
                ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);     // Logic Screen Width    Width
                ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2); // Logic Screen Height   Height

                // The packed byte's top bit flags a global colour table, and its low three bits
                // encode that table's size.
                byte logicalScreenDescriptorPackedField = GIFDataBytes[CurByteIndex + 4];
                Boolean GlobalColorTableExists = ((logicalScreenDescriptorPackedField & 0x80) > 0);

                // The 7 bytes are width 2, height 2, packed field 1, background colour index 1 and
                // pixel aspect ratio 1.
                CurByteIndex += 7;  // Skip first 7 bytes of header

                if (GlobalColorTableExists)
                {
                    // Size of Global Color Table -> Pow( 2, ( # & 7 ) + 1 ) * 3 = size in bytes.
                    int colorTableSize = (logicalScreenDescriptorPackedField & 0x07);
                    // For example, low bits of 7 give 2^8 = 256 entries, times 3 bytes of RGB =
                    // 768 bytes skipped.
                    colorTableSize = ((int)Math.Pow(2, colorTableSize + 1)) * 3;
                    // Skip Global Color Table
                    CurByteIndex += colorTableSize;
                }

                // Each call handles one block and moves the cursor. Image descriptors also add a
                // frame to the canvas, and -1 (the trailer) ends the loop.
                while (CurByteIndex != -1)
                {
                    CurByteIndex = ParseBlockData();
                }


                // The first decoded frame fills the background, so the image shows before the
                // timer reveals any frame.
                TargetCanvas.Background = new ImageBrush(_GifBitmapDecoder.Frames[0]);   //用背景图像填充Canvas的背景
                // The canvas takes the overall GIF size; its first child may be the media element.
                TargetCanvas.Width = ImageWidth;
                TargetCanvas.Height = ImageHeight;

                // Reset after parsing used it as a counter, so playback begins at frame 0.
                CurFrameIndex = 0;
                // The timer and its Tick handler are created only once, so loading again does not
                // attach a second handler.
                if (_DispatcherTimer == null)
                {
                    _DispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Render);
                    _DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                }
                // A zero interval makes the first tick, and so the first frame, come at once after
                // Start.
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);

                if (AutoStart)
                    _DispatcherTimer.Start();

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Parses the same way as ParseGIFData. It differs in sizing the canvas from its first
        /// child read as an Image, and in always creating a new timer.
        /// </summary>
        private Boolean ParseGIFData_m()
        {
            // GIF Header
            String Header = System.Text.Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
            CurByteIndex = 6;

            if (Header.Equals("GIF87a") || Header.Equals("GIF89a"))
            {
                // Prepare to read first imaged block.

                GIFFrameBuffer = new GIFFrame();

                // Logical Screen Descriptor
                ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);     // Logic Screen Width    Width
                ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2); // Logic Screen Height   Height

                byte logicalScreenDescriptorPackedField = GIFDataBytes[CurByteIndex + 4];
                Boolean GlobalColorTableExists = ((logicalScreenDescriptorPackedField & 0x80) > 0);

                CurByteIndex += 7;  // Skip first 7 bytes of header

                if (GlobalColorTableExists)
                {
                    // Size of Global Color Table -> Pow( 2, ( # & 7 ) + 1 ) * 3 = size in bytes.
                    int colorTableSize = (logicalScreenDescriptorPackedField & 0x07);
                    colorTableSize = ((int)Math.Pow(2, colorTableSize + 1)) * 3;
                    // Skip Global Color Table
                    CurByteIndex += colorTableSize;
                }

                while (CurByteIndex != -1)
                {
                    CurByteIndex = ParseBlockData();
                }


                TargetCanvas.Background = new ImageBrush(_GifBitmapDecoder.Frames[0]);   //用背景图像填充Canvas的背景
                TargetCanvas.Width = (TargetCanvas.Children[0] as Image).Width;
                TargetCanvas.Height = (TargetCanvas.Children[0] as Image).Height;

                CurFrameIndex = 0;
                _DispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Render);
                _DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);

                if (AutoStart)
                    _DispatcherTimer.Start();

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 解析GIF文件中的数据。
        /// </summary>
        private int ParseBlockData()
        {
            // The byte at the cursor selects the block type.
            switch (GIFDataBytes[CurByteIndex])
            {
                case 0X21: // Extension Introducer.  
                    // The byte after the 0x21 introducer is the extension label.
                    if (GIFDataBytes[CurByteIndex + 1] == 0xF9) // Graphic Control Extension.   
                        return ParseGraphicControlExtension();
                    else
                        return ParseExtensionBlock();

                case 0x2C: // Image Descriptor.       
                    ParseGraphicBlock();                    // 处理一帧图像数据

                    // The nth image descriptor is paired with decoder frame n, so this relies on
                    // the decoder keeping file order.
                    GIFFrameBuffer.Source = _GifBitmapDecoder.Frames[CurFrameIndex];

                    // The margin places the frame inside the canvas at its GIF left and top
                    // offsets.
                    GIFFrameBuffer.Margin = new Thickness(GIFFrameBuffer.Left, GIFFrameBuffer.Top, 0, 0);
                    // Frames start hidden and are made visible one by one by the timer tick.
                    GIFFrameBuffer.Visibility = Visibility.Hidden;
                    TargetCanvas.Children.Add(GIFFrameBuffer);
                    CurFrameIndex++;

                    // A fresh buffer receives the values of the next Graphic Control Extension,
                    // which comes before the image descriptor it applies to.
                    GIFFrameBuffer = new GIFFrame();

                    return CurByteIndex;

                case 0x3B: // GIF file terminator.
                    return -1;
            }

            throw new Exception("GIF format incorrect: missing graphic block or special-purpose block. ");
        }

        /// <summary>
        /// 处理GIF文件中的图形控制扩展数据。
        /// </summary>
        private int ParseGraphicControlExtension()
        {
            // The block size sits after the introducer and label. The packed field and the delay
            // follow it.
            int blockSize = GIFDataBytes[CurByteIndex + 2];

            byte packedField = GIFDataBytes[CurByteIndex + 3];
            // Disposal occupies bits 2 to 4. For example, a packed value of 0x09 masks to 0x08,
            // which shifts to 2.
            GIFFrameBuffer.DisposalMethod = (packedField & 0x1C) >> 2;
            // The delay is the 16-bit value after the packed field. For example, a field of 10
            // with SetDelayTime 10 gives 100 ms.
            GIFFrameBuffer.DelayTime = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 4) * SetDelayTime;       // real delay time in milliseconds


            // Skips the introducer and label (2), the size byte (1) and the block data (blockSize),
            // landing on the sub-block chain.
            CurByteIndex += blockSize + 2 + 1;

            // Each sub-block is a length byte plus that many bytes. The chain ends at a zero
            // length byte, which the increment below steps past.
            while (GIFDataBytes[CurByteIndex] != 0)
                CurByteIndex += GIFDataBytes[CurByteIndex] + 1;

            CurByteIndex++;

            return CurByteIndex;
        }

        /// <summary>
        /// 处理GIF文件中的图形数据。
        /// </summary>
        private int ParseGraphicBlock()
        {
            // The fields follow the 0x2C separator: left at +1, top at +3, width at +5, height at
            // +7, each 16 bits.
            GIFFrameBuffer.Left = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 1);         // Image Left position
            GIFFrameBuffer.Top = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 3);          // Image Top position
            GIFFrameBuffer.Width = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 5);// Image Width
            GIFFrameBuffer.Height = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 7);   // Image Height

            // A frame larger than the logical screen widens the recorded size, and the canvas is
            // later set to that size.
            if (GIFFrameBuffer.Width > ImageWidth)
                ImageWidth = GIFFrameBuffer.Width;
            if (GIFFrameBuffer.Height > ImageHeight)
                ImageHeight = GIFFrameBuffer.Height;


            // The cursor now rests on the descriptor's packed field, 9 bytes past the separator.
            CurByteIndex += 9;

            byte imageDescriptorPackedField = GIFDataBytes[CurByteIndex];
            Boolean LocalColorTableExists = (imageDescriptorPackedField & 0x80) > 0;   // Have Local Color Table?

            if (LocalColorTableExists)
            {
                // Size of Local Color Table -> Pow( 2, ( # & 7 ) + 1 ) * 3 = size in bytes.
                int colorTableSize = (imageDescriptorPackedField & 0x07);
                // The cursor then lands on the table's last byte, so the first increment below
                // steps past the table, or past the packed field when there is no table.
                colorTableSize = ((int)Math.Pow(2, colorTableSize + 1)) * 3;
                // Skip Local Color Table
                CurByteIndex += colorTableSize;
            }
            CurByteIndex++;
            // Steps past the LZW minimum code size byte onto the first image data sub-block
            // length.
            CurByteIndex++;
            // Skips the image data sub-blocks. For example, a length of 255 at index i moves the
            // cursor to i + 256, the next length byte.
            while (GIFDataBytes[CurByteIndex] != 0)
            {
                CurByteIndex += GIFDataBytes[CurByteIndex];
                CurByteIndex++;
            }
            // Steps past the zero terminator, so the cursor is on the next block.
            CurByteIndex++;

            return CurByteIndex;
        }

        /// <summary>
        /// 处理GIF文件中的扩展数据。
        /// </summary>
        private int ParseExtensionBlock()
        {
            int blockSize = GIFDataBytes[CurByteIndex + 2];

            // Moves past the introducer, the label, the size byte and the fixed data, to the first
            // sub-block length.
            CurByteIndex += blockSize + 2 + 1;

            if (GIFDataBytes[CurByteIndex + 1] == 0xFF && blockSize > 0x0A)
            {
                string AppID = System.Text.Encoding.ASCII.GetString(GIFDataBytes, CurByteIndex + 3, 8);
                if (AppID.Equals("NETSCAPE"))
                {
                    NumberOfLoops = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 16);

                    // A loop count of zero is kept as zero, while any positive count is stored
                    // plus one.
                    if (NumberOfLoops > 0)
                        NumberOfLoops++;
                }
            }



            // Skips the remaining sub-blocks as in the Graphic Control Extension, then steps past
            // the terminator.
            while (GIFDataBytes[CurByteIndex] != 0)
                CurByteIndex += Convert.ToInt32((GIFDataBytes[CurByteIndex])) + 1;

            CurByteIndex++;

            return CurByteIndex;
        }

        /// <summary>
        /// 实现对动态的GIF播放控制功能。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped so that the new interval takes effect when it is restarted
            // below.
            _DispatcherTimer.Stop();
            // The frames follow the media element when SetGIFAnimation added it to the canvas.
            int first = TargetCanvas.Children.IndexOf(_media) + 1;
            if (CurFrameIndex < FramesCounts)
            {
                // Frames are only made visible here, so each frame is drawn over earlier ones.
                // DisposalMethod is not read in this method.
                TargetCanvas.Children[first + CurFrameIndex].Visibility = Visibility.Visible;
                // Delays of 10 ms or less become 10 ms. For example, a delay field of 0 gives 0
                // ms, which is raised to 10.
                int frameDelay = ((TargetCanvas.Children[first + CurFrameIndex] as GIFFrame).DelayTime <= 10) ? 10 : (TargetCanvas.Children[first + CurFrameIndex] as GIFFrame).DelayTime;
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, frameDelay);
                _DispatcherTimer.Start();
                CurFrameIndex += 1;
            }
            else
            {
                // Without Enforce or AutoRepeat the timer stays stopped, and all frames remain
                // shown.
                if (Enforce || AutoRepeat)
                {
                    Enforce = false;
                    // Hides every frame except the first, since the loop starts at first + 1.
                    // Frame 0 stays visible beneath the next pass.
                    for (int i = first + 1; i < first + FramesCounts; i++)
                        TargetCanvas.Children[i].Visibility = Visibility.Hidden;

                    // A zero interval restarts from frame 0 on the next dispatcher pass.
                    _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                    _DispatcherTimer.Start();
                    CurFrameIndex = 0;
                }
            }
        }
    }
}
