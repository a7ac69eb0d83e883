/*
 * Previews a lighting style over a device picture. The constructor loads an image from disk into
 * Image, and SetStyleEffect either applies a named Style to path_for_Andy or runs a named
 * Storyboard over the Rainbow element. Each call stops the storyboard saved by the previous call
 * and restores the static layout. It then builds resource keys from the style name: "Animation_"
 * for static looks and "Animations_" for every other style.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;


namespace UC_Mystic_Light.Animation_3rd
{
	public partial class UC_Panel_GM41W : UserControl
	{
		private List<Ellipse> list_ell = new List<Ellipse>();
		/// <summary>
		/// Has a single slot, index 0, which keeps the storyboard this call starts so that the next
		/// call can stop it.
		/// </summary>
		private Storyboard[] Array_Storyboard = new Storyboard[1];
		private Style StyleResource = null;
		//=========================================
		private int SleepTime = 10;

		//===================================================			
		public UC_Panel_GM41W()
		{
			this.InitializeComponent();
			//===================================================
			try
			{
				var img = new BitmapImage();
				img.BeginInit();
				// With OnLoad, EndInit reads the whole file into memory, so the loaded picture
				// does not keep the file open.
				img.CacheOption = BitmapCacheOption.OnLoad;
				// The bstalker flag chooses between GM41W_STALKER.png and GM41W.png; both live in
				// the same subfolder under Program Files (x86).
				if (Multimedia.Device_GM41W.bstalker)
				{
					img.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Mystic Light\Images\MiddleZone\Style_Button_Mouse", "GM41W_STALKER.png"));
				}
				else
				{
					img.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Mystic Light\Images\MiddleZone\Style_Button_Mouse", "GM41W.png"));
				}
				img.EndInit();
				// Reached only when loading succeeded. Any exception above, such as a missing file
				// or unreadable image data, goes to the empty catch and leaves Image.Source
				// unchanged.
				this.Image.Source = img;
			}
			catch { }
		}//End of Constructor
		//===================================================	

		public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
		{
			// Stops the earlier storyboard before anything else, so it does not keep running
			// underneath the new style.
			for (int i = 0; i < this.Array_Storyboard.Length; i++)
			{
				if (this.Array_Storyboard[i] != null)
				{
					this.Array_Storyboard[i].Stop();
				}
			}
			//===================================================		
			byte AlphaValue = (byte)0xFF;//不透明
			// Pure black means off. In_ColorValue {0,0,0} gives alpha 0, a fully transparent fill,
			// while {0,0,255} gives opaque blue (FF,00,00,FF). The array must have at least three
			// entries.
			if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
			{
				AlphaValue = (byte)0;//完全に透明
			}
			//===================================================
			this.Rainbow.Visibility = Visibility.Hidden;
			this.path_for_Andy.Visibility = Visibility.Visible;
			//========================
			//===================================================
			this.path_for_Andy.Tag = "Stop";
			// Blocks the calling thread for SleepTime milliseconds (10) between marking the path
			// Stop and applying the new style.
			System.Threading.Thread.Sleep(this.SleepTime);
			//===================================================
			string resource_Id = "Animation";
			//================================================================
			switch (style)
			{
				case EnumStyle.Off:
				case EnumStyle.NoAnimation:
				case EnumStyle.Breath:
					// The key is "Animation_" plus the style name, for example "Animation_Breath".
					// TryFindResource gives null when the key is missing, and a found resource
					// that is not a Style makes the cast throw.
					this.StyleResource = (Style)this.TryFindResource(resource_Id + "_" + style.ToString());
					//===
					this.path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					//===
					//Off Or NoAnimation Or Breath
					if (this.StyleResource != null)
					{
						// Tag only goes back to Start when the style was found, so a missing key
						// leaves the new fill in place but Tag at Stop.
						this.path_for_Andy.Style = this.StyleResource;
						//===
						this.path_for_Andy.Tag = "Start";
					}//End if (this.StyleResource != null)	
					break;
				case EnumStyle.Customize:
					// Customize reuses the NoAnimation look under the key "Animation_NoAnimation",
					// with the caller's color as a steady fill.
					this.StyleResource = (Style)this.TryFindResource(resource_Id + "_" + EnumStyle.NoAnimation.ToString());
					//===
					this.path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					//===
					if (this.StyleResource != null)
					{
						this.path_for_Andy.Style = this.StyleResource;
						//===
						this.path_for_Andy.Tag = "Start";
					}//End if (this.StyleResource != null)	
					break;
				//==========================================
				default:
					// Any other style, for example Meteor, hides the shape, shows Rainbow and
					// looks up "Animations_Meteor". If no such storyboard exists, nothing starts
					// and slot 0 holds null.
					this.Rainbow.Visibility = Visibility.Visible;
					this.path_for_Andy.Visibility = Visibility.Hidden;
					//===
					this.Array_Storyboard[0] = (Storyboard)this.TryFindResource(resource_Id + "s_" + style.ToString());
					//===
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					break;
				//==========================================
			}//End switch (style)
			//===================================================
		}//End of SetStyleEffect
		//===================================================

		//===================================================


	}//End of Class UC_Panel_GM41W


}//End of Namespace UC_Mystic_Light.Animation_3rd
