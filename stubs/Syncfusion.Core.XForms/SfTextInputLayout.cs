// Stand-in for Syncfusion's SfTextInputLayout (namespace Syncfusion.XForms.TextInputLayout), the members the app
// and its XAML use. Its content is a stack: the Hint as a label, the input view (the XAML's child), then the
// ErrorText label, shown only while HasError, or else the HelperText label when there is one.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType { None, Filled }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HintProperty = BindableProperty.Create(nameof(Hint), typeof(string),
            typeof(SfTextInputLayout), null, propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Refresh());
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool),
            typeof(SfTextInputLayout), false, propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Refresh());
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string),
            typeof(SfTextInputLayout), null, propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Refresh());
        public static readonly BindableProperty HelperTextProperty = BindableProperty.Create(nameof(HelperText), typeof(string),
            typeof(SfTextInputLayout), null, propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Refresh());

        readonly StackLayout stack = new StackLayout { Spacing = 0 };
        readonly Label hintLabel = new Label { FontSize = 12 };
        readonly ContentView input = new ContentView();
        readonly Label errorLabel = new Label { FontSize = 12, TextColor = Color.Red };
        readonly Label helperLabel = new Label { FontSize = 12 };

        public SfTextInputLayout()
        {
            stack.Children.Add(hintLabel);
            stack.Children.Add(input);
            stack.Children.Add(errorLabel);
            stack.Children.Add(helperLabel);
            Content = stack;
            Refresh();
        }

        public View InputView { get => input.Content; set => input.Content = value; }
        public string Hint { get => (string)GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
        public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
        public string HelperText { get => (string)GetValue(HelperTextProperty); set => SetValue(HelperTextProperty, value); }
        public Color ErrorColor { get => errorLabel.TextColor; set => errorLabel.TextColor = value; }
        /// <summary>
        /// Only stored in this stub, so every container type looks the same. Syncfusion's control
        /// draws its container from this value.
        /// </summary>
        public ContainerType ContainerType { get; set; }
        public Color ContainerBackgroundColor { get => input.BackgroundColor; set => input.BackgroundColor = value; }
        /// <summary>
        /// Only stored in this stub, which draws no toggle. Syncfusion's control shows an icon that
        /// switches a password Entry between hidden and shown text.
        /// </summary>
        public bool EnablePasswordVisibilityToggle { get; set; }

        void Refresh()
        {
            hintLabel.Text = Hint;
            hintLabel.IsVisible = !string.IsNullOrEmpty(Hint);
            errorLabel.Text = ErrorText;
            errorLabel.IsVisible = HasError;
            helperLabel.Text = HelperText;
            helperLabel.IsVisible = !HasError && !string.IsNullOrEmpty(HelperText);
        }
    }
}
