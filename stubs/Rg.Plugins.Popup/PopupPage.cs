// Stand-in for Rg.Plugins.Popup's PopupPage and its animations (Rg.Plugins.Popup.Pages, .Animations, .Enums).
// Animations are only recorded; the stand-in phone shows a popup at once.
using System;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]
[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Animations")]

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Top, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Enums;

    public class MoveAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public int DurationIn { get; set; }
        public int DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }

    public class ScaleAnimation : MoveAnimation
    {
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Services;

    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public MoveAnimation Animation { get; set; }

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        public event EventHandler BackgroundClicked;

        /// <summary>A tap outside the popup's content: true closes the popup.</summary>
        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        /// <summary>Back on a popup: false (the default) lets PopupNavigation close it.</summary>
        protected override bool OnBackButtonPressed() => false;

        /// <summary>Entry point for the phone: a tap on the dimmed background around the popup.</summary>
        public void SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (OnBackgroundClicked())
                PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
