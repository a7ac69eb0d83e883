using System.CodeDom.Compiler;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace UC_Case.Properties
{
	[CompilerGenerated]
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default => defaultInstance;
	}
}
#pragma warning restore 1591
