/*
 * Holds bindable data for one device entry: drive character, product id, firmware version, key
 * flag and chip type. Public setters raise PropertyChanged so bound views refresh, and Name
 * mirrors Pid for display.
 */
using System;
using System.ComponentModel;

namespace TELBELIO.PELRAVEL.NextGeneration.Core.Models
{
    public class UDiskDeviceInfo : INotifyPropertyChanged
    {
        private char udisk;
        private string pid;
        private int uniqueId;
        private string firmwareVersion; 
        private bool selected;
        private string ufwFolder;
        private bool withKey; 
        private string chipType;

        public UDiskDeviceInfo()
        {
            // 注意：这里生成的只是简单的随机ID，不能保证绝对唯一
            uniqueId = Environment.TickCount + new Random(Guid.NewGuid().GetHashCode()).Next(10000);
        }

        public int UniqueId { 
            get => uniqueId;
            private set {
                uniqueId = value;
                OnPropertyChanged("UniqueId");
            }
        }
        public string Pid { 
            get
            {
                return pid;
            }
            set
            {
                // Setters here raise PropertyChanged on every assignment, even when the value is
                // unchanged, unlike BaseModel.SetProperty.
                pid = value;
                OnPropertyChanged("Pid");
                // Name returns Pid, so changing Pid also notifies Name.
                OnPropertyChanged("Name");
            }
        }
        public char UDisk { 
            get => udisk;
            set {
                udisk = value;
                OnPropertyChanged("UDisk");
            }
        }
        public string FirmwareVersion { 
            get
            {
                // Shows a "v" prefix, so "1.2" becomes "v1.2"; a null or empty value gives an
                // empty string.
                if (string.IsNullOrEmpty(firmwareVersion)) return string.Empty;
                return "v" + firmwareVersion;
            }
            set
            {
                firmwareVersion = value;
                OnPropertyChanged("FirmwareVersion");
                OnPropertyChanged("Name");
            }
        }
        public string Name { get => Pid; }
        public bool WithKey
        {
            get => withKey;
            set
            {
                withKey = value;
                OnPropertyChanged("WithKey");
            }
        }
        public string ChipType
        {
            get => chipType;
            set
            {
                chipType = value;
                OnPropertyChanged("ChipType");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name strings passed in must match the property names exactly, or bindings will not
        /// update.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
