using System;
using System.Windows;

namespace NB_Support
{
    internal static class Layout
    {
        /// <summary>
        /// Swaps the element's skin dictionary (Resource_Skin_Light or Resource_Skin_Dark) for the
        /// light or the dark one. Failures are only written to the console.
        /// </summary>
        internal static void ChangeToSelectedLayout(FrameworkElement frameworkElement, bool LightTheme)
        {
            try
            {
                NB_Support.ReplaceResourcesFile("Resource_Skin_Light", LightTheme ? "Resource_Skin_Light" : "Resource_Skin_Dark", "Resource_Skin", frameworkElement);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
