/*
 * Switches an element's skin by replacing its merged dictionary named for the light skin with one
 * named after the given keyword. Null or empty keywords default to Light, and failures are written
 * to the console instead of being thrown.
 */
using System;
using System.Windows;

namespace NB_Support
{
    internal static class Layout
    {
        internal static void ChangeToSelectedLayout(FrameworkElement frameworkElement, string resourceNameKeyword = "Light")
        {
            try
            {
                if (string.IsNullOrEmpty(resourceNameKeyword))
                {
                    resourceNameKeyword = "Light";
                }
                NB_Support.ReplaceResourcesFile("Resource_Skin_Light", "Resource_Skin_" + resourceNameKeyword, "Resource_Skin", frameworkElement);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
