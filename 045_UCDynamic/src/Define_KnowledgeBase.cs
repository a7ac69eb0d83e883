/*
 * Holds one knowledge-base entry for display: a title, a date and a WPF Visibility. Each setter
 * raises PropertyChanged only when the value really changes, so bound views refresh without
 * redundant events.
 */
using System.Windows;

namespace UC_Dynamic
{
    class Define_KnowledgeBase : System.ComponentModel.INotifyPropertyChanged
    {
        //void for when the text changes
        void NotifyPropertyChanged(string PropertyName)
        {
            // The event starts as an empty delegate, and this check also guards against it being
            // null.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(PropertyName));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged = delegate { };

        private string _KnowledgeBase_Title;
        // Title
        public string KnowledgeBase_Title
        {
            get
            {
                return this._KnowledgeBase_Title;
            }
            set
            {
                // Strings compare by value. Assigning an equal title raises no event.
                if (this._KnowledgeBase_Title != value)
                {
                    this._KnowledgeBase_Title = value;
                    // The name passed must match the property name exactly, or bindings on this
                    // property will not refresh.
                    NotifyPropertyChanged("KnowledgeBase_Title");
                }
            }
        }

        private string _KnowledgeBase_Date;
        // Date
        public string KnowledgeBase_Date
        {
            get
            {
                return this._KnowledgeBase_Date;
            }
            set
            {
                if (this._KnowledgeBase_Date != value)
                {
                    this._KnowledgeBase_Date = value;
                    NotifyPropertyChanged("KnowledgeBase_Date");
                }
            }
        }

        /// <summary>
        /// With no assignment this holds Visibility.Visible, the enum's zero value, so a new entry
        /// starts shown.
        /// </summary>
        private Visibility _KnowledgeBase_Visible;
        // Visible
        public Visibility KnowledgeBase_Visible
        {
            get
            {
                return this._KnowledgeBase_Visible;
            }
            set
            {
                // Raising the event only on a real change keeps the view from updating when the
                // same visibility is set again.
                if (this._KnowledgeBase_Visible != value)
                {
                    this._KnowledgeBase_Visible = value;
                    NotifyPropertyChanged("KnowledgeBase_Visible");
                }
            }
        }
    }
}
