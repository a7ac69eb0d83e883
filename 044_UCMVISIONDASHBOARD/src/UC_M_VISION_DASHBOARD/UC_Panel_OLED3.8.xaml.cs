using System.Collections.Concurrent;
using System.IO.Ports;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UC_M_VISION_DASHBOARD;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// Item whose Number and Title setters both notify bindings through RaisePropertyChanged.
    /// </summary>
    public class NumberItem:BaseItem
    {
        private int number;
        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly, or bound
        /// views keep showing the old value.
        /// </summary>
        public int Number
        {
            get { return number; }
            set
            {
                number = value;
                // This notification is raised on every assignment, even when the stored value is
                // unchanged, so listeners must tolerate repeats.
                this.RaisePropertyChanged("Number");
            }
        }

        private string title;
        /// <summary>
        /// Same rule as Number: the notified name "Title" must stay in step with the property name.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                this.RaisePropertyChanged("Title");
            }
        }

    }
}
