/*
 * Decodes still or animated image files with WPF and turns GIF frames into full-size composited
 * bitmaps. GetDecoder loads the whole file into a decoder and, for GIFs, also parses it into a
 * GifFile. GetFullSize and GetFrameMetadata then read the canvas size and each frame's offset,
 * size, delay and disposal, preferring the GifFile when present. MakeFrame draws a frame over the
 * previous composite, and ClearArea blanks a frame's rectangle in a composite; each returns a
 * frozen Pbgra32 bitmap.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace UC_Coreliquid
{
    public static class ImageMethods
    {
        /// <summary>
        /// 透過檔案名稱開啟解碼器
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static BitmapDecoder GetDecoder(string fileName, out GifFile gifFile)
        {
            // Sets DataCenter.bOpenFileSta to true on success, or to false and returns null when
            // decoding fails. A missing or unreadable file throws from the FileStream constructor
            // before the flag is touched.
            gifFile = null;
            BitmapDecoder decoder = null;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                fs.Position = 0;
                try
                {
                    // OnLoad reads all pixel data now, so the decoder stays usable after the
                    // stream is closed at the end of the using block.
                    decoder = BitmapDecoder.Create(fs, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                }
                catch (Exception)
                {
                    DataCenter.Print("[Error] The image decoder cannot decode the image. The image might be corrupted.");
                    DataCenter.bOpenFileSta = false;
                    return null;
                }

                if (decoder is GifBitmapDecoder)
                {
                    // The decoder has already read the stream, so it is rewound for the GifFile
                    // parse to start at the first byte.
                    fs.Position = 0;
                    gifFile = GifFile.ReadGifFile(fs, true);
                }
            }
            DataCenter.bOpenFileSta = true;
            return decoder;
        }

        /// <summary>
        /// 從中繼資料(Metadata)得到數值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="metadata"></param>
        /// <param name="query"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private static T GetQueryOrDefault<T>(this BitmapMetadata metadata, string query, T defaultValue)
        {
            // A missing query gives defaultValue. A present value, whatever numeric type the
            // metadata stores it as, is converted to T with Convert.ChangeType.
            if (metadata.ContainsQuery(query))
            {
                return (T)Convert.ChangeType(metadata.GetQuery(query), typeof(T));
            }
            return defaultValue;
        }

        /// <summary>
        /// 取得幀的資訊, 其中包含反射之前的位置跟大小 延遲
        /// </summary>
        public static FrameMetadata GetFrameMetadata(BitmapDecoder decoder, GifFile gifMetadata, int frameIndex)
        {
            // Falls back to the decoder's own frame metadata when there is no GifFile or it has
            // fewer than frameIndex + 1 frames.
            if (gifMetadata != null && gifMetadata.Frames.Count > frameIndex)
            {
                return GetFrameMetadata(gifMetadata.Frames[frameIndex]);
            }
            else
            {
                return GetFrameMetadata(decoder.Frames[frameIndex]);
            }
        }

        /// <summary>
        /// 從Windows影像處理器取得幀訊息
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        private static FrameMetadata GetFrameMetadata(BitmapFrame frame)
        {
            BitmapMetadata metadata = (BitmapMetadata)frame.Metadata;
            TimeSpan delay = TimeSpan.FromMilliseconds(100);
            // The GIF delay field counts hundredths of a second, so a stored 5 becomes 50 ms and a
            // missing field defaults to 10, which is 100 ms. A stored 0 keeps the 100 ms default.
            int delayInt = GetQueryOrDefault(metadata, "/grctlext/Delay", 10);
            if (delayInt != 0)
            {
                delay = TimeSpan.FromMilliseconds(delayInt * 10);
            }

            //Frame Disposal
            FrameDisposalMethod disposalMethod = (FrameDisposalMethod)GetQueryOrDefault(metadata, "/grctlext/Disposal", 0);

            // Offsets default to 0, and width and height fall back to the decoded frame's pixel
            // size.
            FrameMetadata frameMetadata = new FrameMetadata
            {
                Left = GetQueryOrDefault(metadata, "/imgdesc/Left", 0),
                Top = GetQueryOrDefault(metadata, "/imgdesc/Top", 0),
                Width = GetQueryOrDefault(metadata, "/imgdesc/Width", frame.PixelWidth),
                Height = GetQueryOrDefault(metadata, "/imgdesc/Height", frame.PixelHeight),
                Delay = delay,
                DisposalMethod = disposalMethod
            };

            return frameMetadata;
        }

        /// <summary>
        /// 從自製的GifDecoder取得幀訊息
        /// </summary>
        /// <param name="gifMetadata"></param>
        /// <returns></returns>
        private static FrameMetadata GetFrameMetadata(GifFrame gifMetadata)
        {
            var descriptor = gifMetadata.Descriptor;
            var frameMetadata = new FrameMetadata
            {
                Left = descriptor.Left,
                Top = descriptor.Top,
                Width = descriptor.Width,
                Height = descriptor.Height,
                Delay = TimeSpan.FromMilliseconds(100), // default value
                DisposalMethod = FrameDisposalMethod.None // default value
            };

            // Only the first graphic control extension is used, and without one the frame keeps a
            // 100 ms delay and no disposal.
            var gce = gifMetadata.Extensions.OfType<GifGraphicControlExtension>().FirstOrDefault();
            if (gce == null)
                return frameMetadata;

            // gce.Delay goes to FromMilliseconds as it stands, and 0 keeps the 100 ms default.
            if (gce.Delay != 0)
                frameMetadata.Delay = TimeSpan.FromMilliseconds(gce.Delay);

            frameMetadata.DisposalMethod = (FrameDisposalMethod)gce.DisposalMethod;
            return frameMetadata;
        }

        /// <summary>
        /// The result is always fullSize. baseFrame, when given, is stretched over the whole canvas
        /// first, and rawFrame is drawn on top at its metadata offset and size. For example, a
        /// 20×20 patch at (10,10) over a 100×100 base changes only that square.
        /// </summary>
        public static BitmapSource MakeFrame(System.Drawing.Size fullSize, BitmapSource rawFrame, FrameMetadata metadata, BitmapSource baseFrame)
        {
            //設置圖片高度寬度
            var visual = new System.Windows.Media.DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                if (baseFrame != null)
                {
                    var backgroundSize = new Rect(0, 0, fullSize.Width, fullSize.Height);
                    dc.DrawImage(baseFrame, backgroundSize);
                }
                var rect = new Rect(metadata.Left, metadata.Top, metadata.Width, metadata.Height);
                dc.DrawImage(rawFrame, rect);
            }

            var frame = new System.Windows.Media.Imaging.RenderTargetBitmap(fullSize.Width, fullSize.Height, rawFrame.DpiX,
                rawFrame.DpiY, System.Windows.Media.PixelFormats.Pbgra32);
            frame.Render(visual);

            // Freezing makes the bitmap read-only, so it can be used from threads other than the
            // one that made it.
            if (frame.CanFreeze && !frame.IsFrozen)
                frame.Freeze();
            return frame;
        }

        /// <summary>
        /// 取得整張圖片的資訊
        /// </summary>
        /// <param name="decoder"></param>
        /// <param name="gifMetadata"></param>
        /// <returns></returns>
        public static System.Drawing.Size GetFullSize(BitmapDecoder decoder, GifFile gifMetadata)
        {
            if (gifMetadata != null)
            {
                var logicalScreenDescriptor = gifMetadata.Header.LogicalScreenDescriptor;
                return new System.Drawing.Size(logicalScreenDescriptor.Width, logicalScreenDescriptor.Height);
            }

            // Without a GifFile, the canvas size comes from the decoder's logical screen
            // descriptor metadata, or 0×0 if that is absent.
            int width = GetQueryOrDefault(decoder.Metadata, "/logscrdesc/Width", 0);
            int height = GetQueryOrDefault(decoder.Metadata, "/logscrdesc/Height", 0);
            return new System.Drawing.Size(width, height);
        }

        /// <summary>
        /// 用來設置得到的幀是不是全幀
        /// </summary>
        /// <param name="metadata"></param>
        /// <param name="fullSize"></param>
        /// <returns></returns>
        public static bool IsFullFrame(FrameMetadata metadata, System.Drawing.Size fullSize)
        {
            // True only when the frame starts at (0,0) and matches the canvas exactly, e.g.
            // 200×100 at (0,0) on a 200×100 canvas.
            return ((metadata.Left == 0) && (metadata.Top == 0) && (metadata.Width == fullSize.Width) &&
                    (metadata.Height == fullSize.Height));
        }

        /// <summary>
        /// 一個處理方式,將幀區域明確化
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="metadata"></param>
        /// <returns></returns>
        public static BitmapSource ClearArea(BitmapSource frame, FrameMetadata metadata)
        {
            // An Exclude clip copies the frame with the metadata rectangle cut out, so the
            // rectangle stays transparent in the new bitmap and everything else is kept. For
            // example, a 20×20 rect at (10,10) in a 100×100 frame blanks just that square.
            var visual = new System.Windows.Media.DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                Rect rectFull = new Rect(0, 0, frame.PixelWidth, frame.PixelHeight);
                Rect rectPart = new Rect(metadata.Left, metadata.Top, metadata.Width, metadata.Height);

                var geometry1 = new System.Windows.Media.RectangleGeometry(rectFull);
                var geometry2 = new System.Windows.Media.RectangleGeometry(rectPart);

                var result = System.Windows.Media.Geometry.Combine(geometry1, geometry2, System.Windows.Media.GeometryCombineMode.Exclude,
                    null);

                dc.PushClip(result);
                dc.DrawImage(frame, rectFull);
            }

            var clearedFrame = new System.Windows.Media.Imaging.RenderTargetBitmap(frame.PixelWidth, frame.PixelHeight, frame.DpiX,
                frame.DpiY, System.Windows.Media.PixelFormats.Pbgra32);
            clearedFrame.Render(visual);

            if (clearedFrame.CanFreeze && !clearedFrame.IsFrozen)
                clearedFrame.Freeze();
            return clearedFrame;
        }
    }
}
