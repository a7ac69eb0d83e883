/*
 * Renders a device's lighting preview. SetStyleEffect takes a lighting style and an RGB triple,
 * stops whatever storyboard the previous call started, and resets the panel to one visible fill
 * shape. It then either applies a named Style to that shape, or hides it and starts a named
 * Storyboard on another layer. Resources are found by keys built from the style's enum name, so a
 * style animates only if a resource with the matching key exists. The only state kept between
 * calls is the last storyboard and the last style looked up.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using static UC_Mystic_Light.MainWindow;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_905D : UserControl
    {
        /// <summary>
        /// Last Style looked up by SetStyleEffect. Every branch that searches for a style
        /// overwrites it, with null if the key is missing.
        /// </summary>
        private Style StyleResource;

        public UC_Panel_905D()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Holds the one storyboard started by the latest call so the next call can stop it. Each
        /// storyboard branch overwrites slot 0, with null if the key is missing.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked after the reset and before the new effect is
        /// applied.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// In_ColorValue is read as red, green and blue at indexes 0 to 2 before any branch is
        /// chosen, so an array shorter than three throws IndexOutOfRangeException on every call.
        /// </summary>
        public void SetStyleEffect(String MainDevice, EnumStyle style, Byte[] In_ColorValue, bool bRainbowMode = false)
        {
            ////Stop Current Storyboard
            for (int i = 0; i <Array_Storyboard.Length; i++)
            {
                // The old animation is stopped first so it no longer drives the shapes once the
                // new effect starts. A null slot, as on the first call, is skipped.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Alpha for every fill built from the input is opaque unless the colour is pure black.
            // For example, {0,0,0} gives a fully transparent fill, while {0,0,1} gives 0xff, an
            // opaque near-black.
            Byte cValue = 0xff;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                cValue = 0x00;
            }

            // Baseline state for every style: both animation layers hidden, and the plain shape
            // shown and tagged "Stop". Branches that apply a style change the tag to "Start", and
            // most storyboard branches hide the shape again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            All.Visibility = Visibility.Visible;
            All.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            string val = "Animation";
            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    // The key is the style name after "Animation_", so Breathing looks up
                    // "Animation_Breathing". If that key is missing, the fill still changes but
                    // the shape keeps its earlier Style and the "Stop" tag.
                    StyleResource = this.TryFindResource(val + "_" + style.ToString()) as Style;
                   
                    All.Fill = new SolidColorBrush(Color.FromArgb(cValue, (Byte)In_ColorValue[0], (Byte)In_ColorValue[1], (Byte)In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        All.Style = StyleResource;
                        All.Tag = "Start";
                    }
                    break;
                case EnumStyle.Lightning:
                    // Lightning ignores the input colour and paints red, but still takes its alpha
                    // from cValue, so a black input makes the red fill transparent.
                    All.Fill = new SolidColorBrush(Color.FromArgb(cValue,(Byte)0xff,(Byte)0x00,(Byte)0x00));
                    // Storyboard keys use the plural prefix "Animations_", so Lightning resolves
                    // to "Animations_Lightning". Unlike the other storyboard branches, this one
                    // leaves the plain shape visible.
                    Array_Storyboard[0] = this.TryFindResource( val + "s_" + style.ToString()) as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.MusicJAZZ:
                case EnumStyle.MusicMovie:
                    // Both music modes share one style key and take the input colour.
                    StyleResource = this.TryFindResource(val + "_Music") as Style;
                    All.Fill = new SolidColorBrush(Color.FromArgb(cValue, (Byte)In_ColorValue[0], (Byte)In_ColorValue[1], (Byte)In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        All.Style = StyleResource;
                        All.Tag = "Start";
                    }
                    break;
                case EnumStyle.MusicPOP:
                case EnumStyle.MusicRAP:
                case EnumStyle.MusicPlay:
                    // These three modes share one style and set no fill, so the shape keeps
                    // whatever brush an earlier call left on it.
                    StyleResource = this.TryFindResource(val + "_MusicPOP") as Style;
                    if (StyleResource != null)
                    {
                        All.Style = StyleResource;
                        All.Tag = "Start";
                    }
                    break;
                case EnumStyle.ThermalTemp:
                    // The temperature mode maps to a key that does not follow its enum name, and,
                    // like the POP group, it leaves the fill unchanged.
                    StyleResource = this.TryFindResource(val + "_CPUTemp") as Style;
                    if (StyleResource != null)
                    {
                        All.Style = StyleResource;
                        All.Tag = "Start";
                    }
                    break;
                case EnumStyle.JCORSAIR_Clock:
                case EnumStyle.JCORSAIR_ColorPulse:
                case EnumStyle.JCORSAIR_ColorShift:
                case EnumStyle.JCORSAIR_ColorWave:
                case EnumStyle.JCORSAIR_RainbowWave:
                case EnumStyle.JCORSAIR_Visor:
                    // Storyboard-only styles on the first animation layer: the plain shape is
                    // hidden and the input colour is not used.
                    Animation1.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    Array_Storyboard[0] = this.TryFindResource(val + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.JCORSAIR_Marquee:
                    Animation1.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    // Marquee, Stack and Energy each colour one named shape on the first layer
                    // with the input colour before starting the storyboard found under the style's
                    // name.
                    Marquee.Fill = new SolidColorBrush(Color.FromArgb(cValue, (Byte)In_ColorValue[0], (Byte)In_ColorValue[1], (Byte)In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource( val + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Stack:
                    Animation1.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    Stack.Fill = new SolidColorBrush(Color.FromArgb(cValue, (Byte)In_ColorValue[0], (Byte)In_ColorValue[1], (Byte)In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource( val + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Energy:
                    Animation1.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    Energy_Breath.Fill = new SolidColorBrush(Color.FromArgb(cValue, (Byte)In_ColorValue[0], (Byte)In_ColorValue[1], (Byte)In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource( val + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Rainbow:
                case EnumStyle.Planetary:
                case EnumStyle.DoubleMeteor:
                case EnumStyle.JCORSAIR_Blink:
                    // These styles use the second animation layer and only a storyboard, so the
                    // input colour plays no part.
                    Animation2.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    Array_Storyboard[0] = this.TryFindResource( val + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Meteor:
                    Animation2.Visibility = Visibility.Visible;
                    All.Visibility = Visibility.Hidden;
                    // Meteor is the one second-layer style that takes the input colour, which is
                    // applied to Meteor_A.
                    Meteor_A.Fill = new SolidColorBrush(Color.FromArgb(cValue, (Byte)In_ColorValue[0], (Byte)In_ColorValue[1], (Byte)In_ColorValue[2]));
                    Array_Storyboard[0] = this.TryFindResource( val + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Wave:
                    break;
                case EnumStyle.JCORSAIR_Rainbow:
                    break;

            }
        }
    }
   
}
