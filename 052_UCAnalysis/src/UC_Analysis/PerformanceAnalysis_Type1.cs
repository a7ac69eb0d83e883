/*
 * Holds fifteen text slots, Content_1_1 to Content_1_15, for a data-bound view and tells listeners
 * when one changes. Each setter stores the new text and raises PropertyChanged with its own
 * property name only when the value differs from the stored one. Assigning the same text again
 * raises no event. All properties share the single NotifyPropertyChanged helper and the
 * PropertyChanged event, which starts out holding an empty handler.
 */
using System;
using System.ComponentModel;

namespace UC_Analysis
{
    public class PerformanceAnalysis_Type1 : INotifyPropertyChanged
    {
        /// <summary>
        /// All fields start as null until a setter assigns them, so a bound view reads null before
        /// the first update.
        /// </summary>
        private string _Content_1_1, _Content_1_2, _Content_1_3, _Content_1_4, _Content_1_5, _Content_1_6, _Content_1_7, _Content_1_8, _Content_1_9, _Content_1_10, _Content_1_11, _Content_1_12, _Content_1_13, _Content_1_14, _Content_1_15;

        public string Content_1_1
        {
            get { return _Content_1_1; }
            set
            {
                // String inequality compares text, so assigning an equal string is ignored, while
                // changing null to "" counts as a change and raises the event.
                if (_Content_1_1 != value)
                {
                    _Content_1_1 = value;
                    // The name passed must match the property name exactly; listeners match on
                    // this text, and a mismatch would go unnoticed by the compiler.
                    NotifyPropertyChanged("Content_1_1");
                }
            }
        }

        public string Content_1_2
        {
            get { return _Content_1_2; }
            set
            {
                if (_Content_1_2 != value)
                {
                    _Content_1_2 = value;
                    NotifyPropertyChanged("Content_1_2");
                }
            }
        }

        public string Content_1_3
        {
            get { return _Content_1_3; }
            set
            {
                if (_Content_1_3 != value)
                {
                    _Content_1_3 = value;
                    NotifyPropertyChanged("Content_1_3");
                }
            }
        }

        public string Content_1_4
        {
            get { return _Content_1_4; }
            set
            {
                if (_Content_1_4 != value)
                {
                    _Content_1_4 = value;
                    NotifyPropertyChanged("Content_1_4");
                }
            }
        }

        public string Content_1_5
        {
            get { return _Content_1_5; }
            set
            {
                if (_Content_1_5 != value)
                {
                    _Content_1_5 = value;
                    NotifyPropertyChanged("Content_1_5");
                }
            }
        }

        public string Content_1_6
        {
            get { return _Content_1_6; }
            set
            {
                if (_Content_1_6 != value)
                {
                    _Content_1_6 = value;
                    NotifyPropertyChanged("Content_1_6");
                }
            }
        }

        public string Content_1_7
        {
            get { return _Content_1_7; }
            set
            {
                if (_Content_1_7 != value)
                {
                    _Content_1_7 = value;
                    NotifyPropertyChanged("Content_1_7");
                }
            }
        }

        public string Content_1_8
        {
            get { return _Content_1_8; }
            set
            {
                if (_Content_1_8 != value)
                {
                    _Content_1_8 = value;
                    NotifyPropertyChanged("Content_1_8");
                }
            }
        }

        public string Content_1_9
        {
            get { return _Content_1_9; }
            set
            {
                if (_Content_1_9 != value)
                {
                    _Content_1_9 = value;
                    NotifyPropertyChanged("Content_1_9");
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as the slots above; the name string here is "Content_1_10",
        /// matching the property.
        /// </summary>
        public string Content_1_10
        {
            get { return _Content_1_10; }
            set
            {
                if (_Content_1_10 != value)
                {
                    _Content_1_10 = value;
                    NotifyPropertyChanged("Content_1_10");
                }
            }
        }

        public string Content_1_11
        {
            get { return _Content_1_11; }
            set
            {
                if (_Content_1_11 != value)
                {
                    _Content_1_11 = value;
                    NotifyPropertyChanged("Content_1_11");
                }
            }
        }

        public string Content_1_12
        {
            get { return _Content_1_12; }
            set
            {
                if (_Content_1_12 != value)
                {
                    _Content_1_12 = value;
                    NotifyPropertyChanged("Content_1_12");
                }
            }
        }

        public string Content_1_13
        {
            get { return _Content_1_13; }
            set
            {
                if (_Content_1_13 != value)
                {
                    _Content_1_13 = value;
                    NotifyPropertyChanged("Content_1_13");
                }
            }
        }

        public string Content_1_14
        {
            get { return _Content_1_14; }
            set
            {
                if (_Content_1_14 != value)
                {
                    _Content_1_14 = value;
                    NotifyPropertyChanged("Content_1_14");
                }
            }
        }

        /// <summary>
        /// Last slot; adding a sixteenth means a new backing field, a property shaped like this
        /// one, and a matching name string.
        /// </summary>
        public string Content_1_15
        {
            get { return _Content_1_15; }
            set
            {
                // Same value check as the other setters, so repeated writes of identical text from
                // a polling loop cause no redundant notifications.
                if (_Content_1_15 != value)
                {
                    _Content_1_15 = value;
                    NotifyPropertyChanged("Content_1_15");
                }
            }
        }

        /// <summary>
        /// Initialising with an empty anonymous delegate means the event has a handler even when no
        /// listener has subscribed, and outside code cannot unsubscribe it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        /// <summary>
        /// Every setter calls this after storing its new value, so handlers reading the property
        /// see the updated text.
        /// </summary>
        private void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
            {
                // Passes this instance as sender, so a handler shared by several objects can tell
                // which one changed.
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
    }
}
