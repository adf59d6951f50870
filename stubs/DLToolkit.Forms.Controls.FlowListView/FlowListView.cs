// Stand-in for DLToolkit's FlowListView (namespace DLToolkit.Forms.Controls), the members the app uses.
// A Grid of FlowColumnCount columns holding one view per item of FlowItemsSource, made from FlowColumnTemplate
// with BindingContext = the item, rebuilt whenever the items (or their collection), the template or the column
// count change. Children[i] is the view of item i, at row i / FlowColumnCount, column i % FlowColumnCount.
// The pages handle a tap on an item with a TapGestureRecognizer inside FlowColumnTemplate.
// Phone entry point: TapItem(index) (0-based) is a tap on item index. The list has no item event of its own: the
// phone then fires the first TapGestureRecognizer found in the item's view, as a finger on it would.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : Grid
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource),
            typeof(IList), typeof(FlowListView), null, propertyChanged: (b, o, n) => ((FlowListView)b).SourceChanged(o, n));
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate),
            typeof(DataTemplate), typeof(FlowListView), null, propertyChanged: (b, o, n) => ((FlowListView)b).Rebuild());
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount),
            typeof(int), typeof(FlowListView), 1, propertyChanged: (b, o, n) => ((FlowListView)b).Rebuild());

        public IList FlowItemsSource { get => (IList)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }
        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }

        // ListView settings the XAML sets; they change nothing here.
        public bool HasUnevenRows { get; set; }
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }
        public bool IsPullToRefreshEnabled { get; set; }

        // Pull to refresh, as on a ListView: BeginRefresh runs RefreshCommand while IsRefreshing.
        public ICommand RefreshCommand { get; set; }
        public bool IsRefreshing { get; set; }
        public IEnumerable ItemsSource { get; set; }

        public void BeginRefresh()
        {
            IsRefreshing = true;
            if (RefreshCommand?.CanExecute(null) == true)
                RefreshCommand.Execute(null);
        }

        /// <summary>Phone entry point: a tap on item index (0-based).</summary>
        public void TapItem(int index)
        {
            if (index < 0 || index >= Children.Count)
                throw new ArgumentOutOfRangeException(nameof(index), $"{StyleId ?? "FlowListView"} has {Children.Count} items");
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
            int columns = Math.Max(1, FlowColumnCount);
            for (int c = 0; c < columns; c++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            if (FlowItemsSource == null || FlowColumnTemplate == null)
                return;
            int i = 0;
            foreach (var item in FlowItemsSource)
            {
                var template = FlowColumnTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : FlowColumnTemplate;
                var content = template.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                if (i % columns == 0)
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                SetRow(view, i / columns);
                SetColumn(view, i % columns);
                Children.Add(view);
                i++;
            }
        }
    }
}
