using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Serialization;

namespace UC_Mystic_Light.Animation_VGA
{
	/// <summary>
	/// UC_Panel_4000_AD103_GAMING_TRIO_MS21.xaml 的互動邏輯
	/// </summary>
	public class UC_Panel_4000_AD103_GAMING_TRIO_MS21 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
	{
		internal System.Windows.Controls.Grid LayoutRoot;

		internal System.Windows.Controls.Grid Animation;

		internal System.Windows.Controls.Canvas Wave_Rainbow_way1;

		internal System.Windows.Shapes.Path Wave_Rainbow_path1_way1;

		internal System.Windows.Shapes.Path Wave_Rainbow_path2_way1;

		internal System.Windows.Shapes.Path Wave_Rainbow_path3_way1;

		internal System.Windows.Controls.Canvas Wave_Rainbow_way2;

		internal System.Windows.Shapes.Path Wave_Rainbow_path1_way2;

		internal System.Windows.Shapes.Path Wave_Rainbow_path2_way2;

		internal System.Windows.Shapes.Path Wave_Rainbow_path3_way2;

		internal System.Windows.Controls.Canvas Wave_3color_way1;

		internal System.Windows.Shapes.Path Wave_3color_bg_way1;

		internal System.Windows.Shapes.Path Wave_3color_path1_c1_way1;

		internal System.Windows.Shapes.Path Wave_3color_path2_c1_way1;

		internal System.Windows.Shapes.Path Wave_3color_path3_c1_way1;

		internal System.Windows.Shapes.Path Wave_3color_path1_c2_way1;

		internal System.Windows.Shapes.Path Wave_3color_path2_c2_way1;

		internal System.Windows.Shapes.Path Wave_3color_path3_c2_way1;

		internal System.Windows.Shapes.Path Wave_3color_path1_c3_way1;

		internal System.Windows.Shapes.Path Wave_3color_path2_c3_way1;

		internal System.Windows.Shapes.Path Wave_3color_path3_c3_way1;

		internal System.Windows.Controls.Canvas Wave_3color_way2;

		internal System.Windows.Shapes.Path Wave_3color_bg_way2;

		internal System.Windows.Shapes.Path Wave_3color_path1_c1_way2;

		internal System.Windows.Shapes.Path Wave_3color_path2_c1_way2;

		internal System.Windows.Shapes.Path Wave_3color_path3_c1_way2;

		internal System.Windows.Shapes.Path Wave_3color_path1_c2_way2;

		internal System.Windows.Shapes.Path Wave_3color_path2_c2_way2;

		internal System.Windows.Shapes.Path Wave_3color_path3_c2_way2;

		internal System.Windows.Shapes.Path Wave_3color_path1_c3_way2;

		internal System.Windows.Shapes.Path Wave_3color_path2_c3_way2;

		internal System.Windows.Shapes.Path Wave_3color_path3_c3_way2;

		internal System.Windows.Controls.Canvas Streaming;

		internal System.Windows.Shapes.Path Streaming_bg;

		internal System.Windows.Shapes.Path Streaming_path1;

		internal System.Windows.Shapes.Path Streaming_path2;

		internal System.Windows.Shapes.Path Streaming_path3;

		internal System.Windows.Shapes.Path ColorCycle_Rainbow;

		internal System.Windows.Controls.Canvas ColorCycle_3color;

		internal System.Windows.Shapes.Path ColorCycle_3color_c1;

		internal System.Windows.Shapes.Path ColorCycle_3color_c2;

		internal System.Windows.Shapes.Path ColorCycle_3color_c3;

		internal System.Windows.Controls.Canvas Flowing_Rainbow;

		internal System.Windows.Shapes.Path Flowing_Rainbow_bg;

		internal System.Windows.Shapes.Path Flowing_Rainbow_path1;

		internal System.Windows.Shapes.Path Flowing_Rainbow_path2;

		internal System.Windows.Shapes.Path Flowing_Rainbow_path3;

		internal System.Windows.Controls.Canvas Flowing_1color;

		internal System.Windows.Shapes.Path Flowing_1color_bg;

		internal System.Windows.Shapes.Path Flowing_1color_path1;

		internal System.Windows.Shapes.Path Flowing_1color_path2;

		internal System.Windows.Shapes.Path Flowing_1color_path3;

