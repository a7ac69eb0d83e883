/*
 * Adds to the partial user control a few public static values and a small nested holder type.
 * Because the fields are static and writable, every instance of the control and any outside code
 * share the same values, so a change made anywhere is seen everywhere. Nothing in this part reads
 * them.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;
using CS_CommonAPI;
using Microsoft.Win32;
using HidSharp;
using System.Windows.Media;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows.Media.Converters;
using System.Resources;
using System.Windows.Media.Animation;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Remoting.Messaging;
using System.Windows.Threading;
using SharpDX.XInput;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security.Policy;
using RawInput_dll;
using System.Net.NetworkInformation;
using System.Windows.Media.Media3D;
using DataFormats = System.Windows.DataFormats;
using DragDrop = System.Windows.DragDrop;
using MessageBox = System.Windows.MessageBox;
using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using DragEventArgs = System.Windows.DragEventArgs;
using Label = System.Windows.Controls.Label;
using Clipboard = System.Windows.Clipboard;
using CheckBox = System.Windows.Controls.CheckBox;
using ListView = System.Windows.Controls.ListView;
using Path = System.IO.Path;
using TextBox = System.Windows.Controls.TextBox;
using Point = System.Windows.Point;
using Font = System.Drawing.Font;
using Brush = System.Windows.Media.Brush;
using Bitmap = System.Drawing.Bitmap;
using RadioButton = System.Windows.Controls.RadioButton;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using System.Windows.Shapes;
using System.Management;
using System.CodeDom;
using GongSolutions.Wpf.DragDrop;
using Brushes = System.Windows.Media.Brushes;
using Encoding = System.Text.Encoding;
using ListBox = System.Windows.Controls.ListBox;
using DataObject = System.Windows.DataObject;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_GM51W_New.xaml
    /// </summary>
    public partial class UC_GM51W_New : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// These three are plain static fields rather than constants, so code can reassign them at
        /// runtime and the new value replaces 20, 25 and 30 for every reader.
        /// </summary>
        static public int Showtime_30 = 20;
        static public int Showtime_20 = 25;
        static public int Showtime_10 = 30;
        /// <summary>
        /// This is a System.Drawing color, not the WPF media color used with the Brush alias above,
        /// so WPF drawing code would need an explicit conversion.
        /// </summary>
        static public System.Drawing.Color _Color = System.Drawing.Color.Yellow;
        /// <summary>
        /// One list is created when the type is first used, and all instances share it.
        /// </summary>
        static public List<string> _ListDevice = new List<string>();

        /// <summary>
        /// A public nested type with one settable string, which stays null until assigned.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
