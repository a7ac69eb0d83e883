/*
 * Plays an animated GIF on a WPF Canvas by walking the file's bytes itself and pairing each image
 * descriptor it finds with the matching frame from a GifBitmapDecoder. SetGIFAnimation or
 * SetGIFAnimation_out loads the file into a byte array and into the decoder. ParseGIFData then
 * moves a shared byte cursor through the header, the color tables and each block, and adds one
 * hidden GIFFrame child to the canvas per image. A DispatcherTimer reveals those children one by
 * one, each for its own delay, and hides them again on wrap when a replay is asked for.
 * SetGIFAnimation also loops the same file through a MediaElement placed on the canvas ahead of
 * the frames.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_DYNAMIC_DASHBOARD
{
    using System;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using System.IO;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Threading;
    using System.ComponentModel.Design;
    using System.Drawing.Imaging;

    /// <summary>
    ///GIF Image Analysis
    /// </summary>
    public class CGIFParse
    {
        private DispatcherTimer _DispatcherTimer;                       ///Controlling GIF animation rhythm 
        private GifBitmapDecoder _GifBitmapDecoder;                     ///GIF image decoding 
        private byte[] GIFDataBytes;                                    ///GIF image data 
        /// <summary>
        /// Each parse method starts at this offset and leaves it on the first byte of the next
        /// block.
        /// </summary>
        private int CurByteIndex;                                       ///Pointer to the current read position of the GIF data
        /// <summary>
        /// Used twice: while parsing, it is the index of the decoder frame for the next image
        /// descriptor; during playback, it is the offset of the next canvas child to show.
        /// </summary>
        private int CurFrameIndex;                                      ///Current frame 
        public int _FramesCounts;                                       ///Total Frames 
        public double ImageWidth;                                       ///Overall Gif width 
        public double ImageHeight;                                      ///Overall Gif height
        private GIFFrame GIFFrameBuffer;                                ///Read the Frame of the current frame
        private Canvas TargetCanvas;                                    ///Target image control 
        private bool AutoStart;                                         ///Auto start
        private bool AutoRepeat;                                        ///Auto Replay
        /// <summary>
        /// Set by Start so that the next wrap of the frame sequence replays once even when
        /// AutoRepeat is off; the timer handler clears it when it does that replay.
        /// </summary>
        private bool Enforce = false;
        int NumberOfLoops = -1;            ///Number of cycles, -1 = infinity
        int SetDelayTime = 10;              ///Delay per frame

        /// <summary>
        /// Set up GIF animated playback 
        /// </summary>
        public bool SetGIFAnimation(string ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false, int delay = 10)
        {
            // Must be zero before parsing, because ParseBlockData uses this index to pick decoder
            // frames.
            CurFrameIndex = 0;
            SetDelayTime = delay;
            _media.Source = new Uri(ResourceUri, UriKind.RelativeOrAbsolute);
            _media.LoadedBehavior = MediaState.Manual;
            _media.MediaEnded += new RoutedEventHandler(_media_MediaEnded);
            _media.Play();
            // The value is opened directly as a file, so ResourceUri must be a file-system path;
            // failures opening it or building the decoder reach the caller, since these steps sit
            // outside the try.
            FileStream fs = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read);
            if (fs != null)
            {
                this.TargetCanvas = TargetCanvas;
                this.AutoStart = AutoStart;
                this.AutoRepeat = AutoRepeat;
                _media.Width = TargetCanvas.Width;
                _media.Height = TargetCanvas.Height;
                // The check stops a second call with the same canvas from adding the MediaElement
                // twice; the frames added later sit after it, and the timer handler relies on that
                // order.
                if (!TargetCanvas.Children.Contains(_media))
                    TargetCanvas.Children.Add(_media);
                _GifBitmapDecoder = new GifBitmapDecoder(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);           //Converted to system images, data saved
                // ParseBlockData indexes the decoder's frames by how many image descriptors it has
                // met, so each descriptor in the bytes needs a decoded frame.
                _FramesCounts = _GifBitmapDecoder.Frames.Count;
                if ((int)fs.Length > 0)
                {
                    try
                    {
                        //Parse Images
                        using (BinaryReader Reader = new BinaryReader(fs))
                        {
                            // The decoder has read from this same stream, so the position is reset
                            // before the whole file is copied.
                            Reader.BaseStream.Position = 0;
                            GIFDataBytes = Reader.ReadBytes((int)Reader.BaseStream.Length);
                            fs.Close();
                            fs.Dispose();
                            // The walk reads the byte copy and the decoder's frames, cached on
                            // load, so the file can be closed at this point.
                            ParseGIFData();
                        }
                    }
                    catch (Exception)
                    {
                        // A failed parse, including the exception ParseBlockData throws for an
                        // unknown block byte, is swallowed here; frames added before the failure
                        // stay on the canvas.
                        fs.Close();
                        fs.Dispose();
                    }
                }
            }
            // The result is false on every path, whether or not parsing succeeded.
            return false;
        }

        readonly MediaElement _media = new MediaElement();

        void _media_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Restarting 1 ms into the media after it ends keeps the MediaElement looping.
            _media.Position = TimeSpan.FromMilliseconds(1);
            _media.Play();
        }

        Stream imageStreamSourceout;
        /// <summary>
        /// Set up GIF animated playback 
        /// </summary>
        public bool SetGIFAnimation_out(string ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false)
        {
            // The stream is kept in a field and left open while the decoder, built with the
            // Default cache option, may still read from it; Stop closes it.
            imageStreamSourceout = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read, FileShare.Read);
            if (imageStreamSourceout != null)
            {
                // This variant does not add the MediaElement, so the timer handler finds no
                // MediaElement and counts frames from child index 0.
                this.TargetCanvas = TargetCanvas;
                this.AutoStart = AutoStart;
                this.AutoRepeat = AutoRepeat;
                _GifBitmapDecoder = new GifBitmapDecoder(imageStreamSourceout, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);           //Converted to system images, data saved
                _FramesCounts = _GifBitmapDecoder.Frames.Count;
                int streamLength = (int)imageStreamSourceout.Length;
                if (streamLength > 0)
                {
                    try
                    {
                        //Parse Images
                        FileStream fs = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read);
                        using (BinaryReader Reader = new BinaryReader(fs, new ASCIIEncoding()))
                        {
                            GIFDataBytes = Reader.ReadBytes(streamLength);
                            ParseGIFData();
                        }
                        fs.Close();
                        fs.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return false;
        }

        /// <summary> Get Frames of GIF Images
        /// </summary>
        public int FramesCounts
        {
            get
            {
                // Returns -1 until a load has built a decoder, and the decoder's frame count after
                // that.
                return _GifBitmapDecoder == null ? -1 : _FramesCounts;
            }
        }

        /// <summary>
        /// Start GIF playback 
        /// </summary>
        public void Start()
        {
            if (_DispatcherTimer != null)
            {
                // Moving the index to the end makes the next tick take the wrap branch, where
                // Enforce forces a reset and a replay from the first frame. Nothing happens if no
                // parse has created the timer.
                CurFrameIndex = this.FramesCounts;
                Enforce = true;
                _DispatcherTimer.Stop();
                _DispatcherTimer.Start();
            }
        }
        /// <summary>
        /// Stop GIF playback 
        /// </summary>
        public void Stop()
        {
            if (_DispatcherTimer != null)
                _DispatcherTimer.Stop();
            try
            {
                // Only the stream opened by SetGIFAnimation_out is closed here, and any error
                // while closing is ignored.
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
        /// Parse GIF data frame-by-frame and saving it into a GIFFrame object. After reading, it is converted into a ImageSource image to achieve animation
        /// </summary>
        private bool ParseGIFData()
        {
            // The first six bytes are the signature; a file shorter than six bytes makes GetString
            // throw, which reaches the caller's try.
            string str = System.Text.Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
            CurByteIndex = 6;
            if (str.Equals("GIF87a") || str.Equals("GIF89a"))
            {
                GIFFrameBuffer = new GIFFrame();
                // Width and height are 16-bit fields at bytes 6 to 9, read with BitConverter in
                // the machine's byte order, which matches the file's little-endian layout on
                // little-endian hardware.
                this.ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);
                this.ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2);
                byte logicalScreenDescriptorPackedField = GIFDataBytes[CurByteIndex + 4];
                // The top bit of the packed byte at offset 10 flags a global color table.
                int globalColorTableUseFlag = (logicalScreenDescriptorPackedField & 0x80) > 0 ? 1 : 0;
                // Skips the seven-byte logical screen descriptor, which puts the cursor at 13.
                CurByteIndex += 7;
                if (globalColorTableUseFlag == 1)
                {
                    int globalColorTablesize = logicalScreenDescriptorPackedField & 0x07;
                    // The low three bits N give 2^(N+1) RGB entries of three bytes each. For
                    // example, N = 7 gives 256 entries and 768 bytes, so the cursor moves from 13
                    // to 781.
                    globalColorTablesize = (int)Math.Pow(2, globalColorTablesize + 1) * 3;
                    CurByteIndex += globalColorTablesize;
                }
                // Each call handles one block and returns the next offset; the trailer returns -1,
                // which ends the loop and leaves the cursor at -1.
                while ((CurByteIndex = ParseBlockData()) != -1)
                {
                }
                // The first frame becomes the background so something shows before the first tick;
                // the canvas takes the logical size, widened by any larger frame met during the
                // walk.
                TargetCanvas.Background = new ImageBrush(_GifBitmapDecoder.Frames[0]);
                TargetCanvas.Width = ImageWidth;
                TargetCanvas.Height = ImageHeight;
                CurFrameIndex = 0;
                // The timer is created once and reused by later parses, so repeated loads do not
                // attach more tick handlers.
                if (_DispatcherTimer == null)
                {
                    _DispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
                    _DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                }
                // A zero interval makes the first tick come as soon as the dispatcher runs at
                // Render priority.
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                if (AutoStart == true)
                    _DispatcherTimer.Start();   //Start the stream
                return true;
            }
            else
            {
                // Any other signature returns false without touching the canvas or the timer.
                return false;
            }
        }

        /// <summary>
        /// Performs the same walk as ParseGIFData, but takes the canvas size from its first child,
        /// which must be an Image, and builds a new timer on each call.
        /// </summary>
        private bool ParseGIFData_m()
        {
            string str = System.Text.Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
            CurByteIndex = 6;
            if (str.Equals("GIF87a") || str.Equals("GIF89a"))
            {
                GIFFrameBuffer = new GIFFrame();
                this.ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);
                this.ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2);
                byte logicalScreenDescriptorPackedField = GIFDataBytes[CurByteIndex + 4];
                int globalColorTableUseFlag = (logicalScreenDescriptorPackedField & 0x80) > 0 ? 1 : 0;
                CurByteIndex += 7;
                if (globalColorTableUseFlag == 1)
                {
                    int globalColorTablesize = logicalScreenDescriptorPackedField & 0x07;
                    globalColorTablesize = (int)Math.Pow(2, globalColorTablesize + 1) * 3;
                    CurByteIndex += globalColorTablesize;
                }
                while ((CurByteIndex = ParseBlockData()) != -1)
                {
                }
                TargetCanvas.Background = new ImageBrush(_GifBitmapDecoder.Frames[0]);
                TargetCanvas.Width = (TargetCanvas.Children[0] as Image).Width;
                TargetCanvas.Height = (TargetCanvas.Children[0] as Image).Height;
                CurFrameIndex = 0;
                _DispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
                _DispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
                if (AutoStart == true)
                    _DispatcherTimer.Start();   //Start the stream
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Parse the data macro segment in the GIF and determine the type of data contained in the current segment 
        /// </summary>
        private int ParseBlockData()
        {
            switch (GIFDataBytes[CurByteIndex])
            {
                // 0x21 starts an extension. A second byte of 0xF9 marks a graphic control
                // extension, whose delay and disposal values go into the pending frame buffer.
                case 0x21:
                    //Determine if it is a graphic control extension 
                    if (GIFDataBytes[CurByteIndex + 1] == 0xF9)
                        return ParseGraphicControlExtension();
                    else
                        return ParseExtensionBlock();
                case 0x2C:  //image descriptor.
                    ParseGraphicBlock();
                    //Conversion of a GIF to a ImageSource image
                    GIFFrameBuffer.Source = _GifBitmapDecoder.Frames[CurFrameIndex];
                    GIFFrameBuffer.Margin = new Thickness(GIFFrameBuffer.Left, GIFFrameBuffer.Top, 0, 0);//Position where the image is set
                    GIFFrameBuffer.Visibility = System.Windows.Visibility.Hidden;//Default invisible
                    // Children are added in file order, so later frames draw over earlier ones and
                    // the timer can address them by offset.
                    TargetCanvas.Children.Add(GIFFrameBuffer);
                    CurFrameIndex++;
                    // A fresh buffer means the next extension's values go to the next frame.
                    GIFFrameBuffer = new GIFFrame();
                    return CurByteIndex;
                case 0x3B:  //The end of the file, throughout the analysis is completed
                    return -1;
                default:
                    // Any other byte at a block start ends the walk with this exception.
                    throw new System.Exception("GIF format incorrect: missing graphic block or special-purpose block. ");
            }
        }
        /// <summary>
        /// Parsing GCE Description Extensions (Graphic control extention)
        /// </summary>
        private int ParseGraphicControlExtension()
        {
            //Parse the control extension. Add time delay to the object and set the background color, transparent and other properties
            int blockSize = GIFDataBytes[CurByteIndex + 2];
            // Mask 28 keeps bits 2 to 4 of the packed byte, so a packed value of 0x08 gives
            // disposal method 2.
            byte gCEPackedField = GIFDataBytes[CurByteIndex + 3];
            GIFFrameBuffer.DisposalMethod = (gCEPackedField & 28) >> 2;
            // The delay field counts hundredths of a second, and SetDelayTime (10 by default)
            // scales it to milliseconds: a field of 5 gives 50.
            GIFFrameBuffer.DelayTime = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 4) * SetDelayTime;
            // Skips the introducer, the label, the size byte and the block data; with a block size
            // of 4 the cursor moves 7 bytes and lands on the sub-block terminator.
            CurByteIndex += blockSize + 2 + 1;
            // Any further sub-blocks are skipped by their length bytes until a zero byte, which
            // the next step passes.
            while (GIFDataBytes[CurByteIndex] != 0x00)
            {
                CurByteIndex += GIFDataBytes[CurByteIndex] + 1;
            }
            CurByteIndex++;
            return CurByteIndex;
        }
        /// <summary>
        /// Parse graphic descriptor
        /// </summary>
        private int ParseGraphicBlock()
        {
            // Offsets 1, 3, 5 and 7 after the 0x2C separator hold the frame's left, top, width and
            // height as 16-bit values.
            GIFFrameBuffer.Left = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 1);     //Left and top positions of the Image in the Screen
            GIFFrameBuffer.Top = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 3);
            GIFFrameBuffer.Width = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 5);
            GIFFrameBuffer.Height = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 7);
            // A frame larger than the logical screen enlarges ImageWidth or ImageHeight, which
            // ParseGIFData then applies to the canvas.
            if (GIFFrameBuffer.Width > ImageWidth)
            {
                ImageWidth = GIFFrameBuffer.Width;
            }
            if (GIFFrameBuffer.Height > ImageHeight)
            {
                ImageHeight = GIFFrameBuffer.Height;
            }
            // Moves the cursor onto the packed byte at offset 9.
            CurByteIndex += 9;
            byte imageDescriptorPackedField = GIFDataBytes[CurByteIndex];
            int localColorTableUseFlag = (imageDescriptorPackedField & 0x80) > 0 ? 1 : 0;
            if (localColorTableUseFlag > 0)
            {
                int localColorTableSize = imageDescriptorPackedField & 0x07;
                localColorTableSize = (int)Math.Pow(2, localColorTableSize + 1) * 3;
                CurByteIndex += localColorTableSize;
            }
            // After any local table is skipped, the first increment passes the packed byte and the
            // second passes the LZW minimum code size byte, landing on the first data sub-block
            // length.
            CurByteIndex++;
            CurByteIndex++;
            // Each sub-block is a length L followed by L bytes, so each pass moves L + 1; a zero
            // length ends the image data.
            while (GIFDataBytes[CurByteIndex] != 0x00)
            {
                CurByteIndex += GIFDataBytes[CurByteIndex];
                CurByteIndex++;
            }
            CurByteIndex++;
            return CurByteIndex;
        }
        /// <summary>  Parse Special Purpose Extensions 
        /// </summary>
        private int ParseExtensionBlock()
        {
            // The byte after the introducer and label is the length of the first data block; for
            // an 11-byte application block the cursor advances 14.
            int blockSignatureLength = GIFDataBytes[CurByteIndex + 2];
            CurByteIndex += blockSignatureLength + 2 + 1;
            // Skip Extension data Sub-blocks For Netscape extension
            if (GIFDataBytes[CurByteIndex + 1] == 0xff && blockSignatureLength > 0x0a
                        && System.Text.Encoding.ASCII.GetString(GIFDataBytes, CurByteIndex + 3, 8).Equals("NETSCAPE"))
            {
                NumberOfLoops = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 16);
                if (NumberOfLoops > 0)
                    NumberOfLoops += 1;
            }

            // The remaining sub-blocks are skipped by their length bytes up to the zero
            // terminator.
            while (GIFDataBytes[CurByteIndex] != 0x00)
            {
                CurByteIndex += GIFDataBytes[CurByteIndex] + 1;
            }
            CurByteIndex++;
            return CurByteIndex;
        }

        /// <summary>     Timer control ///</summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped so its interval can change before a restart; if neither branch
            // restarts it, playback rests on the last frame shown.
            _DispatcherTimer.Stop();
            // The frames follow the MediaElement when SetGIFAnimation added it to the canvas.
            int first = TargetCanvas.Children.IndexOf(_media) + 1;
            if (CurFrameIndex < this.FramesCounts)
            {
                // Shown frames stay visible, so each new frame is drawn over the ones before it.
                TargetCanvas.Children[first + CurFrameIndex].Visibility = Visibility.Visible;
                // A delay of 10 ms or less is raised to 10 ms: a field of 0 gives 10 ms, and a
                // field of 8 with the default SetDelayTime gives 80 ms.
                int tt = (TargetCanvas.Children[first + CurFrameIndex] as GIFFrame).DelayTime <= 10 ? 10 : (TargetCanvas.Children[first + CurFrameIndex] as GIFFrame).DelayTime;
                _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, tt);     //It took a certain amount of time to show this picture.
                _DispatcherTimer.Start();
                CurFrameIndex++;
            }
            else
            {
                // Without Enforce or AutoRepeat the timer stays stopped after the last frame.
                if (Enforce == true || AutoRepeat == true)
                {
                    Enforce = false;
                    // Hiding starts at the second frame, so the first frame is never hidden on replay.
                    for (int i = first + 1; i < first + FramesCounts; i++)
                    {
                        TargetCanvas.Children[i].Visibility = Visibility.Hidden;
                    }
                    // A zero interval lets the first frame show again on the very next tick.
                    _DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);     //All of the cleansing is carried out Hidden.
                    _DispatcherTimer.Start();
                    CurFrameIndex = 0;
                }
            }
        }
    }
}