		internal System.Windows.Controls.Canvas Whirling_Rainbow;

		internal System.Windows.Shapes.Path Whirling_Rainbow_bg;

		internal System.Windows.Shapes.Path Whirling_Rainbow_path1;

		internal System.Windows.Shapes.Path Whirling_Rainbow_path2;

		internal System.Windows.Shapes.Path Whirling_Rainbow_path3;

		internal System.Windows.Controls.Canvas Whirling_1color;

		internal System.Windows.Shapes.Path Whirling_1color_bg;

		internal System.Windows.Shapes.Path Whirling_1color_path1;

		internal System.Windows.Shapes.Path Whirling_1color_path2;

		internal System.Windows.Controls.Canvas Lighting;

		internal System.Windows.Shapes.Path Lighting_Rainbow_bg;

		internal System.Windows.Shapes.Path Lighting_Rainbow;

		internal System.Windows.Shapes.Path Lighting_flash_path1;

		internal System.Windows.Shapes.Path Lighting_flash_path2;

		internal System.Windows.Shapes.Path Lighting_flash_path3;

		internal System.Windows.Controls.Canvas Fade_in_2color;

		internal System.Windows.Shapes.Path Fade_in_2color_bg;

		internal System.Windows.Shapes.Path Fade_in_2color_c1;

		internal System.Windows.Shapes.Path Fade_in_2color_c2;

		internal System.Windows.Controls.Canvas Patrolling_1color;

		internal System.Windows.Shapes.Path Patrolling_1color_bg;

		internal System.Windows.Shapes.Path Patrolling_1color_path1;

		internal System.Windows.Shapes.Path Patrolling_1color_path2;

		internal System.Windows.Shapes.Path Patrolling_1color_path3;

		internal System.Windows.Controls.Canvas Breath_2color;

		internal System.Windows.Shapes.Path Breath_2color_bg;

		internal System.Windows.Shapes.Path Breath_2color_c1;

		internal System.Windows.Shapes.Path Breath_2color_c2;

		internal System.Windows.Controls.Canvas Flashing_1color;

		internal System.Windows.Shapes.Path Flashing_1color_bg;

		internal System.Windows.Shapes.Path Flashing;

		internal System.Windows.Controls.Canvas DoubleFlashing_1color;

		internal System.Windows.Shapes.Path DoubleFlashing_1color_bg;

		internal System.Windows.Shapes.Path DoubleFlashing;

		internal System.Windows.Shapes.Path Steady;

		private bool _contentLoaded;

		private Storyboard[] Array_Storyboard = new Storyboard[1];

		private string[] ItemStylesName = new string[13]
		{
			"Animation_Off",
			"Animations_Wave",
			"Animations_Streaming",
			"Animations_ColorCycle",
			"Animations_Flowing",
			"Animations_Whirling",
			"Animations_Lightning",
			"Animations_FadeIn",
			"Animations_Patrolling",
			"Animation_Breathing",
			"Animation_Flashing",
			"Animation_Doubleflashing",
			"Animation_NoAnimation"
		};

		public UC_Panel_4000_AD103_GAMING_TRIO_MS21()
		{
			this.InitializeComponent();
		}

