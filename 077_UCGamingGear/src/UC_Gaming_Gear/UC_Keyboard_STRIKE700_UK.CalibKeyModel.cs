/*
 * Gives the STRIKE700 UK control one shared keyboard object and a light-mode flag. It also defines
 * a nested key model whose geometry, colour and IsIsoEnter setters each raise PropertyChanged with
 * their own property name so that bound views refresh. KeyName and RawId are plain properties and
 * raise no notification.
 */
using CommonAPI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700_UK : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Static, so every instance of this control shares the same keyboard object.
        /// </summary>
        public static Class_Keyboard_Strike700 Keyboard_Strike700 = new Class_Keyboard_Strike700();
        public static bool _isLightMode = false; // 預設 false (黑底白字)

        public class CalibKeyModel : INotifyPropertyChanged
        {
            private double _x, _y, _width, _height;
            private string _bgColor, _textColor;
            private bool _isIsoEnter; // ISO Enter 屬性

            public string KeyName { get; set; } // 按鍵顯示名稱

            public byte RawId { get; set; }     // 按鍵 Raw ID


            public double X { get => _x; set { _x = value; OnPropertyChanged("X"); } }
            public double Y { get => _y; set { _y = value; OnPropertyChanged("Y"); } }
            public double Width { get => _width; set { _width = value; OnPropertyChanged("Width"); } }
            public double Height { get => _height; set { _height = value; OnPropertyChanged("Height"); } }
            public string BgColor { get => _bgColor; set { _bgColor = value; OnPropertyChanged("BgColor"); } }
            public bool IsIsoEnter { get => _isIsoEnter; set { _isIsoEnter = value; OnPropertyChanged("IsIsoEnter"); } } // ★ 綁定這個屬性
            public string TextColor { get => _textColor; set { _textColor = value; OnPropertyChanged("TextColor"); } }

            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged(string propertyName)
            {
                // The null-conditional call turns a change made before any listener subscribes
                // into a no-op.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
