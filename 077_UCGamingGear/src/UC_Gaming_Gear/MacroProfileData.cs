using System.Collections.Generic;
using System.ComponentModel;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// A keyboard macro as the STRIKE 700 pages save it (Macro_{FileID}_{uid}.json): its slot, name,
    /// play mode and loop count, the steps as the device takes them (HardwareHex) and as the editor
    /// shows them (UiSteps).
    /// </summary>
    public class MacroProfileData
    {
        public int FileID { get; set; }

        public string ProfileName { get; set; }

        public int MacroMode { get; set; }

        public int LoopTime { get; set; }

        public string HardwareHex { get; set; }

        public List<SavedStep> UiSteps { get; set; } = new List<SavedStep>();
    }

    /// <summary>One step of a saved macro: the key's HID code, the delay in ms and the step's text.</summary>
    public class SavedStep
    {
        public byte Code { get; set; }

        public int Delay { get; set; }

        public string Instr { get; set; }
    }

    /// <summary>A macro in the page's macro list: its name and the slot (file) it is saved in.</summary>
    public class MacroItem : INotifyPropertyChanged
    {
        private string _name;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
            set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
        }

        public int FileID { get; set; }
    }

    /// <summary>A profile in the page's profile list.</summary>
    public class ProfileDisplayItem : INotifyPropertyChanged
    {
        private string _name;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Index { get; set; }

        public string Name
        {
            get { return _name; }
            set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