		public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
		{
			if (In_AllArea || In_Area == 1)
			{
				for (int i = 0; i < this.Array_Storyboard.Length; i++)
				{
					if (this.Array_Storyboard[i] != null)
					{
						this.Array_Storyboard[i].Stop();
					}
				}
				this.Animation.Visibility = Visibility.Hidden;
				this.Steady.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
				byte alfa = byte.MaxValue;
				if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
				{
					alfa = 0;
				}
				switch (In_StyleIndex)
				{
				case 1:
				{
					MainData.GetRegKey("LED", "VGA DIRECTION");
					if (bRainbowMode)
					{
						if (MainData.main_window.CurrentDirection == 1)
						{
							this.Array_Storyboard[0] = (base.TryFindResource("Wave_Rainbow_way2") as Storyboard);
							if (this.Array_Storyboard[0] != null)
							{
								this.Array_Storyboard[0].Begin();
							}
						}
						else
						{
							this.Array_Storyboard[0] = (base.TryFindResource("Wave_Rainbow_way1") as Storyboard);
							if (this.Array_Storyboard[0] != null)
							{
								this.Array_Storyboard[0].Begin();
							}
						}
					}
					else if (MainData.main_window.CurrentDirection == 1)
					{
						this.Wave_3color_path1_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						this.Wave_3color_path1_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						this.Wave_3color_path1_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
						this.Wave_3color_path2_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						this.Wave_3color_path2_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						this.Wave_3color_path2_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
						this.Wave_3color_path3_c1_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						this.Wave_3color_path3_c2_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						this.Wave_3color_path3_c3_way2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
						this.Array_Storyboard[0] = (base.TryFindResource("Wave_3color_way2") as Storyboard);
						if (this.Array_Storyboard[0] != null)
						{
							this.Array_Storyboard[0].Begin();
						}
					}
					else
					{
						this.Wave_3color_path1_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						this.Wave_3color_path1_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						this.Wave_3color_path1_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
						this.Wave_3color_path2_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						this.Wave_3color_path2_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						this.Wave_3color_path2_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
						this.Wave_3color_path3_c1_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						this.Wave_3color_path3_c2_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						this.Wave_3color_path3_c3_way1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
						this.Array_Storyboard[0] = (base.TryFindResource("Wave_3color_way1") as Storyboard);
						if (this.Array_Storyboard[0] != null)
						{
							this.Array_Storyboard[0].Begin();
						}
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				}
				case 2:
					this.Array_Storyboard[0] = (base.TryFindResource("Streaming") as Storyboard);
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				case 3:
					if (bRainbowMode)
					{
						this.Array_Storyboard[0] = (base.TryFindResource("ColorCycle_Rainbow") as Storyboard);
						if (this.Array_Storyboard[0] != null)
						{
							this.Array_Storyboard[0].Begin();
						}
					}
					else
					{
						this.ColorCycle_3color_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
						this.ColorCycle_3color_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
						this.ColorCycle_3color_c3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
						this.Array_Storyboard[0] = (base.TryFindResource("ColorCycle_3color") as Storyboard);
						if (this.Array_Storyboard[0] != null)
						{
							this.Array_Storyboard[0].Begin();
						}
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				case 4:
				{
					if (bRainbowMode)
					{
						this.Array_Storyboard[0] = (base.TryFindResource("Flowing_Rainbow") as Storyboard);
						if (this.Array_Storyboard[0] != null)
						{
							this.Array_Storyboard[0].Begin();
						}
					}
					else
					{
						this.Flowing_1color_path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						this.Flowing_1color_path2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						this.Flowing_1color_path3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						this.Array_Storyboard[0] = (base.TryFindResource("Flowing_1color") as Storyboard);
						if (this.Array_Storyboard[0] != null)
						{
							this.Array_Storyboard[0].Begin();
						}
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				}
				case 5:
				{
					if (bRainbowMode)
					{
						this.Array_Storyboard[0] = (base.TryFindResource("Whirling_Rainbow") as Storyboard);
						if (this.Array_Storyboard[0] != null)
						{
							this.Array_Storyboard[0].Begin();
						}
					}
					else
					{
						this.Whirling_1color_path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						this.Whirling_1color_path2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
						this.Array_Storyboard[0] = (base.TryFindResource("Whirling_1color") as Storyboard);
						if (this.Array_Storyboard[0] != null)
						{
							this.Array_Storyboard[0].Begin();
						}
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				}
				case 6:
					this.Array_Storyboard[0] = (base.TryFindResource("Lighting") as Storyboard);
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				case 7:
					this.Fade_in_2color_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					this.Fade_in_2color_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					this.Array_Storyboard[0] = (base.TryFindResource("Fade_in_2color") as Storyboard);
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				case 8:
				{
					this.Patrolling_1color_path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Patrolling_1color_path2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Patrolling_1color_path3.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Array_Storyboard[0] = (base.TryFindResource("Patrolling_1color") as Storyboard);
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				}
				case 9:
					this.Breath_2color_c1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
					this.Breath_2color_c2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
					this.Array_Storyboard[0] = (base.TryFindResource("Breath_2color") as Storyboard);
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				case 10:
					this.Flashing.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Array_Storyboard[0] = (base.TryFindResource("Flashing_1color") as Storyboard);
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				case 11:
					this.DoubleFlashing.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					this.Array_Storyboard[0] = (base.TryFindResource("DoubleFlashing_1color") as Storyboard);
					if (this.Array_Storyboard[0] != null)
					{
						this.Array_Storyboard[0].Begin();
					}
					this.Animation.Visibility = Visibility.Visible;
					break;
				case 12:
					this.Steady.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alfa, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
					break;
				}
				return;
			}
		}

		/// <summary>
		/// InitializeComponent
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!this._contentLoaded)
			{
				this._contentLoaded = true;
				System.Uri resourceLocator = new System.Uri("/UC_Mystic Light;component/animation_vga/uc_panel_4000_ad103_gaming_trio_ms21.xa" + "ml", System.UriKind.Relative);
				System.Windows.Application.LoadComponent(this, resourceLocator);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				this.LayoutRoot = (System.Windows.Controls.Grid)target;
				break;
			case 2:
				this.Animation = (System.Windows.Controls.Grid)target;
				break;
			case 3:
				this.Wave_Rainbow_way1 = (System.Windows.Controls.Canvas)target;
				break;
			case 4:
				this.Wave_Rainbow_path1_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 5:
				this.Wave_Rainbow_path2_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 6:
				this.Wave_Rainbow_path3_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 7:
				this.Wave_Rainbow_way2 = (System.Windows.Controls.Canvas)target;
				break;
			case 8:
				this.Wave_Rainbow_path1_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 9:
				this.Wave_Rainbow_path2_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 10:
				this.Wave_Rainbow_path3_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 11:
				this.Wave_3color_way1 = (System.Windows.Controls.Canvas)target;
				break;
			case 12:
				this.Wave_3color_bg_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 13:
				this.Wave_3color_path1_c1_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 14:
				this.Wave_3color_path2_c1_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 15:
				this.Wave_3color_path3_c1_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 16:
				this.Wave_3color_path1_c2_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 17:
				this.Wave_3color_path2_c2_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 18:
				this.Wave_3color_path3_c2_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 19:
				this.Wave_3color_path1_c3_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 20:
				this.Wave_3color_path2_c3_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 21:
				this.Wave_3color_path3_c3_way1 = (System.Windows.Shapes.Path)target;
				break;
			case 22:
				this.Wave_3color_way2 = (System.Windows.Controls.Canvas)target;
				break;
			case 23:
				this.Wave_3color_bg_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 24:
				this.Wave_3color_path1_c1_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 25:
				this.Wave_3color_path2_c1_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 26:
				this.Wave_3color_path3_c1_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 27:
				this.Wave_3color_path1_c2_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 28:
				this.Wave_3color_path2_c2_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 29:
				this.Wave_3color_path3_c2_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 30:
				this.Wave_3color_path1_c3_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 31:
				this.Wave_3color_path2_c3_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 32:
				this.Wave_3color_path3_c3_way2 = (System.Windows.Shapes.Path)target;
				break;
			case 33:
				this.Streaming = (System.Windows.Controls.Canvas)target;
				break;
			case 34:
				this.Streaming_bg = (System.Windows.Shapes.Path)target;
				break;
			case 35:
				this.Streaming_path1 = (System.Windows.Shapes.Path)target;
				break;
			case 36:
				this.Streaming_path2 = (System.Windows.Shapes.Path)target;
				break;
			case 37:
				this.Streaming_path3 = (System.Windows.Shapes.Path)target;
				break;
			case 38:
				this.ColorCycle_Rainbow = (System.Windows.Shapes.Path)target;
				break;
			case 39:
				this.ColorCycle_3color = (System.Windows.Controls.Canvas)target;
				break;
			case 40:
				this.ColorCycle_3color_c1 = (System.Windows.Shapes.Path)target;
				break;
			case 41:
				this.ColorCycle_3color_c2 = (System.Windows.Shapes.Path)target;
				break;
			case 42:
				this.ColorCycle_3color_c3 = (System.Windows.Shapes.Path)target;
				break;
			case 43:
				this.Flowing_Rainbow = (System.Windows.Controls.Canvas)target;
				break;
			case 44:
				this.Flowing_Rainbow_bg = (System.Windows.Shapes.Path)target;
				break;
			case 45:
				this.Flowing_Rainbow_path1 = (System.Windows.Shapes.Path)target;
				break;
			case 46:
				this.Flowing_Rainbow_path2 = (System.Windows.Shapes.Path)target;
				break;
			case 47:
				this.Flowing_Rainbow_path3 = (System.Windows.Shapes.Path)target;
				break;
			case 48:
				this.Flowing_1color = (System.Windows.Controls.Canvas)target;
				break;
			case 49:
				this.Flowing_1color_bg = (System.Windows.Shapes.Path)target;
				break;
			case 50:
				this.Flowing_1color_path1 = (System.Windows.Shapes.Path)target;
				break;
			case 51:
				this.Flowing_1color_path2 = (System.Windows.Shapes.Path)target;
				break;
			case 52:
				this.Flowing_1color_path3 = (System.Windows.Shapes.Path)target;
				break;
			case 53:
				this.Whirling_Rainbow = (System.Windows.Controls.Canvas)target;
				break;
			case 54:
				this.Whirling_Rainbow_bg = (System.Windows.Shapes.Path)target;
				break;
			case 55:
				this.Whirling_Rainbow_path1 = (System.Windows.Shapes.Path)target;
				break;
			case 56:
				this.Whirling_Rainbow_path2 = (System.Windows.Shapes.Path)target;
				break;
			case 57:
				this.Whirling_Rainbow_path3 = (System.Windows.Shapes.Path)target;
				break;
			case 58:
				this.Whirling_1color = (System.Windows.Controls.Canvas)target;
				break;
			case 59:
				this.Whirling_1color_bg = (System.Windows.Shapes.Path)target;
				break;
			case 60:
				this.Whirling_1color_path1 = (System.Windows.Shapes.Path)target;
				break;
			case 61:
				this.Whirling_1color_path2 = (System.Windows.Shapes.Path)target;
				break;
			case 62:
				this.Lighting = (System.Windows.Controls.Canvas)target;
				break;
			case 63:
				this.Lighting_Rainbow_bg = (System.Windows.Shapes.Path)target;
				break;
			case 64:
				this.Lighting_Rainbow = (System.Windows.Shapes.Path)target;
				break;
			case 65:
				this.Lighting_flash_path1 = (System.Windows.Shapes.Path)target;
				break;
			case 66:
				this.Lighting_flash_path2 = (System.Windows.Shapes.Path)target;
				break;
			case 67:
				this.Lighting_flash_path3 = (System.Windows.Shapes.Path)target;
				break;
			case 68:
				this.Fade_in_2color = (System.Windows.Controls.Canvas)target;
				break;
			case 69:
				this.Fade_in_2color_bg = (System.Windows.Shapes.Path)target;
				break;
			case 70:
				this.Fade_in_2color_c1 = (System.Windows.Shapes.Path)target;
				break;
			case 71:
				this.Fade_in_2color_c2 = (System.Windows.Shapes.Path)target;
				break;
			case 72:
				this.Patrolling_1color = (System.Windows.Controls.Canvas)target;
				break;
			case 73:
				this.Patrolling_1color_bg = (System.Windows.Shapes.Path)target;
				break;
			case 74:
				this.Patrolling_1color_path1 = (System.Windows.Shapes.Path)target;
				break;
			case 75:
				this.Patrolling_1color_path2 = (System.Windows.Shapes.Path)target;
				break;
			case 76:
				this.Patrolling_1color_path3 = (System.Windows.Shapes.Path)target;
				break;
			case 77:
				this.Breath_2color = (System.Windows.Controls.Canvas)target;
				break;
			case 78:
				this.Breath_2color_bg = (System.Windows.Shapes.Path)target;
				break;
			case 79:
				this.Breath_2color_c1 = (System.Windows.Shapes.Path)target;
				break;
			case 80:
				this.Breath_2color_c2 = (System.Windows.Shapes.Path)target;
				break;
			case 81:
				this.Flashing_1color = (System.Windows.Controls.Canvas)target;
				break;
			case 82:
				this.Flashing_1color_bg = (System.Windows.Shapes.Path)target;
				break;
			case 83:
				this.Flashing = (System.Windows.Shapes.Path)target;
				break;
			case 84:
				this.DoubleFlashing_1color = (System.Windows.Controls.Canvas)target;
				break;
			case 85:
				this.DoubleFlashing_1color_bg = (System.Windows.Shapes.Path)target;
				break;
			case 86:
				this.DoubleFlashing = (System.Windows.Shapes.Path)target;
				break;
			case 87:
				this.Steady = (System.Windows.Shapes.Path)target;
				break;
			default:
				this._contentLoaded = true;
				break;
			}
		}
	}
}
