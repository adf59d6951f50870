// Stand-in for Syncfusion's SfListView (namespace Syncfusion.ListView.XForms), the members the app uses.
// A Grid holding one view per item, made from ItemTemplate with BindingContext = the item, rebuilt whenever
// ItemsSource (or its collection), or ItemTemplate changes. Children[i] is the view of item i (a row each, or a
// column each when Orientation is Horizontal).
// Phone entry point: TapItem(index) (0-based) is a tap on item index: it raises ItemTapped; the phone then fires
// the first TapGestureRecognizer found in the item's view, as a finger on it would.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum Orientation { Vertical, Horizontal }
    public enum SelectionMode { None, Single }
    public enum AutoFitMode { None, Height }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData) { ItemData = itemData; }
        public object ItemData { get; }
    }

    public class SfListView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IEnumerable), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).SourceChanged(o, n));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate),
            typeof(DataTemplate), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).Rebuild());
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation),
            typeof(Orientation), typeof(SfListView), Orientation.Vertical, propertyChanged: (b, o, n) => ((SfListView)b).Rebuild());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
        public AutoFitMode AutoFitMode { get; set; }
        public bool IsScrollBarVisible { get; set; } = true;
        public bool IsScrollingEnabled { get; set; } = true;
        public Thickness ItemSpacing { get; set; }
        public Color SelectionBackgroundColor { get; set; }
        public Color FocusBorderColor { get; set; }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>Phone entry point: a tap on item index (0-based).</summary>
        public void TapItem(int index)
        {
            var items = ItemsSource?.Cast<object>().ToList();
            if (items == null || index < 0 || index >= items.Count)
                throw new ArgumentOutOfRangeException(nameof(index), $"{StyleId ?? "SfListView"} has {items?.Count ?? 0} items");
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(items[index]));
        }

        void SourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged o)
                o.CollectionChanged -= OnCollectionChanged;
            if (newValue is INotifyCollectionChanged n)
                n.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void Rebuild()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            int i = 0;
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                if (Orientation == Orientation.Horizontal)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    SetColumn(view, i);
                }
                else
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    SetRow(view, i);
                }
                Children.Add(view);
                i++;
            }
        }
    }
}
