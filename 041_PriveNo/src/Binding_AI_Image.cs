/*
 * Exposes an AI image as a bindable property for WPF data binding. The property starts with a
 * packaged default image and raises a change notification whenever it is given a different image.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.ComponentModel;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Principal;

namespace PriveNo
{
    public class Binding_AI_Image : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Starting with an empty delegate lets OnPropertyChanged invoke the event without checking
        /// for subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        protected virtual void OnPropertyChanged(string prop)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        private ImageSource _AIImage = new BitmapImage(new Uri("Images/AI/101.png", UriKind.RelativeOrAbsolute));
        public ImageSource AIImage
        {
            get { return this._AIImage; }
            set
            {

                // This compares references, so assigning the image that is already held raises no
                // notification.
                if (this._AIImage != value)
                {
                    this._AIImage = value;
                    this.OnPropertyChanged("AIImage");
                }
            }
        }
        #endregion INotifyPropertyChanged Members
    }
}
