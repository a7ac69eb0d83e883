/*
 * Bindable settings for one display device. Each property keeps a backing field, and its setter
 * goes through SetProperty, which raises PropertyChanged with the property's name only when the
 * value actually changes. The integer codes are stored as given and not interpreted here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace UC_EZ_Display
{
    public class VGA_ViewModel : INotifyPropertyChanged
    {
		private string _lastAction;
        public string LastAction
        {
            get => _lastAction;
            set => SetProperty(ref _lastAction, value);
        }

		private string _curFeature;
		public string CurFeature
        {
            get { return _curFeature; }
            set => SetProperty(ref _curFeature, value);
        }

        private int _direction;
        public int Direction
        {
            get => _direction;
            set => SetProperty(ref _direction, value);
        }

		

		//背景及影片路徑。
		private string _video;
	    public string Video
		{
		    get { return _video; }
		    set => SetProperty(ref _video, value);
		}

		//背景影片或靜態放映模式。
		private int _videoType;
	    public int Video_Type
		{
		    get { return _videoType; }
		    set => SetProperty(ref _videoType, value);
		}

		//是否為延伸模式。
		private int _extended;
        public int Extended
        {
            get { return _extended; }
            set => SetProperty(ref _extended, value);
        }

		//預設顯示模式。
		private int _lcd_Display;
        public int LCD_Display
        {
            get { return _lcd_Display; }
            set => SetProperty(ref _lcd_Display, value);
        }

		//lcd亮度。
		private int _brightness;
        public int Brightness
        {
            get { return _brightness; }
            set => SetProperty(ref _brightness, value);
		}

		//顯示硬體監控項目。
		private List<string> _hwItem = new List<string>();
	    public List<string> HW_Item
		{
		    get { return _hwItem; }
		    set => SetProperty(ref _hwItem, value);
		}

		//顯示硬體監控持續時間。
		private int _hwTime;
        public int HW_Time
        {
            get { return _hwTime; }
            set => SetProperty(ref _hwTime, value);
		}

		//顯示系統時鐘。
		private int _systemClock;
        public int SystemClock
        {
            get { return _systemClock; }
            set => SetProperty(ref _systemClock, value);
		}

		//安靜模式。
		private int _stealthMode;
        public int StealthMode
        {
            get { return _stealthMode; }
            set => SetProperty(ref _stealthMode, value);
		}


		// [For EZExp-3 省電模式]
		// 久坐提醒;
		private int _sedentary;
        public int Sedentary
        {
            get { return _sedentary; }
            set => SetProperty(ref _sedentary, value);
		}


		//靜音模式。
		private int _muteVideo;
        public int MuteVideo
        {
            get { return _muteVideo; }
            set => SetProperty(ref _muteVideo, value);
        }

		// Mode "7"。
		private LifeInfo _lifeInfo;
        /// <summary>
        /// LifeInfo has no Equals override, so only assigning a different instance notifies;
        /// changing the current instance's properties raises nothing here.
        /// </summary>
        public LifeInfo LifeInfo
		{
		    get { return _lifeInfo; }
		    set => SetProperty(ref _lifeInfo, value);
		}

		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// EqualityComparer&lt;T&gt;.Default compares ints and strings by value and lists and
        /// classes by reference. For example, setting Brightness to 50 twice raises one event.
        /// CallerMemberName fills in the calling property's name.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                // The field is written first so handlers read the new value, and the
                // null-conditional call skips raising when nothing is subscribed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

	}
}   
