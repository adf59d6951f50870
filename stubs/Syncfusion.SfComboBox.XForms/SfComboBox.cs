// Stand-in for Syncfusion's SfComboBox (namespace Syncfusion.XForms.ComboBox), the members the app uses.
// An Entry whose Text is the shown value; DataSource holds the choices. Each change of Text raises ValueChanged;
// when the Text names a choice (its ToString, ignoring case; with no DataSource any non-empty Text is one) that
// choice becomes SelectedItem, and each change of SelectedItem (also to null) raises SelectionChanged with
// Value = the item.
// Phone entry point: type the choice's text into it, as into an Entry.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value) { Value = value; }
        public object Value { get; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
    }

    public class SfComboBox : Entry
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(IEnumerable),
            typeof(SfComboBox), null);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object),
            typeof(SfComboBox), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfComboBox)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs(n)));

        public SfComboBox()
        {
            TextChanged += (s, e) =>
            {
                ValueChanged?.Invoke(this, new ValueChangedEventArgs());
                SelectedItem = DataSource == null ? (string.IsNullOrEmpty(Text) ? null : Text)
                    : DataSource.Cast<object>().FirstOrDefault(i => string.Equals(i?.ToString(), Text, StringComparison.OrdinalIgnoreCase));
            };
        }

        public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<ValueChangedEventArgs> ValueChanged;
    }
}
