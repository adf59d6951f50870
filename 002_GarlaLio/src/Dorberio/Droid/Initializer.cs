/*
 * Supplies the Android implementations behind shared app interfaces: toasts, immersive mode,
 * re-encoding images, saving and loading files, downloading images, saving pictures to the gallery
 * and launching a payment app. Initializer itself only installs a dependency resolver. The nested
 * classes do not call one another, but SaveAndroid and LoadFromFile choose their storage root by
 * the same test. Files opened through SaveAndView are shared via a FileProvider authority made
 * from the package name plus ".provider", so the app's provider declaration must use that
 * authority.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Webkit;
using Android.Widget;
using LansaTec.Droid;
using GarlaLio.Droid;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LansaTec.Interface.ToastMessage;
using LansaTec.Interface;
using XLabs.Ioc;
using Java.IO;
using Xamarin.Forms;
using Xamarin;
using XLabs.Platform.Device;
using Com.Example.Viva_library;
using Android.App;

namespace Dorberio.Droid
{
    class Initializer : IInitialize
    {
        public class Toast_Android : LansaTec.Interface.ToastMessage.Toast
        {
            public void Show(string message)
            {
                // The application context lets the toast appear without a reference to the current
                // activity, and ToastLength.Long uses the longer system duration.
                Android.Widget.Toast.MakeText(Android.App.Application.Context , message, ToastLength.Long).Show();
            }
        }

        public void InitDevice()
        {
            if (!Resolver.IsSet) //to get device 
            {
                // This runs only while no resolver is set, so repeated calls keep the first
                // container instead of replacing it.
                var container = new SimpleContainer();
                container.Register(t => AndroidDevice.CurrentDevice);
                Resolver.SetResolver(container.GetResolver());
            }
        }

        public class AndroidButtons : IButtons
        {
            public bool Remove()
            {
                // MainActivity's result is returned unchanged.
                return MainActivity.EnableImmersiveMode();
            }

        }

        public class AndroidRaiseImage : IRaiseImage
        {
            public Stream RaiseImage(Stream stream)
            {
                // The stream is decoded from whatever format it holds and re-encoded as PNG, which
                // is lossless and so ignores the quality value of 100. After writing, the returned
                // MemoryStream's position sits after the last written byte, so a reader must seek
                // to 0 before reading.
                Bitmap originalImage = BitmapFactory.DecodeStream(stream);
                var newStream = new MemoryStream();
                originalImage.Compress(Bitmap.CompressFormat.Png, 100, newStream);
                return newStream;
            }
        }

        public class SaveAndroid : ISave
        {
            public async Task SaveAndView(string fileName, String contentType, MemoryStream stream)
            {
                string root = null;

                if (ContextCompat.CheckSelfPermission(Xamarin.Forms.Forms.Context, Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                {
                    // Request code 1 identifies this request in the activity's permission-result
                    // callback. The request is only made when write access is not already granted.
                    ActivityCompat.RequestPermissions((Activity)Xamarin.Forms.Forms.Context, new String[] { Android.Manifest.Permission.WriteExternalStorage }, 1);
                }

     
                // Emulated external storage selects the shared storage root. Otherwise the app's
                // personal folder is used.
                if (Android.OS.Environment.IsExternalStorageEmulated)
                {
                    root = Android.OS.Environment.ExternalStorageDirectory.ToString();
                }
                else
                    root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                Java.IO.File myDir = new Java.IO.File(root + "/Syncfusion");
                // Mkdir creates only the last path segment and returns false when the folder
                // already exists; that result is not needed here.
                myDir.Mkdir();


                Java.IO.File file = new Java.IO.File(myDir, fileName);

                // Deleting an existing file of the same name makes each save replace the previous
                // one.
                if (file.Exists()) file.Delete();

                FileOutputStream outs = new FileOutputStream(file);
                // ToArray copies the whole buffer regardless of the stream's current position.
                outs.Write(stream.ToArray());
                outs.Flush();
                outs.Close();



                if (file.Exists())
                {
                    // The MIME type comes from the file URI's extension: "report.pdf" gives "pdf",
                    // then "application/pdf". An unknown extension yields a null type.
                    string fileExtension = MimeTypeMap.GetFileExtensionFromUrl(Android.Net.Uri.FromFile(file).ToString());
                    string mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(fileExtension);

                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);

                    // A content URI from the FileProvider is handed out instead of the file URI.
                    // GrantReadUriPermission lets the chosen viewer read that content URI.
                    Android.Net.Uri data = FileProvider.GetUriForFile(Xamarin.Forms.Forms.Context, Android.App.Application.Context.PackageName + ".provider", file);

                    intent.SetDataAndType(data, mimeType);
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    Xamarin.Forms.Forms.Context.StartActivity(Intent.CreateChooser(intent, "Choose App"));

                }

            }

            public System.IO.Stream LoadFromFile(string fileName)
            {
                string root = null;

                if (Android.OS.Environment.IsExternalStorageEmulated)
                {
                    root = Android.OS.Environment.ExternalStorageDirectory.ToString();
                }
                else
                   root = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                // The file is read from the Pictures subfolder of the same root that SaveAndView
                // picks. OpenRead throws if the file is absent.
                return System.IO.File.OpenRead(root + "/Pictures/" + fileName);
            }
        }

        public class DownloadService : IDownloadService
        {
            public async void DownloadImage()
            {
                WebClient client = new WebClient();
                // The handler runs when the download finishes; DownloadImage itself returns as
                // soon as the download starts.
                client.DownloadDataCompleted += (s, e) =>
                {
                    // A failed download has no result to read (no network, for example).
                    if (e.Error != null) return;
                    var bytes = e.Result; 

                    var localpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    var filename = "downloaded.png";
                    var filePath = System.IO.Path.Combine(localpath, filename);
                    // Every download writes to the same file name, overwriting the last one.
                    System.IO.File.WriteAllBytes(filePath, bytes);
                };

                var uri = new System.Uri("https://images.example/demo/Items/BOAT456.jpg");
                client.DownloadDataAsync(uri);
            }
        }

        public class MediaService : IMediaService
        {
            Context CurrentContext => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

            public bool SaveImageFromByte(String url)
            {
                try
                {
                    var webClient = new WebClient();
                    // The download blocks the calling thread until all bytes arrive. Any exception
                    // from the download, the write or the broadcast lands in the catch and becomes
                    // false.
                    byte[] imageBytes = webClient.DownloadData(url);


                    Java.IO.File dir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures);
                    string localFilename = "Waiter.jpg";
                    string localPath = System.IO.Path.Combine(dir.ToString(), localFilename);
                    System.IO.File.WriteAllBytes(localPath, imageBytes);

                    // The scan broadcast makes the new file visible to gallery apps; it is sent
                    // through the current activity.
                    Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    mediaScanIntent.SetData(Android.Net.Uri.FromFile(new Java.IO.File(localPath)));
                    CurrentContext.SendBroadcast(mediaScanIntent);

                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public class AndroidWalletApp : ICAllingWalletApp
        {
            public AndroidWalletApp()
            {

            }

            public string onRequest(string id, string total,string tips)
            {

                // id, total and tips are inserted verbatim: id "A1", total "10.50" and tips "1"
                // give clientTransactionId=A1&amount=10.50&tipAmount=1. true.ToString() produces
                // "True". The callback parameter names the scheme that receives the result.
                string url = "vivapayclient://pay/v1?merchantKey=YOUR_MERCHANT_KEY&appId=YOUR_APP_ID&action=sale&clientTransactionId="+id+"&amount="+total+"&tipAmount="+tips+"&show_receipt=" + true.ToString() + "&show_transaction_result=" + true.ToString() + "&show_rating=" + true.ToString()
                    + "&callback=" + "mycallbackscheme://result";

                Utils.StartAnotherActivity(Android.App.Application.Context, url,MainActivity.mainforpayment);

                // The call only launches the payment app and always returns null.
                return null;
            }

        }
    }
}
