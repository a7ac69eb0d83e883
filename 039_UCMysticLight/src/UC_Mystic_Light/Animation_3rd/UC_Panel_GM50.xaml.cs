/*
 * Drives the preview for a panel with three static shapes (Path1, Path2, Dragon) and three
 * animation grids. SetStyleEffect stops the previous storyboard and resets to the static layout,
 * with Animation1-3 hidden and All and Dragon visible. It then either applies one Style to the
 * three shapes, or switches to the grids, colors the shapes the chosen animation uses and starts a
 * storyboard. For most animated styles the storyboard key also carries Multimedia.GM50_Direction,
 * which is read at call time, so it must be set before calling.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;


namespace UC_Mystic_Light.Animation_3rd
{
	public partial class UC_Panel_GM50 : UserControl
	{
		/// <summary>
		/// Has a single slot, index 0, which keeps the storyboard this call starts so that the next
		/// call can stop it.
		/// </summary>
		private Storyboard[] Array_Storyboard = new Storyboard[1];
		private Style StyleResource=null;
		//=========================================
		private int SleepTime = 10;

		//===================================================			
		public UC_Panel_GM50()
		{
			this.InitializeComponent();
		}//End of Constructor
		//===================================================	

		public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
		{
			// Stops the earlier storyboard first, so that switching styles or directions never
			// leaves two animations running.
			for (int i = 0; i < this.Array_Storyboard.Length; i++)
			{
				if (this.Array_Storyboard[i] != null)
				{
					this.Array_Storyboard[i].Stop();
				}
			}
			//===================================================		
			byte AlphaValue = (byte)0xFF;//不透明
			// Pure black means off. In_ColorValue {0,0,0} gives alpha 0, so every fill below is
			// transparent, while {0,255,0} gives opaque green (FF,00,FF,00). The array must have
			// at least three entries.
			if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
			{
				AlphaValue = (byte)0;//完全に透明
			}
			//===================================================
			//================================================================
			//Prepare
			Animation1.Visibility = Visibility.Hidden;
			Animation2.Visibility = Visibility.Hidden;
			Animation3.Visibility = Visibility.Hidden;
			//
			All.Visibility = Visibility.Visible;
			Dragon.Visibility = Visibility.Visible;
			//
			Path1.Tag = "Stop";
			// All three Tags are set to Stop here. Only the static branch sets them back to Start,
			// and only when its Style was found; every animated branch leaves them at Stop.
			Path2.Tag = "Stop";
			Dragon.Tag = "Stop";
			//
			System.Threading.Thread.Sleep(this.SleepTime);

			string resource_Id = "Animation";
			EnumStyle Select_Style = style;//装飾用の変数なので意味はそんなにない。
			switch (Select_Style)
			{
				case EnumStyle.Off:
				case EnumStyle.NoAnimation:
				// This panel keys its static case on Breathing. A Breath value is not listed, so
				// it falls to default and looks up "Animations_Breath".
				case EnumStyle.Breathing:
					// The key is "Animation_" plus the style name, for example
					// "Animation_Breathing". A missing key gives null, which leaves the three
					// fills updated and the Tags at Stop.
					this.StyleResource = (Style)this.TryFindResource(resource_Id + "_" + style.ToString());
					//===
					this.Path1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Path2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Dragon.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					//===					
					if (this.StyleResource != null)
					{
						// The same Style object is assigned to all three shapes, so they share one
						// look.
						this.Path1.Style = this.StyleResource;
						this.Path2.Style = this.StyleResource;
						this.Dragon.Style = this.StyleResource;
						//===
						this.Path1.Tag = "Start";
						this.Path2.Tag = "Start";
						this.Dragon.Tag = "Start";
					}//End if (this.StyleResource != null)	
					break;
				//================================================================
				case EnumStyle.JCORSAIR_Clock:
					//Prepare
					//Gridを表示
					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					Animation3.Visibility = Visibility.Visible;
					//全体を非表示
					All.Visibility = Visibility.Hidden;
					Dragon.Visibility = Visibility.Hidden;
					//====
					this.Path5.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					//=====
					switch (Multimedia.GM50_Direction)
					{
						case 0:
						case 1:
							this.Path6.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case 2:
							this.Radar2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
					}
					//=====					
					this.Array_Storyboard[0] = (Storyboard)this.TryFindResource(resource_Id + "s_" + Select_Style.ToString() + Multimedia.GM50_Direction.ToString());
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					break;
				//================================================================				
				case EnumStyle.Meteor:
					//Prepare
					//Gridを表示
					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					Animation3.Visibility = Visibility.Visible;
					//全体を非表示
					All.Visibility = Visibility.Hidden;
					Dragon.Visibility = Visibility.Hidden;
					//===
					this.Horizon.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					//====
					switch (Multimedia.GM50_Direction)
					{
						case 0:
						case 1:
						case 2:
							this.Horizon1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
						case 3:
							this.Horizon2_1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							this.Horizon2_2.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
							break;
					}
					//========				
					this.Array_Storyboard[0] = (Storyboard)this.TryFindResource(resource_Id + "s_" + Select_Style.ToString() + Multimedia.GM50_Direction.ToString());
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					break;
				//================================================================				
				case EnumStyle.Ripple:
					//Prepare
					//Gridを表示
					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					Animation3.Visibility = Visibility.Visible;
					//全体を非表示
					All.Visibility = Visibility.Hidden;
					Dragon.Visibility = Visibility.Hidden;
					//===
					this.Ripple.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					//=====					
					this.Path7.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Path8.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					//=====					
					this.Array_Storyboard[0] = (Storyboard)this.TryFindResource(resource_Id + "s_" + Select_Style.ToString() + Multimedia.GM50_Direction.ToString());
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					break;
				//================================================================				
				case EnumStyle.Touch:
					//===
					this.Reactive.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Reactive1.Fill = new SolidColorBrush(Color.FromArgb(AlphaValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					//=====									
					this.Animation1.Visibility = Visibility.Visible;
					this.Animation2.Visibility = Visibility.Visible;
					this.Animation3.Visibility = Visibility.Visible;
					//
					this.All.Visibility = Visibility.Hidden;
					this.Dragon.Visibility = Visibility.Hidden;
					//=====
					this.Array_Storyboard[0] = (Storyboard)this.TryFindResource(resource_Id + "s_" + EnumStyle.Touch.ToString());
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					break;
				//================================================================				
				case EnumStyle.Wave:
					//Prepare
					//Gridを表示
					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					Animation3.Visibility = Visibility.Visible;
					//全体を非表示
					All.Visibility = Visibility.Hidden;
					Dragon.Visibility = Visibility.Hidden;
					//=====
					this.Array_Storyboard[0] = (Storyboard)this.TryFindResource(resource_Id + "s_" + EnumStyle.Wave.ToString() + Multimedia.GM50_Direction.ToString());
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					break;
				//================================================================				
				default:
					//Prepare
					//Gridを表示
					Animation1.Visibility = Visibility.Visible;
					Animation2.Visibility = Visibility.Visible;
					Animation3.Visibility = Visibility.Visible;
					//全体を非表示
					All.Visibility = Visibility.Hidden;
					Dragon.Visibility = Visibility.Hidden;
					//
					this.Array_Storyboard[0] = (Storyboard)this.TryFindResource(resource_Id + "s_" + Select_Style.ToString());
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					break;
			}//End switch (style)
			 //================================================================
		}//End of SetStyleEffect
		//===================================================

		//===================================================


	}//End of Class UC_Panel_GM50


}//End of Namespace UC_Mystic_Light.Animation_3rd
