using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
	public class UC_FanSpeed : UserControl, IComponentConnector
	{
		internal TextBlock FAN_Speed;

		internal Border Border_RPM;

		private bool _contentLoaded;

		public UC_FanSpeed()
		{
			InitializeComponent();
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			Uri resourceLocator = new Uri("/RENNEZO Cooling;component/uc_fanspeed.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				FAN_Speed = (TextBlock)target;
				break;
			case 2:
				Border_RPM = (Border)target;
				break;
			default:
				_contentLoaded = true;
				break;
			}
		}
	}
}
