/*
 * A WPF tile for a horizontal ("H") list of pictures that shows one of three things, chosen by its
 * constructor arguments: an add button, one of six built-in previews, or a user file. The
 * constructor stores its arguments and picks a format label. It then switches between the add-mode
 * and preview-mode elements and loads a bitmap by Index for Type "Image" or "Banner"; for an AVI
 * image it loads a paused video instead. Checking the tile's radio frame unchecks the other tiles
 * in the matching wrap panel on MainData.Panel_OLED3, stores the index there and asks that panel
 * to show default or user content. Load errors are written to the error log and leave the tile
 * with no picture.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows;

namespace UC_Mystic_Light
{
	public partial class UserControl_ImageVideoH : UserControl
	{
		/// <summary>
		/// Position of this tile in its wrap panel. RdbFrame_Checked indexes Children with it, so
		/// it must equal the tile's real child position. 0 loads nothing, 1 to 6 load built-in
		/// files, and any other value loads FilePath.
		/// </summary>
		public int Index;
		/// <summary>
		/// Expected to be "Image" or "Banner". Any other value leaves the picture and layout
		/// untouched and makes both click handlers do nothing.
		/// </summary>
		public string Type = "";
		/// <summary>
		/// True turns the tile into the add button, hiding the preview and the radio frame.
		/// </summary>
		public bool IsAdd = false;
		/// <summary>
		/// Tiles with this set ignore right-clicks, so they can never open the delete popup.
		/// </summary>
		public bool IsDefault = true;
		public string FilePath = "";
		/// <summary>
		/// "GIF" and "AVI" are shown as they are, and every other value is labelled "BMP/JPG". Only
		/// "AVI" changes how an Image file is loaded.
		/// </summary>
		public string FileFormat = "";
		/// <summary>
		/// Guards against the nested Checked event this tile raises on itself when RdbFrame_Checked
		/// unchecks and then rechecks its own frame.
		/// </summary>
		bool bCheckedEvent = true;

		public UserControl_ImageVideoH(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
		{
			InitializeComponent();
			Index = _Index;
			Type = _Type;
			IsAdd = _IsAdd;
			IsDefault = _IsDefault;
			FilePath = _FilePath;
			FileFormat = _FileFormat;

			// For example, "PNG" or an empty format both show "BMP/JPG".
			switch (FileFormat)
			{
				case "GIF": FileEXT_Text.Text = FileFormat; break;
				case "AVI": FileEXT_Text.Text = FileFormat; break;
				default: FileEXT_Text.Text = "BMP/JPG"; break;
			}

			// Add mode shows ButtonAdd over rectBack and hides the preview and frame. VideoView
			// starts hidden in every mode and is shown only by the AVI branch below.
			ImgView.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
			rdbFrame.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
			ButtonAdd.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
			rectBack.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
			VideoView.Visibility = Visibility.Hidden;
						
			if (Type == "Image")
			{
				// Index 0 shows nothing, 1 to 6 map to fixed files in the program-data image
				// folder, and any other index, including negative ones, falls to the user file.
				switch (Index)
				{
					case 0:break;
					case 1:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							// OnLoad reads the whole image during EndInit, so a missing or bad
							// file throws inside this try and is only logged.
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							// Path_ProgramData is joined by plain concatenation, so it must
							// already end with a separator; Path.Combine then appends the file
							// name.
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "coreliquid_s_defaultgif_h_02.gif"));
							bmp.EndInit();
							ImgView.Source = bmp;							
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 2:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "coreliquid_s_defaultgif_h_01.gif"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 3:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "img_coreliquid_s_gif_default1_h.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 4:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "img_coreliquid_s_gif_default2_h.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 5:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "coreliquid_s_defaultimg_h_01.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 6:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "coreliquid_s_defaultimg_h_02.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					default:
						// A missing user file leaves the tile blank without any log entry.
						if (File.Exists(FilePath))
						{
							// An AVI is shown in the media element instead of the image. Close
							// drops any earlier media, and Play followed after a 10 ms sleep by
							// Pause leaves the video paused near its start. This branch is not
							// inside a try, so an exception here reaches the caller of the
							// constructor.
							if (FileFormat == "AVI")
							{
								ImgView.Visibility = Visibility.Hidden;
								VideoView.Visibility = Visibility.Visible;
								VideoView.Close();
								VideoView.Source = new Uri(FilePath);
								VideoView.Play();
								System.Threading.Thread.Sleep(10);
								VideoView.Pause();
							}
							else
							{
								try
								{
									// FileShare.Read still lets other readers open the file.
									// OnLoad copies the data during EndInit, which matters because
									// the stream is disposed when the using block ends.
									using (FileStream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
									{
										BitmapImage bmp = new BitmapImage();
										bmp.BeginInit();
										bmp.CacheOption = BitmapCacheOption.OnLoad;
										bmp.StreamSource = fileStream;
										bmp.EndInit();
										ImgView.Source = bmp;
										fileStream.Close();
									}
								}
								catch (Exception ex)
								{
									MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
								}

							}
						}
						break;
				}
			}
			else if (Type == "Banner")
			{
				// Banner tiles are 255 wide. The four overlay elements share one margin so they
				// stack exactly, and the format label sits below them at 134.
				this.Width = 255;
				ButtonAdd.Margin = new Thickness(33, 61, 0, 0);
				ImgView.Margin = new Thickness(33, 61, 0, 0);
				rdbFrame.Margin = new Thickness(33, 61, 0, 0);
				rectBack.Margin = new Thickness(33, 61, 0, 0);
				FileEXT.Margin = new Thickness(33, 134, 0, 0);
				// Same index scheme as for images, but with the banner folder and its own file
				// names.
				switch (Index)
				{
					case 0: 
						break;
					case 1:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "coreliquid_s_bannerimg_h_01.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 2:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "coreliquid_s_bannerimg_h_02.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 3:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "coreliquid_s_bannerimg_h_03.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 4:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "img_coreliquid_s_bannergif_default1_h.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 5:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "img_coreliquid_s_bannergif_default2_h.png"));
							bmp.EndInit();
							ImgView.Source = bmp;						
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					case 6:
						try
						{
							BitmapImage bmp = new BitmapImage();
							bmp.BeginInit();
							bmp.CacheOption = BitmapCacheOption.OnLoad;
							bmp.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Banner\\", "img_coreliquid_s_bannergif_default3_h.png"));
							bmp.EndInit();
							ImgView.Source = bmp;							
						}
						catch (Exception ex)
						{
							MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
						}
						break;
					default:
						// There is no AVI branch for banners, so every user banner file is decoded
						// as a bitmap, and a decode failure is only logged.
						if (File.Exists(FilePath))
						{
							try
							{
								using (FileStream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
								{
									BitmapImage bmp = new BitmapImage();
									bmp.BeginInit();
									bmp.CacheOption = BitmapCacheOption.OnLoad;
									bmp.StreamSource = fileStream;
									bmp.EndInit();
									ImgView.Source = bmp;
									fileStream.Close();
								}
							}
							catch (Exception ex)
							{
								MainData.LogMessage.WriteErrLog("UserControl_ImageVideoH Ex: " + ex.ToString());
							}
						}
						break;
				}
			}
		}
		/// <summary>
		/// Hands the add request to the panel with "H" as the orientation argument. Any Type other
		/// than "Image" or "Banner" does nothing.
		/// </summary>
		private void ButtonAdd_Click(object sender, RoutedEventArgs e)
		{
			switch (Type)
			{
				case "Image": MainData.Panel_OLED3.CheckImageFiles("H"); break;
				case "Banner": MainData.Panel_OLED3.CheckBannerFiles("H"); break;
			}
		}
		/// <summary>
		/// Makes this tile the only checked one in its wrap panel, then has the panel show the
		/// selected entry. The guard flag is cleared on entry and restored at the end, so the
		/// recheck of this tile's own frame inside the handler returns at once.
		/// </summary>
		private void RdbFrame_Checked(object sender, RoutedEventArgs e)
		{
			if (bCheckedEvent)
			{
				bCheckedEvent = false;
				switch (Type)
				{
					case "Image":
						// The loop starts at 1, so child 0 is never unchecked. Every other child
						// must be a UserControl_ImageVideoH; otherwise the as-cast yields null and
						// the property access throws.
						for (int i = 1; i < MainData.Panel_OLED3.WrapPanelImgH.Children.Count; i++)
						{
							(MainData.Panel_OLED3.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
						}
						(MainData.Panel_OLED3.WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
						// The index is stored on the panel before it is asked to show anything.
						MainData.Panel_OLED3.CurrentGifIndex = Index;

						// Index 0 only updates the current index. Indices 1 to 6 call
						// ShowDefaultImage with no arguments, and any other index passes this
						// tile's orientation, index, format and path.
						switch (Index)
						{
							case 0: break;
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
							case 6: MainData.Panel_OLED3.ShowDefaultImage(); break;
							default: MainData.Panel_OLED3.ShowUserImage("H", Index, FileFormat, FilePath); break;
						}
						break;
					case "Banner":
						for (int i = 1; i < MainData.Panel_OLED3.WrapPanelBannerH.Children.Count; i++)
						{
							(MainData.Panel_OLED3.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
						}
						(MainData.Panel_OLED3.WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
						// Same steps as the image case, using the banner panel and
						// CurrentBannerIndex.
						MainData.Panel_OLED3.CurrentBannerIndex = Index;

						switch (Index)
						{
							case 0: break;
							case 1:
							case 2:
							case 3:
							case 4:
							case 5:
							case 6: MainData.Panel_OLED3.ShowDefaultBanner(); break;
							default: MainData.Panel_OLED3.ShowUserBanner("H", Index, FileFormat, FilePath); break;
						}
						break;
				}
				// Re-armed only after all nested events from the IsChecked changes above have run.
				bCheckedEvent = true;
			}						
		}
		/// <summary>
		/// Opens the delete popup for user tiles. When Index % 6 == 5, for example Index 11, the
		/// popup shifts 205 to the left; for Index 7 (7 % 6 = 1) it keeps its offset. The offset is
		/// never set back, so one shifted tile stays shifted.
		/// </summary>
		private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (IsDefault) return;
			if (Index % 6 == 5)
			{
				popDelete.HorizontalOffset = -205;
			}
			// Gives the delete button the Type, orientation, Index and FilePath of this tile
			// before the popup opens.
			btnDelete.SetPara(Type, "H", Index, FilePath);
			popDelete.IsOpen = true;
		}
		/// <summary>
		/// Public so that other code can close this tile's delete popup.
		/// </summary>
		public void CloseDeleteBtn()
		{
			popDelete.IsOpen = false;
		}
		/// <summary>
		/// The format label is visible only while the pointer is over the frame, and the MouseLeave
		/// handler hides it again.
		/// </summary>
		private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
		{
			FileEXT.Visibility = Visibility.Visible;
		}
		private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
		{
			FileEXT.Visibility = Visibility.Hidden;
		}
	}
}
