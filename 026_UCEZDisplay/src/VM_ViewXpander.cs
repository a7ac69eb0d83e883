/*
 * Bindable state for one device page: direction, wallpaper paths and lists, video, scale and
 * brightness options, item lists with time and show flags for hardware, fan and power monitoring,
 * clock and mode flags, and frame, border and content choices with their option lists. Every
 * setter goes through SetProperty, which writes the field and raises PropertyChanged with the
 * property name only when the new value differs. Integer codes are stored as given, with no range
 * checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace UC_EZ_Display
{
	public class VM_ViewXpander : INotifyPropertyChanged
	{
        private string _districtFirst;
        public string District_First
        {
            get { return _districtFirst; }
            set => SetProperty(ref _districtFirst, value);
        }

        private string _districtSecond;
        public string District_Second
        {
            get { return _districtSecond; }
            set => SetProperty(ref _districtSecond, value);
        }

        private string _districtThird;
        public string District_Third
        {
            get { return _districtThird; }
            set => SetProperty(ref _districtThird, value);
        }
             

        /// <summary>
        /// The _V and _H paths are stored and notified independently, so changing one does not
        /// raise a notification for the other.
        /// </summary>
        private string _wallpaperPath_v;
		public string WallpaperPath_V
		{
			get { return _wallpaperPath_v; }
			set => SetProperty(ref _wallpaperPath_v, value);
		}

        private string _wallpaperPath_h;
		public string WallpaperPath_H
		{
			get { return _wallpaperPath_h; }
			set => SetProperty(ref _wallpaperPath_h, value);
		}

        /// <summary>
        /// Direction is a plain int; no range check or mapping to an orientation happens here.
        /// </summary>
        private int _direction;
		public int Direction
        {
	    	get { return _direction; }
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

		//背景數位相框。
		private string _digitalPhoto;
        public string DigitalPhoto
        {
            get { return _digitalPhoto; }
            set => SetProperty(ref _digitalPhoto, value);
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

		//數位相框切換頻率。
		private int _digitalTime;
        public int DigitalTime
        {
            get { return _digitalTime; }
            set => SetProperty(ref _digitalTime, value);
		}		

		// 硬體監控項目。
		private List<string> _hwItem = new List<string>();
	    public List<string> HW_Item
		{
		    get { return _hwItem; }
		    set => SetProperty(ref _hwItem, value);
		}

		// 硬體監控時間。
		private int _hwTime;
        public int HW_Time
        {
            get { return _hwTime; }
            set => SetProperty(ref _hwTime, value);
		}

		// 硬體監控顯示。
		private int _hwShow;
        public int HW_Show
        {
            get { return _hwShow; }
            set => SetProperty(ref _hwShow, value);
		}

		//fan監控項目。
		private List<string> _fanItem = new List<string>();
	    public List<string> FAN_Item
		{
		    get { return _fanItem; }
		    set => SetProperty(ref _fanItem, value);
		}

		//fan監控持續時間。
		private int _fanTime;
        public int FAN_Time
        {
            get { return _fanTime; }
            set => SetProperty(ref _fanTime, value);
		}

		//fan監控是否要顯示。
		private int _fanShow;
        public int FAN_Show
        {
            get { return _fanShow; }
            set => SetProperty(ref _fanShow, value);
		}

		//power監控項目。
		private List<string> _psuItem = new List<string>();
	    public List<string> PSU_Item
		{
		    get { return _psuItem; }
		    set => SetProperty(ref _psuItem, value);
		}

		//power監控持續時間。
		private int _psuTime;
        public int PSU_Time
        {
            get { return _psuTime; }
            set => SetProperty(ref _psuTime, value);
		}

		//power監控是否要顯示。
		private int _psuShow;
        public int PSU_Show
        {
            get { return _psuShow; }
            set => SetProperty(ref _psuShow, value);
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

		//背景影片是否填滿或等比。
		private int _scaleType;
	    public int ScaleType
		{
		    get { return _scaleType; }
		    set => SetProperty(ref _scaleType, value);
		}

		//背景清單。
		private List<string> _wallpaperItemsH = new List<string>();
	    public List<string> WallpaperItems_H
		{
		    get { return _wallpaperItemsH; }
		    set => SetProperty(ref _wallpaperItemsH, value);
		}

		//背景清單。
		private List<string> _wallpaperItemsV = new List<string>();
	    public List<string> WallpaperItems_V
		{
		    get { return _wallpaperItemsV; }
		    set => SetProperty(ref _wallpaperItemsV, value);
		}

		/// <summary>
		/// SelectedFrame, SelectedBorder and SelectedContent are plain strings; nothing here checks
		/// that they appear in Frames, Borders or Contents.
		/// </summary>
		private string _selectedFrame;
	    public string SelectedFrame
	    {
		    get { return _selectedFrame; }
		    set => SetProperty(ref _selectedFrame, value);
		}

        private string _selectedBorder;
        public string SelectedBorder
        {
            get { return _selectedBorder; }
            set => SetProperty(ref _selectedBorder, value);
        }

        private string _selectedContent;
        public string SelectedContent
        {
            get { return _selectedContent; }
            set => SetProperty(ref _selectedContent, value);
        }


        /// <summary>
        /// The option lists start empty, and a selection can be set before, or without, its list
        /// being filled.
        /// </summary>
        private List<string> _frames = new List<string>();
	    public List<string> Frames
	    {
		    get { return _frames; }
		    set => SetProperty(ref _frames, value);
		}

        private List<string> _borders = new List<string>();
        public List<string> Borders
        {
            get { return _borders; }
            set => SetProperty(ref _borders, value);
		}

        private List<string> _contents = new List<string>();
        public List<string> Contents
        {
            get { return _contents; }
            set => SetProperty(ref _contents, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This shared setter compares ints and strings by value, so setting Direction to 1 when it
		/// is already 1 raises nothing; lists are compared by reference. CallerMemberName supplies
		/// the name, so renaming a property renames its notification.
		/// </summary>
		protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
		{
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				field = value;
				// The notification is raised after the field is written, so a handler reading the
				// property sees the new value; with no subscribers nothing is raised.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

}
