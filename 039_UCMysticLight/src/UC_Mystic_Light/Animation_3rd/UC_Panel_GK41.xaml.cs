using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd;

public partial class UC_Panel_GK41 : UserControl, IComponentConnector
{
	private Style StyleResource;

	private Storyboard[] Array_Storyboard = new Storyboard[1];

	private bool bCustSel;

	private int SleepTime = 10;

	public UC_Panel_GK41(string product)
	{
		InitializeComponent();
		if (product.ToUpper().IndexOf("DAWN") > -1)
		{
			bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DAWN US.png"));
			bg_us.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DAWN US.png"));
			bg_eu.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DAWN UK.png"));
		}
		else
		{
			bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DUSK US.png"));
			bg_us.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DUSK US.png"));
			bg_eu.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DUSK UK.png"));
		}
	}
}
