/*
 * Abstract base for navigation pages that supplies a page title, margins derived from the device's
 * navigation bar height, and a custom margin that derived classes set through InitCustomMargin.
 * Title and custom margin notify only on real changes. The bar-based margins are recomputed on
 * every read and never notify.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LansaTec.Helpers;
using Xamarin.Forms;

namespace LansaTec.ViewModels
{
    abstract class NavPageBaseViewModel : INotifyPropertyChanged
    {
        Thickness customMargin;
        string pageTitle;

        public event PropertyChangedEventHandler PropertyChanged;

        public Thickness RootMargin
        {
            // Only the top is offset: with a bar height of 44 this yields 0,54,0,0, leaving ten
            // units of spacing below the bar.
            get => new Thickness(0, DeviceHelper.NavBarHeight + 10, 0, 0);
        }

        public Thickness RootMarginWithOutSpacing
        {
            get => new Thickness(0, DeviceHelper.NavBarHeight, 0, 0);
        }

        public Thickness CustomMargin
        {
            get => customMargin;
            // The setter is private, so derived classes change the margin only through
            // InitCustomMargin.
            private set
            {
                if (customMargin == value)
                    return;

                customMargin = value;

                OnPropertyChanged();
            }
        }

        public string PageTitle
        {
            get => pageTitle;
            set
            {
                if (String.Equals(pageTitle, value, StringComparison.Ordinal))
                    return;

                pageTitle = value;

                OnPropertyChanged();
            }
        }

        protected NavPageBaseViewModel(string title)
        {
            PageTitle = title;
        }

        protected void InitCustomMargin(double left, double top, double right, double bottom)
        {
            CustomMargin = new Thickness(left, top, right, bottom);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // object.Equals is used, so value-equal structs such as Thickness count as unchanged.
            if (Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
