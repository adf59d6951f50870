/*
 * Tints an Android switch's thumb green when it is checked and grey when it is not.
 * OnElementChanged sets the starting tint and subscribes OnCheckedChange to the native
 * CheckedChange event, which repaints on each toggle. Dispose removes that subscription.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using GarlaLio.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;
using Color = Android.Graphics.Color;

namespace GarlaLio.Droid
{
    public class MyRenderer : SwitchRenderer
    {
        /// <summary>
        /// Unchecked thumb tint, given as RGB components.
        /// </summary>
        Color greyColor = new Color(215, 218, 220);
        /// <summary>
        /// Checked thumb tint, given as RGB components.
        /// </summary>
        Color greenColor = new Color(32, 156, 68);
        protected override void Dispose(bool disposing)
        {
            // Unhooks the handler added in OnElementChanged so the native switch stops calling
            // into this renderer.
            Control.CheckedChange -= OnCheckedChange;
            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Switch> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                if (Control.Checked)
                {

                   // SrcAtop keeps the thumb's shape and replaces its colour with the filter
                   // colour.
                   Control.ThumbDrawable.SetColorFilter(greenColor, PorterDuff.Mode.SrcAtop);
                   
                }
                else
                {
                    
                    Control.ThumbDrawable.SetColorFilter(greyColor, PorterDuff.Mode.SrcAtop);

                }
                // Subscribes only when a native control exists, matching the guard above.
                Control.CheckedChange += OnCheckedChange;
            }
        }
       
        void OnCheckedChange(object sender, Android.Widget.CompoundButton.CheckedChangeEventArgs e)
        {
            // This handler takes the native listener slot over from SwitchRenderer, so it hands the
            // new state on to the Forms Switch itself.
            ((IElementController)Element).SetValueFromRenderer(Xamarin.Forms.Switch.IsToggledProperty, Control.Checked);
            // Recolours from the native state, so the thumb follows each toggle.
            if (Control.Checked)
            {
                Control.ThumbDrawable.SetColorFilter(greenColor ,PorterDuff.Mode.SrcAtop);
            }
            else{
                    
                    Control.ThumbDrawable.SetColorFilter(greyColor, PorterDuff.Mode.SrcAtop);

            }
        }
    }
}
