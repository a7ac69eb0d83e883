/*
 * Builds the LCD working folders under BasePath and seeds the hardware-monitor assets from
 * ImagePath when the registry value CurrentHWFontColorB is missing or empty. It then fills the
 * language combo box from resource strings and lays out the image/video tile panel: seven built-in
 * tiles first, then one tile per file in the top level of LCD\ImageV. Finally it sizes a hidden
 * add-image popup and attaches it to Canvas_PopContent. initial() does all of this in one pass,
 * writing to disk and to the control's WPF elements, and returns nothing.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
	public partial class UC_MEG_HMI : UserControl, System.Windows.Markup.IComponentConnector
	{
		private void initial()
		{
			// CreateDirectory also creates missing parents and does nothing when a folder already
			// exists, so repeated runs keep existing content.
			Directory.CreateDirectory(BasePath + "\\LCD\\ImageV");
			Directory.CreateDirectory(BasePath + "\\LCD\\ImageV\\Video");
			Directory.CreateDirectory(BasePath + "\\LCD\\Font");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\background");

			// Eleven numbered subfolders, 0 through 10, are made here and again under title below.
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\0");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\1");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\2");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\3");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\4");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\5");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\6");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\7");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\8");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\9");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\number\\10");

			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\0");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\1");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\2");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\3");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\4");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\5");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\6");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\7");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\8");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\9");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\title\\10");

			// One folder for each unit name, six in all.
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\unit");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\unit\\C");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\unit\\V");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\unit\\LM");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\unit\\RPM");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT");
			Directory.CreateDirectory(BasePath + "\\LCD\\HWMonitor\\unit\\FPS");

			Directory.CreateDirectory(BasePath + "\\LCD\\Weather");
			Directory.CreateDirectory(BasePath + "\\LCD\\PCM");
			Directory.CreateDirectory(BasePath + "\\LCD\\PCM\\Temp");

			// A null value and an empty string count the same here. Once the value holds any text,
			// the copy is skipped, so existing files under LCD\HWMonitor are left as they are. The
			// copy runs only after the target tree has been created above.
			if (GetRegString(MEG_HMI_Path, "CurrentHWFontColorB") == "" || GetRegString(MEG_HMI_Path, "CurrentHWFontColorB") == null)
				CopyDirectory(ImagePath + "\\Hardware Monitor\\HWMonitor", BasePath + "\\LCD\\HWMonitor", true);


			// TryFindResource returns null when the key is absent, and `as string` gives null for
			// a non-string resource, so a missing entry yields a label with no text instead of an
			// exception.
			Label lb = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1028") as string, FontSize = 28 };
			Label ko = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1031") as string, FontSize = 28 };
			Label de = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1033") as string, FontSize = 28 };
			Label fr = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1036") as string, FontSize = 28 };
			Label ru = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1040") as string, FontSize = 28 };
			Label es = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1041") as string, FontSize = 28 };
			Label ar = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1042") as string, FontSize = 28 };
			Label cs = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1045") as string, FontSize = 28 };
			Label hu = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1049") as string, FontSize = 28 };
			Label nl = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_1055") as string, FontSize = 28 };
			Label tr = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_2052") as string, FontSize = 28 };
			Label pt = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_2070") as string, FontSize = 28 };
			Label cy = new Label { Content = TryFindResource("T_String_MEG_HMI_Lang_3082") as string, FontSize = 28 };

			// The list is cleared first, so calling initial again does not duplicate the thirteen
			// entries.
			cmbLanguageFamily.Items.Clear();
			cmbLanguageFamily.Items.Add(lb);
			cmbLanguageFamily.Items.Add(ko);
			cmbLanguageFamily.Items.Add(de);
			cmbLanguageFamily.Items.Add(fr);
			cmbLanguageFamily.Items.Add(ru);
			cmbLanguageFamily.Items.Add(es);
			cmbLanguageFamily.Items.Add(ar);
			cmbLanguageFamily.Items.Add(cs);
			cmbLanguageFamily.Items.Add(hu);
			cmbLanguageFamily.Items.Add(nl);
			cmbLanguageFamily.Items.Add(tr);
			cmbLanguageFamily.Items.Add(pt);
			cmbLanguageFamily.Items.Add(cy);

			// Index 2 is the third label added, the one held in `de`, whose text comes from
			// T_String_MEG_HMI_Lang_1033.
			cmbLanguageFamily.SelectedIndex = 2;


			// Tile indexes are taken from this panel's child count later, so clearing it here
			// makes the numbering restart at 0.
			WrapPanelImgV.Children.Clear();
			// Tile 0 is the only one built with the third argument true, and it is given an empty
			// type and an empty path.
			UserControl_ImageVideoV ImageVideoV = new UserControl_ImageVideoV(0, "Image", true, true, "","");
			WrapPanelImgV.Children.Add(ImageVideoV);
			
			// Tiles 1 to 6 each point at a bundled preview image under ImagePath\Video_GIF_Image.
			ImageVideoV = new UserControl_ImageVideoV(1, "Image", false, true, "JPG", Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_img_s_01.png"));
			WrapPanelImgV.Children.Add(ImageVideoV);
			ImageVideoV = new UserControl_ImageVideoV(2, "Image", false, true, "JPG", Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_img_s_02.png"));
			WrapPanelImgV.Children.Add(ImageVideoV);
			ImageVideoV = new UserControl_ImageVideoV(3, "Image", false, true, "MP4", Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_video_s_01.png"));
			WrapPanelImgV.Children.Add(ImageVideoV);
			ImageVideoV = new UserControl_ImageVideoV(4, "Image", false, true, "MP4", Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_video_s_02.png"));
			WrapPanelImgV.Children.Add(ImageVideoV);
			ImageVideoV = new UserControl_ImageVideoV(5, "Image", false, true, "MP4", Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_gif_s_01.png"));
			WrapPanelImgV.Children.Add(ImageVideoV);
			ImageVideoV = new UserControl_ImageVideoV(6, "Image", false, true, "MP4", Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_gif_s_02.png"));
			WrapPanelImgV.Children.Add(ImageVideoV);
			if (Directory.Exists(BasePath + "\\LCD\\ImageV\\"))
			{
				// GetFiles lists only the top level, so files in the Video subfolder do not become
				// tiles here.
				string[] files_1 = Directory.GetFiles(BasePath + "\\LCD\\ImageV\\");
				for (int i = 0; i < files_1.Length; i++)
				{
					// Each file is wrapped on its own, so a file whose tile fails to build is
					// skipped silently and the loop goes on.
					try
					{
						string extension_1 = Path.GetExtension(files_1[i]);
						// Lower-casing lets ".GIF" and ".Avi" match too. Any other extension,
						// including ones that are not images, falls through to the BMP case.
						switch (extension_1.ToLowerInvariant())
						{
							case ".gif":
								// The index is the current child count. With the seven built-ins,
								// the first user file gets 7 and the next gets 8. Because a failed
								// file never reaches Add, the numbers stay contiguous.
								ImageVideoV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", files_1[i]);
								break;

							case ".avi":
								ImageVideoV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "AVI", files_1[i]);
								break;

							default:
								ImageVideoV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", files_1[i]);
								break;
						}
						WrapPanelImgV.Children.Add(ImageVideoV);
					}
					catch { }
				}
			}

			// The popup is configured while it is still detached: its inner grid is shown, the
			// main grid is sized to 2800 by 1535, and the popup itself starts hidden.
			Popup_Menu_ImageAdd.gridImageAdd.Visibility = Visibility.Visible;
			Popup_Menu_ImageAdd.grid_main.Width = 2800;
			Popup_Menu_ImageAdd.grid_main.Height = 1535;
			Popup_Menu_ImageAdd.Visibility = Visibility.Hidden;
			// A WPF element can have only one parent, so this Add expects Popup_Menu_ImageAdd not
			// to be attached to any panel yet.
			Canvas_PopContent.Children.Add(Popup_Menu_ImageAdd);
		}
	}
}
