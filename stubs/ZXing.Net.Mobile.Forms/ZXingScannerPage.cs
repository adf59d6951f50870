// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerPage (the camera barcode scanner), the members the app uses.
// The stand-in phone has no camera: the page shows one label and takes its "scan" from the phone.
// Phone entry point: DeliverScan(text) (the phone's `scan TEXT` on an open scanner page) raises OnScanResult
// with a ZXing.Result of that text while IsScanning; it returns whether the result was delivered.
using System;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        public ZXingScannerPage()
        {
            Title = "Scanner";
            Content = new Label { Text = "Camera (stand-in): waiting for a scan", HorizontalTextAlignment = TextAlignment.Center };
        }

        public event ScanResultDelegate OnScanResult;

        /// <summary>The camera analyses frames while true; the app sets it false after a result.</summary>
        public bool IsScanning { get; set; } = true;

        /// <summary>Phone entry point: the camera reads a barcode holding text.</summary>
        public bool DeliverScan(string text)
        {
            if (!IsScanning)
                return false;
            OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            IsScanning = false;
            base.OnDisappearing();
        }
    }
}
