/*
 * A ContentPage used as a loyalty view model. It exposes customer code, current points, lifetime
 * points and QR code content, and each setter raises a property-changed notification only when the
 * value actually differs. The constructor calls RefreshCustomerInfo. firstTime is static, so all
 * instances share it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.ViewModels
{
    class LoyaltyPageViewModel : ContentPage
    {
        string _customerCode;

        public static bool firstTime { get; set; }
        /// <summary>
        /// Declared without an access modifier, so it is private to this class. Ordinal comparison
        /// treats a change in letter case as a new value.
        /// </summary>
        string CustomerCode
        {
            get => _customerCode;
            set
            {
                if (string.Equals(_customerCode, value, StringComparison.Ordinal))
                    return;
                _customerCode = value;
                // With no argument, OnPropertyChanged receives the calling property's name through
                // CallerMemberName, here CustomerCode.
                OnPropertyChanged();
            }
        }

        int _customerPoints;
        public int CustomerPoints
        {
            get => _customerPoints;
            set
            {
                if (_customerPoints == value)
                    return;
                _customerPoints = value;
                OnPropertyChanged();
            }
        }

        int _customerPointsEver;
        public int CustomerPointsEver
        {
            get => _customerPointsEver;
            set
            {
                if (_customerPointsEver == value)
                    return;
                _customerPointsEver = value;
                OnPropertyChanged();
            }
        }

        string _qrCodeContent;
        public string QrCodeContent
        {
            get => _qrCodeContent;
            set
            {
                if (string.Equals(_qrCodeContent, value, StringComparison.Ordinal))
                    return;
                _qrCodeContent = value;
                OnPropertyChanged();
            }
        }


        public LoyaltyPageViewModel()
        {


            RefreshCustomerInfo();

        }

        public void RefreshCustomerInfo()
        {


        }


    }
}
