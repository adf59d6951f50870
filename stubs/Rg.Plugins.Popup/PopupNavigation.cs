// Stand-in for Rg.Plugins.Popup's PopupNavigation (Rg.Plugins.Popup.Services, .Contracts) and the INavigation
// extensions (Rg.Plugins.Popup.Extensions). It also does the library renderer's part: a pushed popup is on top of
// the screen (the phone shows PopupStack's last page above the navigation stack) and gets OnAppearing; a removed
// one gets OnDisappearing. A pushed popup's Parent is Application.Current and it is platform-enabled, so its
// DisplayAlert reaches the phone at once. Phone entry points: PopupNavigation.SendBackButtonPressed() (back key)
// and PopupPage.SendBackgroundClick() (a tap outside the popup's content).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Contracts;

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();

        // The static call of the library's 1.x releases.
        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);

        /// <summary>Entry point for the phone's back key. Returns false when no popup is open (the
        /// navigation stack handles the key); otherwise the top popup gets it and, unless it
        /// consumes it, is closed.</summary>
        public static bool SendBackButtonPressed()
        {
            var top = Instance.PopupStack.LastOrDefault();
            if (top == null)
                return false;
            if (!top.SendBackButtonPressed())
                Instance.RemovePageAsync(top);
            return true;
        }

        sealed class PopupNavigationImpl : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

            // Runs on the UI thread (the phone's), where the stack is read and pages appear.
            static Task OnUiThread(System.Action action)
            {
                if (Device.IsInvokeRequired)
                    return Device.InvokeOnMainThreadAsync(action);
                action();
                return Task.CompletedTask;
            }

            public Task PushAsync(PopupPage page, bool animate = true) => OnUiThread(() =>
            {
                if (stack.Contains(page))
                    return;
                if (Application.Current != null)
                    page.Parent = Application.Current;   // so DisplayAlert etc. reach the app
                // The popups' own Navigation.PushAsync (e.g. the login popup opening the main page) goes to
                // the app's navigation stack under the popups.
                if (page.Navigation is NavigationProxy proxy && proxy.Inner == null)
                    proxy.Inner = new AppNavigation();
                page.IsPlatformEnabled = true;           // shown: DisplayAlert is sent at once, not queued
                stack.Add(page);
                page.SendAppearing();
            });

            public Task PopAsync(bool animate = true) => OnUiThread(() => Remove(stack.LastOrDefault()));

            public Task PopAllAsync(bool animate = true) => OnUiThread(() =>
            {
                while (stack.Count > 0)
                    Remove(stack[stack.Count - 1]);
            });

            public Task RemovePageAsync(PopupPage page, bool animate = true) => OnUiThread(() => Remove(page));

            void Remove(PopupPage page)
            {
                if (page != null && stack.Remove(page))
                    page.SendDisappearing();
            }
        }

        /// <summary>The navigation of Application.Current.MainPage, looked up at each call.</summary>
        sealed class AppNavigation : INavigation
        {
            static INavigation Nav => Application.Current.MainPage.Navigation;
            public IReadOnlyList<Page> ModalStack => Nav.ModalStack;
            public IReadOnlyList<Page> NavigationStack => Nav.NavigationStack;
            public void InsertPageBefore(Page page, Page before) => Nav.InsertPageBefore(page, before);
            public Task<Page> PopAsync() => Nav.PopAsync();
            public Task<Page> PopAsync(bool animated) => Nav.PopAsync(animated);
            public Task<Page> PopModalAsync() => Nav.PopModalAsync();
            public Task<Page> PopModalAsync(bool animated) => Nav.PopModalAsync(animated);
            public Task PopToRootAsync() => Nav.PopToRootAsync();
            public Task PopToRootAsync(bool animated) => Nav.PopToRootAsync(animated);
            public Task PushAsync(Page page) => Nav.PushAsync(page);
            public Task PushAsync(Page page, bool animated) => Nav.PushAsync(page, animated);
            public Task PushModalAsync(Page page) => Nav.PushModalAsync(page);
            public Task PushModalAsync(Page page, bool animated) => Nav.PushModalAsync(page, animated);
            public void RemovePage(Page page) => Nav.RemovePage(page);
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true)
            => PopupNavigation.Instance.PopAsync(animate);
    }
}
