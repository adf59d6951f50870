/*
 * Abstract base for view models that exposes a loading flag, a title and a root margin, each
 * raising PropertyChanged only when its value actually changes. Derived classes pick a constructor
 * to set the title and, optionally, a uniform or horizontal/vertical margin, and can use SetValue
 * for their own properties.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace LansaTec.ViewModels
{
    abstract class BaseViewModel : INotifyPropertyChanged
    {
        bool _IsLoading;
        string _Title;
        Thickness rootmargin;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsLoading
        {
            get => _IsLoading;
            set
            {
                if (_IsLoading == value)
                    return;

                _IsLoading = value;

                OnPropertyChanged();
            }
        }

        public string Title
        {
            get => _Title;
            set
            {
                // The comparison is ordinal, so titles that differ only in case count as a change.
                if (String.Equals(_Title, value, StringComparison.Ordinal))
                    return;

                _Title = value;

                OnPropertyChanged();
            }
        }

        public Thickness RootMargin
        {
            get => rootmargin;
            set
            {
                if (rootmargin == value)
                    return;

                rootmargin = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This runs before any handler can subscribe, so the notification from this assignment
        /// reaches no one.
        /// </summary>
        protected BaseViewModel(string title)
        {
            Title = title;
        }

        protected BaseViewModel(string title, double size) : this(title)
        {
            RootMargin = new Thickness(size);
        }

        protected BaseViewModel(string title, double width, double height) : this(title)
        {
            // Thickness(width, height) puts width on the left and right and height on the top and
            // bottom, so (12, 6) gives 12,6,12,6.
            RootMargin = new Thickness(width, height);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // object.Equals is used here, so reference types without an Equals override compare by
            // reference.
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
