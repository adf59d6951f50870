using System;
using Xamarin.Forms;

namespace LansaTec.ViewModels
{
    /// <summary>
    /// With AutoWireViewModel set, a page gets a new instance of the view model named after it
    /// (a page X binds LansaTec.ViewModels.XViewModel), when there is one, as its binding context.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutoWireViewModelProperty =
            BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), false, propertyChanged: OnAutoWireViewModelChanged);

        public static bool GetAutoWireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutoWireViewModelProperty, value);

        static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bool)newValue)
                return;
            var viewModelType = Type.GetType(typeof(ViewModelLocator).Namespace + "." + bindable.GetType().Name + "ViewModel");
            if (viewModelType != null)
                bindable.BindingContext = Activator.CreateInstance(viewModelType);
        }
    }
}
