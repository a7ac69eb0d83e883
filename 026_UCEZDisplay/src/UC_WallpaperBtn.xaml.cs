/*
 * A selectable wallpaper tile that shows a still preview of an image or video file and passes the
 * choice to the theme setup view. Callers set SourcePath and IsVideo, then call SetupSource. An
 * image is loaded directly. A video gets a frame from one second in, extracted once by an external
 * process into a cached JPEG beside it. A small icon marks which kind the tile holds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_WallpaperBtn.xaml 的互動邏輯
    /// </summary>
    public partial class UC_WallpaperBtn : UserControl
    {
        /// <summary>
		/// 視頻物件路徑
		/// </summary>
		public string SourcePath { get; set; }

		/// <summary>
		/// 給其他類別呼叫是否為影片
		/// </summary>
		public bool IsVideo { get; set; } 

		/// <summary>
		/// 可編輯按鈕
		/// </summary>
		public bool IsCanEdit { get; set; }  

		/// <summary>
		/// 選取狀態
		/// </summary>
		public bool IsSelected { get; set; }

		// 放在顯示橫式及直式的按鈕。
		public UC_WallpaperBtn()
        {
            InitializeComponent();
        }

       
		/// <summary>
		/// 初始化，判斷為橫式或直式面板。
		/// </summary>
		/// <param name="i_Direction"> -1一般(放在橫式頁面)。  0 放在直式頁面；橫式轉直式顯示。 1 放在橫式頁面；直式轉橫式。</param>
		public UC_WallpaperBtn(int i_Direction)
		{
			this.InitializeComponent();
			// Any value other than 0 gives the 400x150 layout, so -1 and 1 size the tile the same
			// way; 0 gives 150x400.
			if(i_Direction == 0)
			{// 清單是放在直式頁面
				this._Media.Width = 150;
				this._Media.Height = 400;
				this._Image.Width = 150;
				this._Image.Height = 400;
				this._RBtn.Width = 150;
				this._RBtn.Height = 400;
			}
			else
			{//清單是放在橫式頁面
				this._Media.Width = 400;
				this._Media.Height = 150;
				this._Image.Width = 400;
				this._Image.Height = 150;
				this._RBtn.Width = 400;
				this._RBtn.Height = 150;
			}
		}


		private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            await System.Threading.Tasks.Task.Delay(100);
        }


		/// <summary>
		/// 重新設定來源
		/// </summary>
		public void SetupSource()
		{
			// A missing file leaves the previous image, media source and type icon untouched.
			if (File.Exists(SourcePath) == false) { return; }

			if (IsVideo == true)
			{
				// The media element is stopped, closed and cleared so it no longer holds the old
				// video; a video tile then shows only the thumbnail image.
				this._Media.Stop();
				this._Media.Close(); // 增加這行很重要，強制釋放舊檔案
				this._Media.Source = null;
				string strThumbnailPath = GetOrCreateVideoThumbnail(this.SourcePath);
				if (string.IsNullOrEmpty(strThumbnailPath) == false && File.Exists(strThumbnailPath) == true)
				{
					this._Image.Source = LoadBitmap(strThumbnailPath);
				}
				else
				{
					// Clearing the image here keeps the previous file's picture from staying on
					// the tile when no thumbnail could be made.
					this._Image.Source = null;
				}
			}
			else
			{
				this._Image.Source = LoadBitmap(this.SourcePath);
			}
			// 顯示來源類型圖示。
			if (this.IsVideo == true)
			{
				// TryFindResource gives null for a missing key, and the as cast gives null for a
				// resource that is not a BitmapImage, so the icon is then blank.
				this._Img_SourceType.Source = this.TryFindResource("PNG_Wallpaper_Dynamic") as BitmapImage;
			}
			else
			{
				this._Img_SourceType.Source = this.TryFindResource("PNG_Wallpaper_Static") as BitmapImage;
			}
		}

		private static BitmapImage LoadBitmap(string path)
		{
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
			// OnLoad decodes the whole file during EndInit so the file is not kept open, and
			// Freeze makes the bitmap immutable so it can be shared across threads.
			image.CacheOption = BitmapCacheOption.OnLoad; // 讀完後立即釋放檔案鎖
			image.EndInit();
			image.Freeze();
			return image;
		}

		static readonly object ThumbnailLock = new object();
		static readonly string FFmpegPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Coreliquid", "ffmpeg.exe");

		/// <summary>
		/// 檢查影片在本機中是否存在產生快捷圖
		/// </summary>
		/// <param name="videoPath">影片絕對路徑位置</param>
		/// <returns>回傳影片快捷圖位置</returns>
		string GetOrCreateVideoThumbnail(string videoPath)
		{
			try
			{
				if (File.Exists(videoPath) == false)
				{
					return null;
				}

				string directory = Path.GetDirectoryName(videoPath);
				string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(videoPath);

				// For C:\v\clip.mp4 the thumbnail is C:\v\clip.thumb_1s.jpg, so each video has one
				// cached thumbnail next to it.
				string thumbnailPath = Path.Combine(directory, fileNameWithoutExtension + ".thumb_1s.jpg");
				// A thumbnail counts as current only when its UTC write time is not earlier than
				// the video's, so a newer video forces a new extraction.
				DateTime videoLastWrite = System.IO.File.GetLastWriteTimeUtc(videoPath);

				// 第一次檢查（感測前快速判斷）。
				if (File.Exists(thumbnailPath) == true && File.GetLastWriteTimeUtc(thumbnailPath) >= videoLastWrite)
				{
					return thumbnailPath;
				}

				// The lock makes all tiles extract one at a time; the repeated check returns a
				// thumbnail that another thread wrote while this one waited.
				lock (ThumbnailLock)
				{// 第二次檢查（確認是否是被其他 thread 所感測到的影片，是則不用再重複執行程序）。
					if (File.Exists(thumbnailPath) && File.GetLastWriteTimeUtc(thumbnailPath) >= videoLastWrite)
					{
						return thumbnailPath;
					}

					if (File.Exists(FFmpegPath) == false)
					{
						return null;
					}

					// -y overwrites an old thumbnail, -ss 00:00:01 seeks to one second, -frames:v
					// 1 writes a single frame and -q:v 2 asks for high JPEG quality.
					ProcessStartInfo psi = new ProcessStartInfo
					{
						FileName = FFmpegPath,
						Arguments =
							"-hide_banner -loglevel error " +
							"-y -ss 00:00:01 " +
							"-i \"" + videoPath + "\" " +
							"-frames:v 1 -q:v 2 " +
							"\"" + thumbnailPath + "\"",

						UseShellExecute = false,
						CreateNoWindow = true,
						WindowStyle = ProcessWindowStyle.Hidden
					};

					using (Process process = Process.Start(psi))
					{
						if (process == null)
						{
							return null;
						}

						// After 5000 ms the process is killed and null returned, which bounds how
						// long the lock is held by one extraction.
						if (process.WaitForExit(5000) == false)
						{
							try
							{
								process.Kill();
							}
							catch
							{
								// ignore
							}
							return null;
						}
					}
				}

				// The exit code is not read; the result depends only on whether the thumbnail file
				// now exists.
				return File.Exists(thumbnailPath) ? thumbnailPath : null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		///  背景正在重複時。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void _Media_MediaOpened(object sender, RoutedEventArgs e)
        {
        }

		/// <summary>
		/// 背景影片撥放到終點時...
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _Media_MediaEnded(object sender, RoutedEventArgs e)
        {
        }

		/// <summary>
		/// 撥放動態物件撥放到一半且為暫停時，並為可編輯按鈕。
		/// </summary>
		public void SetAnimatePause()
        {
            // Has no effect while the media element has no source.
            if (_Media.Source != null)
            {
                _Media.LoadedBehavior = System.Windows.Controls.MediaState.Pause;
            }
        }

		/// <summary>
		/// 放映動畫在一半時已撥放到。
		/// </summary>
		public void SetAnimatePlay()
        {
            if (_Media.Source != null)
            {
                _Media.LoadedBehavior = System.Windows.Controls.MediaState.Play;
            }
        }


		/// <summary>
		/// 更換背景選項時。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _RBtn_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			// Nothing happens unless the theme setup view exists and the file is still on disk;
			// IsSelected is set to true here and is never cleared in this class.
			if (DataCenter._UC_ThemeSetup_V != null)
			{
				if (File.Exists(this.SourcePath) == true)
				{
					this.IsSelected = true;
					if (this.IsVideo == true)
					{
						// The second argument tells the preview whether the path is a video, and
						// this tile's own player is silenced.
						DataCenter._UC_ThemeSetup_V.ChangePerviewWallpaper(this.SourcePath, true);
						this._Media.Volume = 0;
					}
					else
					{
						// 讓檔案「釋放」
						BitmapImage image = new BitmapImage();
						var uri = new Uri(this.SourcePath, UriKind.RelativeOrAbsolute);
						image.BeginInit();
						image.UriSource = uri;
						image.CacheOption = BitmapCacheOption.OnLoad;				
						image.EndInit();
						DataCenter._UC_ThemeSetup_V.ChangePerviewWallpaper(this.SourcePath, false);
					}
				}
			}
		}
    }
}
