// Stand-in for Syncfusion's SfPopupLayout and PopupView (namespace Syncfusion.XForms.PopupLayout), the members
// the app uses. While IsOpen, the layout's Content is its PopupView, which holds a header label (HeaderTitle)
// and a view made from ContentTemplate (made anew on each opening and when the template changes); closed, the
// layout is empty. Phone entry point: Dismiss() is a tap outside an open popup (the layouts here have
// StaysOpen false); Show() opens it.
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AnimationMode { Zoom, SlideOnTop }

    public class SfPopupLayout : ContentView
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool),
            typeof(SfPopupLayout), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfPopupLayout)b).Update());
        public static readonly BindableProperty PopupViewProperty = BindableProperty.Create(nameof(PopupView), typeof(PopupView),
            typeof(SfPopupLayout), null, propertyChanged: (b, o, n) => ((SfPopupLayout)b).Update());

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
        public PopupView PopupView { get => (PopupView)GetValue(PopupViewProperty); set => SetValue(PopupViewProperty, value); }
        public bool StaysOpen { get; set; }

        public void Show() => IsOpen = true;
        public void Dismiss() => IsOpen = false;

        void Update()
        {
            if (IsOpen && PopupView != null)
            {
                PopupView.Build();
                Content = PopupView;
            }
            else
                Content = null;
        }
    }

    public class PopupView : ContentView
    {
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate),
            typeof(DataTemplate), typeof(PopupView), null, propertyChanged: (b, o, n) => ((PopupView)b).Build());
        public static readonly BindableProperty HeaderTitleProperty = BindableProperty.Create(nameof(HeaderTitle),
            typeof(string), typeof(PopupView), null, propertyChanged: (b, o, n) => ((PopupView)b).Build());

        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public string HeaderTitle { get => (string)GetValue(HeaderTitleProperty); set => SetValue(HeaderTitleProperty, value); }
        public bool ShowFooter { get; set; } = true;
        public AnimationMode AnimationMode { get; set; }

        internal void Build()
        {
            var stack = new StackLayout();
            if (!string.IsNullOrEmpty(HeaderTitle))
                stack.Children.Add(new Label { Text = HeaderTitle, FontAttributes = FontAttributes.Bold });
            if (ContentTemplate?.CreateContent() is View view)
                stack.Children.Add(view);
            Content = stack;
        }
    }
}
