/*
 * Plays an animated GIF on a WPF Canvas by stacking one hidden Image per frame and showing them in
 * turn from a DispatcherTimer. SetGIFAnimation, which takes a pack resource, or
 * SetGIFAnimation_out, which takes a file path, decodes the frames with GifBitmapDecoder and reads
 * the raw bytes. ParseGIFData then walks the GIF blocks to collect each frame's offset, delay and
 * disposal value, adding one GIFFrame per image descriptor in decoder order. The tick handler
 * shows the frames one at a time, each for its delay. At the end it hides all but the first frame
 * and starts over when AutoRepeat is set or Start was called.
 */
using System;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace UC_HW_Diagnosis
{
	/// <summary>
	/// One frame as an Image. Left and Top come from the image descriptor, and DisposalMethod and
	/// DelayTime come from the graphic control extension before it, with DelayTime already
	/// multiplied by the parser's delay factor.
	/// </summary>
	public class GIFFrame : Image
	{
		public int Left;
		public int Top;

		public int DisposalMethod;
		public int DelayTime;
	}

	public class CGIFParse
	{
		#region GIFParse

		/// <summary>
		/// Loop count from a NETSCAPE application extension, raised by one when it is nonzero, and
		/// -1 when none was read.
		/// </summary>
		int NumberOfLoops = -1;
		/// <summary>
		/// Multiplier applied to each GIF delay, which is in hundredths of a second; with the
		/// default 10, a delay of 5 becomes 50 ms.
		/// </summary>
		int SetDelayTime = 10;

		/// <summary>
		/// Loads a pack resource by absolute URI, keeps the canvas and playback flags, and parses
		/// the bytes. If the resource is missing, nothing is set. Any parse error is caught and
		/// closes the stream. The method returns false on every path.
		/// </summary>
		public bool SetGIFAnimation(string ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false, int delay = 10)
		{
			CurFrameIndex = 0;
			SetDelayTime = delay;
			StreamResourceInfo iinfo = Application.GetResourceStream(new Uri(ResourceUri, UriKind.Absolute));
			if (iinfo != null)
			{
				this.TargetCanvas = TargetCanvas; this.AutoStart = AutoStart; this.AutoRepeat = AutoRepeat;

				_GifBitmapDecoder = new GifBitmapDecoder(iinfo.Stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
				_FramesCounts = _GifBitmapDecoder.Frames.Count;

				int length32 = (int)iinfo.Stream.Length;
				if (length32 > 0)
				{
					try
					{
						// The decoder has moved the stream's position, so the read is rewound to
						// the start first.
						iinfo.Stream.Position = 0;
						using (BinaryReader b = new BinaryReader(iinfo.Stream))
						{
							GIFDataBytes = b.ReadBytes(length32);
							iinfo.Stream.Close(); iinfo.Stream.Dispose();
							ParseGIFData();
						}
					}
					catch
					{
						iinfo.Stream.Close(); iinfo.Stream.Dispose();
					}
				}
			};
			return false;
		}

		/// <summary>
		/// Works like SetGIFAnimation but from a file path. The decoder reads one FileStream, a
		/// second FileStream supplies the raw bytes for parsing, and parse errors are swallowed.
		/// </summary>
		public bool SetGIFAnimation_out(string ResourceUri, Canvas TargetCanvas, bool AutoStart = false, bool AutoRepeat = false)
		{
			Stream inputStream = new FileStream(ResourceUri, FileMode.Open, FileAccess.Read, FileShare.Read);//使用绝对路径访问资源
			if (inputStream != null)
			{
				this.TargetCanvas = TargetCanvas; this.AutoStart = AutoStart; this.AutoRepeat = AutoRepeat;

				_GifBitmapDecoder = new GifBitmapDecoder(inputStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
				_FramesCounts = _GifBitmapDecoder.Frames.Count;
				int length32 = (int)inputStream.Length;
				if (length32 > 0)
				{
					try
					{
						
						using (BinaryReader b = new BinaryReader(new FileStream(ResourceUri, FileMode.Open, FileAccess.Read), new System.Text.ASCIIEncoding()))
						{
							GIFDataBytes = b.ReadBytes(length32);
							ParseGIFData();
						}
					}
					catch
					{

					}
				}
			};
			return false;
		}

		/// <summary>
		/// Whole GIF file. CurByteIndex is the parse cursor; CurFrameIndex is the next decoder
		/// frame while parsing and the next canvas child while playing.
		/// </summary>
		Byte[] GIFDataBytes;
		int CurByteIndex, CurFrameIndex;
		public int _FramesCounts;

		#region GifControl
		/// <summary>
		/// 圖片幀之寬度
		/// </summary>
		public double ImageWidth;
		/// <summary>
		/// 圖片幀之高度
		/// </summary>
		public double ImageHeight;
		/// <summary>
		/// 現存GIF動畫幀
		/// </summary>
		GIFFrame GIFFrameBuffer;

		Canvas TargetCanvas;
		/// <summary>
		/// Enforce is set by Start so that one replay happens even when AutoRepeat is off.
		/// </summary>
		bool AutoStart, AutoRepeat, Enforce;
		#endregion
		#region GifGetInformation
		/// <summary>
		/// Returns -1 until a decoder has been created.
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
		#endregion
		#region GifAction
		/// <summary>
		/// Setting CurFrameIndex to FramesCounts makes the next tick take the end branch, which
		/// hides frames 1 onward and restarts at frame 0. Does nothing before parsing has created
		/// the timer.
		/// </summary>
		public void Start()
		{
			if (_DispatcherTimer != null)
			{
				CurFrameIndex = FramesCounts;
				Enforce = true;
				_DispatcherTimer.Stop();
				_DispatcherTimer.Start();
			}
		}
		public void Stop()
		{
			if (_DispatcherTimer != null)
				_DispatcherTimer.Stop();
		}
		#endregion

		#region ParseGifData
		/// <summary>
		/// Checks the six-byte signature, reads the logical screen width and height as 16-bit
		/// values, skips the global color table, and parses blocks until the trailer. The canvas
		/// size comes from Children[0], which is the first frame only when the canvas started
		/// empty.
		/// </summary>
		private bool ParseGIFData()
		{
			string header = Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
			CurByteIndex = 6;
			if (header.Equals("GIF87a") || header.Equals("GIF89a"))
			{
				GIFFrameBuffer = new GIFFrame();

				ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);
				ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2);

				Byte a = GIFDataBytes[CurByteIndex + 4];
				bool globalColorTableFlag = (a & 0x80) > 0;
				// Seven bytes cover width, height, the packed byte, the background color index and
				// the aspect ratio.
				CurByteIndex = CurByteIndex + 7;
				if (globalColorTableFlag)
				{
					// The low three bits give the table size; for example, 7 gives 2^(7+1) = 256
					// entries of 3 bytes, so 768 bytes are skipped.
					int globalColorTableSize = a & 0x07;
					globalColorTableSize = (int)Math.Pow(2, globalColorTableSize + 1) * 3;
					CurByteIndex += globalColorTableSize;
				}

				while ((CurByteIndex = ParseBlockData()) != -1)
				{

				}
				TargetCanvas.Width = (TargetCanvas.Children[0] as Image).Width;
				TargetCanvas.Height = (TargetCanvas.Children[0] as Image).Height;

				CurFrameIndex = 0;
				if (_DispatcherTimer == null)
				{
					_DispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Render);
					// The handler is added only with a new timer, so reusing the same timer fires it
					// once per tick.
					_DispatcherTimer.Tick += DispatcherTimer_Tick;
				}
				// A zero interval makes the first tick show frame 0 at once.
				_DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
				if (AutoStart) _DispatcherTimer.Start();
				return true;
			}
			else
				return false;
		}

		private bool ParseGIFData_m()
		{
			string header = Encoding.ASCII.GetString(GIFDataBytes, 0, 6);
			CurByteIndex = 6;
			if (header.Equals("GIF87a") || header.Equals("GIF89a"))
			{
				GIFFrameBuffer = new GIFFrame();

				ImageWidth = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex);
				ImageHeight = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 2);

				Byte a = GIFDataBytes[CurByteIndex + 4];
				bool globalColorTableFlag = (a & 0x80) > 0;
				CurByteIndex = CurByteIndex + 7;
				if (globalColorTableFlag)
				{
					int globalColorTableSize = a & 0x07;
					globalColorTableSize = (int)Math.Pow(2, globalColorTableSize + 1) * 3;
					CurByteIndex += globalColorTableSize;
				}

				while ((CurByteIndex = ParseBlockData()) != -1)
				{
					
				}
				TargetCanvas.Background = new System.Windows.Media.ImageBrush(_GifBitmapDecoder.Frames[0]);
				TargetCanvas.Width = (TargetCanvas.Children[0] as Image).Width;
				TargetCanvas.Height = (TargetCanvas.Children[0] as Image).Height;

				CurFrameIndex = 0;
				_DispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Render);
				_DispatcherTimer.Tick += DispatcherTimer_Tick;
				_DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);
				if (AutoStart) _DispatcherTimer.Start();
				return true;
			}
			else
				return false;
		}
		#endregion
		#region ParseGIF_BlockData
		/// <summary>
		/// Dispatches on the byte at the cursor. 0x21 followed by 0xF9 is a graphic control
		/// extension, and other 0x21 labels are skipped as extensions. 0x2C is an image descriptor
		/// that completes the pending GIFFrame, and 0x3B is the trailer, which gives -1. Any other
		/// byte throws, and the SetGIFAnimation callers catch it.
		/// </summary>
		private int ParseBlockData()
		{
			switch (GIFDataBytes[CurByteIndex])
			{
				case 0x21://Extension Introducer
					if (GIFDataBytes[CurByteIndex + 1] == 0xF9)
					{
						return ParseGraphicControlExtension();
					}
					else
					{
						return ParseExtensionBlock();
					}
				case 0x2C:
					ParseGraphicBlock();
					// Descriptors and decoder frames are paired by order, so the nth descriptor
					// shows decoder frame n; the frame stays hidden until the timer reveals it.
					GIFFrameBuffer.Source = _GifBitmapDecoder.Frames[CurFrameIndex];
					GIFFrameBuffer.Margin = new Thickness(GIFFrameBuffer.Left, GIFFrameBuffer.Top, 0, 0);
					GIFFrameBuffer.Visibility = Visibility.Hidden;
					TargetCanvas.Children.Add(GIFFrameBuffer);
					CurFrameIndex++;

					// A fresh frame object collects the values of the next extension.
					GIFFrameBuffer = new GIFFrame();
					return CurByteIndex;
				case 0x3B:
					return -1;
				default:
					throw (new Exception("GIF format incorrect: missing graphic block or special-purpose block. "));
			}
		}
		//Graphic Control Extension
		private int ParseGraphicControlExtension()
		{
			// After 0x21 0xF9 come a size byte (normally 4), a packed byte with the disposal
			// method in bits 2 to 4, and a 16-bit delay. For example, packed 0x09 gives disposal
			// 2, and a delay of 10 with factor 10 gives 100 ms. The cursor then skips the
			// introducer, label, size byte and block, then any sub-blocks up to the 0x00
			// terminator.
			int blockSize = GIFDataBytes[CurByteIndex + 2];
			Byte packedByte = GIFDataBytes[CurByteIndex + 3];
			GIFFrameBuffer.DisposalMethod = (packedByte & 0x1C) >> 2;
			GIFFrameBuffer.DelayTime = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 4) * SetDelayTime;
			CurByteIndex += blockSize + 2 + 1;

			while (GIFDataBytes[CurByteIndex] != 0X00)
			{
				CurByteIndex += (GIFDataBytes[CurByteIndex] + 1);
			}
			CurByteIndex++;
			return CurByteIndex;
		}
		//Graphic Rendering Block
		private int ParseGraphicBlock()
		{
			// The image descriptor holds left, top, width and height as 16-bit values after the
			// 0x2C byte; a frame larger than the screen size enlarges ImageWidth and ImageHeight.
			GIFFrameBuffer.Left = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 1);
			GIFFrameBuffer.Top = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 3);
			GIFFrameBuffer.Width = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 5);
			GIFFrameBuffer.Height = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 7);

			if (GIFFrameBuffer.Width > ImageWidth)
				ImageWidth = GIFFrameBuffer.Width;

			if (GIFFrameBuffer.Height > ImageHeight)
				ImageHeight = GIFFrameBuffer.Height;

			// Nine bytes after 0x2C is the packed byte, whose top bit flags a local color table
			// sized like the global one.
			CurByteIndex += 9;
			Byte packedByte = GIFDataBytes[CurByteIndex];
			//Local Color Table Flag
			if ((packedByte & 0x80) > 0)
			{
				int localColorTableSize = packedByte & 0x07;
				localColorTableSize = (int)Math.Pow(2, localColorTableSize + 1) * 3;
				CurByteIndex += localColorTableSize;
			}
			// One step past the packed byte (or the color table) reaches the LZW minimum code size
			// byte, and the next step reaches the first data sub-block.
			CurByteIndex++;

			//Table Based Image Data
			CurByteIndex++;
			// Each sub-block is a length byte followed by that many bytes, and a 0x00 length ends
			// the image data.
			while (GIFDataBytes[CurByteIndex] != 0X00)
			{
				CurByteIndex += GIFDataBytes[CurByteIndex];
				CurByteIndex++;
			}
			CurByteIndex++;
			return CurByteIndex;
		}
		//Other Extension Blocks
		private int ParseExtensionBlock()
		{
			int blockSize = GIFDataBytes[CurByteIndex + 2];
			// Skips the introducer, label, size byte and first block; the loop below then skips
			// sub-blocks up to the 0x00 terminator.
			CurByteIndex += blockSize + 2 + 1;

			if (GIFDataBytes[CurByteIndex + 1] == 0XFF && blockSize > 10)
			{
				if (Encoding.ASCII.GetString(GIFDataBytes, CurByteIndex + 3, 8).Equals("NETSCAPE"))
				{
					NumberOfLoops = BitConverter.ToUInt16(GIFDataBytes, CurByteIndex + 16);
					if (NumberOfLoops > 0)
						NumberOfLoops++;
				}
			}
			while (GIFDataBytes[CurByteIndex] != 0X00)
			{
				CurByteIndex += GIFDataBytes[CurByteIndex] + 1;
			}
			CurByteIndex++;
			return CurByteIndex;
		}
		#endregion

		/// <summary>
		/// Created once by ParseGIFData at Render priority; while it is null, Start and Stop do
		/// nothing.
		/// </summary>
		System.Windows.Threading.DispatcherTimer _DispatcherTimer;
		private GifBitmapDecoder _GifBitmapDecoder;

		/// <summary>
		/// Stops the timer first so each tick schedules at most one further tick. While frames
		/// remain, it shows the current frame over the earlier ones and waits that frame's delay,
		/// at least 10 ms: 50 stays 50 and 0 becomes 10. Past the last frame, it hides children 1
		/// onward, keeping frame 0 as the base, and restarts at once only when Enforce or
		/// AutoRepeat is set; otherwise the timer stays stopped.
		/// </summary>
		void DispatcherTimer_Tick(object sender, EventArgs e)
		{
			_DispatcherTimer.Stop();
			if (CurFrameIndex < FramesCounts)
			{
				TargetCanvas.Children[CurFrameIndex].Visibility = Visibility.Visible;
				int dtime = (TargetCanvas.Children[CurFrameIndex] as GIFFrame).DelayTime <= 10 ? 10 : (TargetCanvas.Children[CurFrameIndex] as GIFFrame).DelayTime;

				_DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, dtime);
				_DispatcherTimer.Start();
				CurFrameIndex++;
			}
			else if (Enforce || AutoRepeat)
			{
				Enforce = false;
				for (int i = 1; i < FramesCounts; i++)
					TargetCanvas.Children[i].Visibility = Visibility.Hidden;
				_DispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 0);//在最後
				_DispatcherTimer.Start();
				CurFrameIndex = 0;
			}
		}

		#endregion
	}
}
