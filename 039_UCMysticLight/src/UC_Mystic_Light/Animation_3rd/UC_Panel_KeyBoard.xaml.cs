using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_3rd
{
	public partial class UC_Panel_KeyBoard : UserControl
	{
		//===================================================			
		public UC_Panel_KeyBoard()
		{
			// This panel has only its XAML layout and no SetStyleEffect, so effects and colours
			// never change what it shows.
			this.InitializeComponent();
		}//End of Constructor
		//===================================================	
		//===================================================	


	}//End of Class UC_Panel_KeyBoard


}//End of Namespace UC_Mystic_Light.Animation_3rd
