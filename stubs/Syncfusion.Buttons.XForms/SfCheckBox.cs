// Stand-in for Syncfusion's SfCheckBox and SfRadioButton (namespace Syncfusion.XForms.Buttons), the members the
// app and its XAML use. Shown as one label, "[x] Text" / "[ ] Text" (radio: "(o)" / "( )"). Every change of
// IsChecked, by code or by a tap, raises StateChanged.
// Phone entry point: the control's own TapGestureRecognizer (tap it like any tappable view), or Tap():
// a check box toggles, a radio button becomes checked.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(bool? isChecked) { IsChecked = isChecked; }
        public bool? IsChecked { get; }
    }

    public class SfCheckBox : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool),
            typeof(SfCheckBox), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfCheckBox)b).OnStateChanged());
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string),
            typeof(SfCheckBox), null, propertyChanged: (b, o, n) => ((SfCheckBox)b).Refresh());
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color),
            typeof(SfCheckBox), Color.Default, propertyChanged: (b, o, n) => ((SfCheckBox)b).Refresh());

        readonly Label label = new Label();

        public SfCheckBox()
        {
            Content = label;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Tap) });
            Refresh();
        }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color CheckedColor { get; set; }
        public FontAttributes FontAttributes { get => label.FontAttributes; set => label.FontAttributes = value; }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>Phone entry point: a tap on the control.</summary>
        public virtual void Tap() => IsChecked = !IsChecked;

        protected virtual string Mark => IsChecked ? "[x] " : "[ ] ";

        void Refresh()
        {
            label.Text = Mark + Text;
            label.TextColor = TextColor;
        }

        void OnStateChanged()
        {
            Refresh();
            StateChanged?.Invoke(this, new StateChangedEventArgs(IsChecked));
        }
    }

    public class SfRadioButton : SfCheckBox
    {
        public override void Tap() => IsChecked = true;

        protected override string Mark => IsChecked ? "(o) " : "( ) ";
    }
}
