// The renderers' part of the stand-in phone, headless: which page (or popup) is on screen and its
// Appearing/Disappearing, IsPlatformEnabled on the pages, the dialogs, each list's item views,
// registered renderers (such as the head's Switch renderer), ScrollToAsync and Focus requests;
// and the user's side: the screen as text, taps, typing, answers, back and the camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Android.Standin;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace StandinPhone
{
    public partial class Phone
    {
        /// <summary>
        /// Every page and popup is laid out at this one fixed size, where a real device takes the
        /// size of its display, so layouts never see another size or a rotation.
        /// </summary>
        const int Width = 392, Height = 850;   // the screen in device-independent units
        readonly List<object> dialogs = new List<object>();
        readonly Dictionary<object, string> dialogTexts = new Dictionary<object, string>();
        readonly ConditionalWeakTable<Element, object> seen = new ConditionalWeakTable<Element, object>();
        readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        Page shownTop, shownLeaf, shownPopup;

        int OpenDialogs { get { lock (dialogs) return dialogs.Count; } }

        /// <summary>The top popup, else the page in front (top modal page, else the main page, down through its containers).</summary>
        public Page CurrentPage => TopPopup ?? shownLeaf;

        static Application App => Application.Current;
        static Page TopLevel => App?.MainPage == null ? null : App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;

        static Page Leaf(Page p) => p switch
        {
            FlyoutPage f => Leaf(f.IsPresented ? f.Flyout : f.Detail),
            IPageContainer<Page> c when c.CurrentPage != null => Leaf(c.CurrentPage),
            _ => p,
        };

        // Rg.Plugins.Popup's stand-in, found by name: PopupNavigation.Instance.PopupStack.
        static Type PopupNavigation => Type.GetType("Rg.Plugins.Popup.Services.PopupNavigation, Rg.Plugins.Popup");
        static IEnumerable<Page> Popups
        {
            get
            {
                var instance = PopupNavigation?.GetProperty("Instance")?.GetValue(null);
                return (instance?.GetType().GetProperty("PopupStack")?.GetValue(instance) as IEnumerable)?.OfType<Page>() ?? Enumerable.Empty<Page>();
            }
        }
        static Page TopPopup => Popups.LastOrDefault();

        static void ClosePopups()
        {
            var instance = PopupNavigation?.GetProperty("Instance")?.GetValue(null);
            instance?.GetType().GetMethod("PopAllAsync")?.Invoke(instance, new object[] { false });
        }

        void SubscribeDialogs()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => OpenDialog(a,
                $"[alert] \"{a.Title}\": {a.Message} " + string.Join(" ", new[] { a.Accept, a.Cancel }.Where(b => b != null).Select(b => $"[{b}]"))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => OpenDialog(a,
                $"[action sheet] \"{a.Title}\": " + string.Join(" ", (a.Buttons ?? new string[0]).Append(a.Destruction).Append(a.Cancel).Where(b => b != null).Select(b => $"[{b}]"))));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) => OpenDialog(a,
                $"[prompt] \"{a.Title}\": {a.Message} (answer the text, or [{a.Cancel}])"));
            // The busy state is only printed here; no activity indicator appears on the page as it
            // would on Android.
            MessagingCenter.Subscribe<Page, bool>(this, Page.BusySetSignalName, (p, busy) => Print($"[screen] busy {busy}"));
        }

        /// <summary>
        /// Unlike Forms on Android, no native dialog appears: the arguments wait in the list until
        /// an answer or back command sets their result, so the awaiting DisplayAlert,
        /// DisplayActionSheet or DisplayPromptAsync call does not finish before then.
        /// </summary>
        void OpenDialog(object args, string text)
        {
            lock (dialogs) { dialogs.Add(args); dialogTexts[args] = text; }
            Print(text);
        }

        /// <summary>The renderer pass, after each piece of work on the main thread.</summary>
        void Sync()
        {
            var top = TopLevel;
            if (top == null) return;
            foreach (var page in AllPages()) if (!page.IsPlatformEnabled) page.IsPlatformEnabled = true; // flushes queued alerts
            var leaf = Leaf(top);
            if (leaf != shownLeaf || top != shownTop)
            {
                var (oldTop, oldLeaf) = (shownTop, shownLeaf);
                (shownTop, shownLeaf) = (top, leaf);
                Print($"[screen] {Describe(leaf)}");
                if (top != oldTop) { oldTop?.SendDisappearing(); top.SendAppearing(); }
                else { oldLeaf?.SendDisappearing(); leaf.SendAppearing(); }
                top.Layout(new Rectangle(0, 0, Width, Height));
            }
            var popup = TopPopup;
            if (popup != shownPopup)
            {
                shownPopup = popup;
                Print(popup == null ? $"[screen] popups closed: {Describe(shownLeaf)}" : $"[screen] popup {Describe(popup)}");
                popup?.Layout(new Rectangle(0, 0, Width, Height));
            }
            foreach (var node in Nodes(popup ?? leaf, all: true)) Attach(node.Element);
        }

        IEnumerable<Page> AllPages()
        {
            var main = App.MainPage;
            var pages = new List<Page> { main };
            pages.AddRange(main.Navigation.ModalStack);
            pages.AddRange(main.Navigation.NavigationStack);
            pages.AddRange(Popups);
            for (var i = 0; i < pages.Count; i++)
                if (pages[i] is IPageContainer<Page> c && c.CurrentPage != null && !pages.Contains(c.CurrentPage)) pages.Add(c.CurrentPage);
                else if (pages[i] is FlyoutPage f) pages.AddRange(new[] { f.Flyout, f.Detail }.Where(p => p != null && !pages.Contains(p)));
            return pages.Where(p => p != null);
        }

        /// <summary>What a platform does once for each element it shows: a registered renderer, scroll and focus requests.</summary>
        void Attach(Element e)
        {
            if (!(e is VisualElement ve) || seen.TryGetValue(e, out _)) return;
            seen.Add(e, null);
            ve.IsPlatformEnabled = true;   // measured and laid out again when it changes, as a renderer would
            ve.FocusChangeRequested += (s, a) => { ((IElementController)s).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, a.Focus); a.Result = true; };
            if (ve is ScrollView sv)
                sv.ScrollToRequested += (s, a) => { sv.SetScrolledPosition(a.ScrollX, a.ScrollY); sv.SendScrollFinished(); };
            var type = Registrar.Registered.GetHandlerType(e.GetType());
            if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type)) return;
            var withContext = type.GetConstructor(new[] { typeof(Android.Content.Context) });
            // Only the renderer object is made and given its element; its native view is never
            // added to a parent view, so nothing of it is drawn or measured.
            var renderer = (IVisualElementRenderer)(withContext != null ? withContext.Invoke(new object[] { Forms.Context }) : Activator.CreateInstance(type));
            renderer.SetElement(ve);
            renderers.Add(ve, renderer);
        }

        static string Describe(Page p) => p == null ? "nothing" : $"{p.GetType().Name}" + (string.IsNullOrEmpty(p.Title) ? "" : $" \"{p.Title}\"");

        // ---- the visible tree ----

        /// <summary>An element on screen; Item is "LIST#N" for the root of a list's item view.</summary>
        public class Node
        {
            public Element Element;
            public int Depth;
            public string Item;
        }

        /// <summary>The elements below root in screen order; a hidden element's children are left out unless all.</summary>
        IEnumerable<Node> Nodes(Element root, bool all = false, int depth = 0)
        {
            if (root == null) yield break;
            yield return new Node { Element = root, Depth = depth };
            if (!all && root is VisualElement v && !v.IsVisible) yield break;
            var items = Items(root);
            if (items != null)
            {
                for (var i = 0; i < items.Count; i++)
                {
                    var first = true;
                    foreach (var n in Nodes(items[i], all, depth + 1))
                    {
                        if (first) n.Item = $"{NameOf(root) ?? root.GetType().Name}#{i}";
                        first = false;
                        yield return n;
                    }
                }
                yield break;
            }
            var children = root is TableView t ? t.Root.SelectMany(s => s).Cast<Element>()
                : root is ViewCell vc ? new Element[] { vc.View }
                : ((IElementController)root).LogicalChildren;
            foreach (var child in children.ToList())
                foreach (var n in Nodes(child, all, depth + 1)) yield return n;
        }

        /// <summary>A list's item views (ListView cells made from its ItemTemplate; a list stand-in's children), else null.</summary>
        static IList<Element> Items(Element e)
        {
            if (e is ListView lv)
            {
                var cells = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
                if (!lv.IsGroupingEnabled) return Enumerable.Range(0, cells.Count).Select(i => (Element)cells[i]).ToList();
                return Enumerable.Range(0, cells.Count).SelectMany(g => ((IEnumerable)cells.GetGroup(g)).Cast<Element>()).ToList();
            }
            return IsList(e) ? ((Layout)e).Children.Cast<Element>().ToList() : null;
        }

        static bool IsList(Element e) => e is Layout && e.GetType().GetMethod("TapItem", new[] { typeof(int) }) != null;

        static readonly MethodInfo nameOf = typeof(NameScope).GetMethod("NameOf", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        /// <summary>The StyleId, else the x:Name from the nearest name scope that knows the element.</summary>
        public static string NameOf(Element e)
        {
            if (!string.IsNullOrEmpty(e.StyleId)) return e.StyleId;
            for (Element a = e; a != null; a = a.Parent)
                if (NameScope.GetNameScope(a) is NameScope scope && nameOf.Invoke(scope, new object[] { e }) is string name) return name;
            return null;
        }

        static string TextOf(Element e)
        {
            switch (e)
            {
                case Label l: return l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                case Button b: return b.Text;
                case InputView i: return i.Text ?? "";
                case Page p: return p.Title;
                case TextCell c: return c.Detail == null ? c.Text : c.Text + " | " + c.Detail;
                case SwitchCell c: return c.Text;
                case EntryCell c: return c.Text;
                case ToolbarItem t: return t.Text;
                default:
                    return e.GetType().GetProperties().FirstOrDefault(p => p.Name == "Text" && p.PropertyType == typeof(string))?.GetValue(e) as string;
            }
        }

        static bool Tappable(Element e) => (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().Any() == true;

        // Forms' own layouts show only when they have a name or take taps; their children show either way.
        // Nor do unnamed elements that show nothing: hidden ones, and labels without text.
        static bool Plain(Element e) => NameOf(e) == null && (e.GetType().Assembly == typeof(View).Assembly
            && (e is Layout || e is ViewCell || e is BoxView) && !Tappable(e) && !(e is ListView)
            || e is VisualElement v && !v.IsVisible || e is Label l && string.IsNullOrEmpty(TextOf(l)));

        string Line(Node n)
        {
            var e = n.Element;
            var s = new StringBuilder(e.GetType().Name);
            var name = NameOf(e);
            if (name != null) s.Append(" #").Append(name);
            var text = TextOf(e);
            if (text != null && !(e is Page)) s.Append($" \"{text}\"");
            if (e is InputView input && input.GetType().GetProperty("Placeholder")?.GetValue(input) is string ph && !string.IsNullOrEmpty(ph)) s.Append($" placeholder=\"{ph}\"");
            if (e is Label label && label.TextDecorations.HasFlag(TextDecorations.Strikethrough)) s.Append(" [struck through]");
            if (e is Switch sw) s.Append(sw.IsToggled ? " [on]" : " [off]");
            if (e is SwitchCell sc) s.Append(sc.On ? " [on]" : " [off]");
            if (e is VisualElement ve && renderers.TryGetValue(ve, out var r) && r.GetType().GetProperty("Control")?.GetValue(r) is Android.Widget.Switch native)
                s.Append($" (native {(native.Checked ? "on" : "off")}, thumb {native.ThumbDrawable.ColorFilter?.ToString() ?? "default"})");
            if (e.GetType().GetProperty("IsChecked")?.GetValue(e) is bool isChecked) s.Append(isChecked ? " [x]" : " [ ]");
            if (e is Image img && img.Source != null) s.Append(" source=").Append(img.Source is FileImageSource f ? f.File : img.Source is UriImageSource u ? u.Uri.ToString() : img.Source.GetType().Name);
            if (e.GetType().GetProperty("DataSource")?.GetValue(e) is IEnumerable choices)   // a combo box's choices, as shown
                s.Append(" choices: ").Append(string.Join(", ", choices.Cast<object>().Select(c => $"\"{c}\"")));
            var items = Items(e);
            if (items != null) s.Append($" ({items.Count} items)");
            if (Tappable(e)) s.Append(" [tappable]");
            if (e is VisualElement v && !v.IsVisible) s.Append(" [hidden]");
            if (e is VisualElement d && !d.IsEnabled) s.Append(" [disabled]");
            return s.ToString();
        }

        /// <summary>The current page or popup as text: one element a line, list items numbered, then any open dialog.</summary>
        public string Screen()
        {
            var s = new StringBuilder();
            var page = CurrentPage;
            if (page == null) return "(no page)";
            s.AppendLine(page == shownLeaf ? $"page {Describe(page)}" : $"popup {Describe(page)} over {Describe(shownLeaf)}");
            foreach (var t in page.ToolbarItems) s.AppendLine($"  ToolbarItem \"{t.Text}\"");
            var shown = new Stack<int>();   // depths of the printed ancestors: plain layouts add no indent
            foreach (var n in Nodes(page).Skip(1))
            {
                while (shown.Count > 0 && shown.Peek() >= n.Depth) shown.Pop();
                var indent = new string(' ', 2 * shown.Count + 2);
                if (n.Item != null) { s.AppendLine(indent + n.Item); shown.Push(n.Depth); indent += "  "; }
                if (Plain(n.Element)) continue;
                s.AppendLine(indent + Line(n));
                if (n.Item == null) shown.Push(n.Depth);
            }
            lock (dialogs) foreach (var d in dialogs) s.AppendLine("open " + dialogTexts[d]);
            return s.ToString().TrimEnd();
        }

        // ---- the user's side ----

        /// <summary>NAME (x:Name or StyleId, else a text, else the first of a type), LIST#N (item N of a list, from 0) or LIST#N/NAME, on the current page or popup.</summary>
        Element Find(string target)
        {
            var page = CurrentPage ?? throw new CommandException("no page on screen");
            var toolbar = page.ToolbarItems.FirstOrDefault(t => t.Text == target);
            if (toolbar != null) return toolbar;
            Element scope = page;
            var hash = target.IndexOf('#');
            if (hash > 0)
            {
                var list = Find(target.Substring(0, hash));
                var rest = target.Substring(hash + 1);
                var slash = rest.IndexOf('/');
                var items = Items(list) ?? throw new CommandException($"'{target.Substring(0, hash)}' is not a list");
                if (!int.TryParse(slash < 0 ? rest : rest.Substring(0, slash), out var i) || i < 0 || i >= items.Count)
                    throw new CommandException($"'{target.Substring(0, hash)}' has {items.Count} items (0 to {items.Count - 1})");
                if (slash < 0) return items[i];
                scope = items[i];
                target = rest.Substring(slash + 1);
            }
            var nodes = Nodes(scope).ToList();
            return (nodes.FirstOrDefault(n => NameOf(n.Element) == target) ?? nodes.FirstOrDefault(n => TextOf(n.Element)?.Trim() == target)
                ?? nodes.FirstOrDefault(n => n.Element is Image i && i.Source is FileImageSource f && f.File == target)
                ?? nodes.FirstOrDefault(n => n.Element.GetType().Name == target))?.Element
                ?? throw new CommandException($"nothing named or showing '{target}' on {Describe(page)}");
        }

        /// <summary>Refuses what the user can't reach: hidden or disabled, itself or a parent.</summary>
        static Element Usable(Element e)
        {
            for (var a = e; a != null; a = a.Parent)
                if (a is VisualElement v && (!v.IsVisible || !v.IsEnabled))
                    throw new CommandException($"'{NameOf(e) ?? TextOf(e) ?? e.GetType().Name}' is {(v.IsVisible ? "disabled" : "hidden")}" + (a == e ? "" : $" (inside {a.GetType().Name} {NameOf(a)})"));
            return e;
        }

        void Tap(string target)
        {
            var e = Usable(Find(target));
            var hash = target.IndexOf('#');
            if (hash > 0 && !target.Contains('/')) { TapItem(e, true); return; }
            switch (e)
            {
                case ToolbarItem t: ((IMenuItemController)t).Activate(); return;
                case IButtonController b: b.SendClicked(); return;
                case Switch s when renderers.TryGetValue(s, out var r) && r.GetType().GetProperty("Control")?.GetValue(r) is Android.Widget.Switch native:
                    native.Toggle(); return;   // the native widget takes the tap; its renderer tells Forms
                case Switch s: s.IsToggled = !s.IsToggled; return;
                case CheckBox c: c.IsChecked = !c.IsChecked; return;
                case RadioButton rb: rb.IsChecked = true; return;
                case SwitchCell sc: sc.On = !sc.On; return;
                case InputView i: Focus(i, true); return;
            }
            var tap = e.GetType().GetMethod("Tap", Type.EmptyTypes);   // stand-in controls' own tap (e.g. a check box)
            if (tap != null) { tap.Invoke(e, null); return; }
            for (var a = e; a != null && !(a is Page); a = a.Parent)
            {
                if ((a as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer g) { g.SendTapped((View)a); return; }
                if (a.Parent is ListView || a.Parent != null && IsList(a.Parent)) { TapItem(a, false); return; }
            }
            throw new CommandException($"'{target}' ({e.GetType().Name}) takes no tap");
        }

        /// <summary>A tap on a list's item view: list stand-ins take TapItem(index), then the item's first tap gesture fires, as a finger
        /// on it would. A whole ListView row (row) takes its first tap gesture, else the list's ItemSelected/ItemTapped. A tap nothing takes is refused.</summary>
        void TapItem(Element item, bool row)
        {
            var list = item.Parent;
            var index = Items(list).IndexOf(item);
            var gesture = row || !(list is ListView) ? Nodes(item).Select(n => n.Element).FirstOrDefault(x => Tappable(x) && ((View)x).IsVisible) as View : null;
            if (gesture == null && !Listened(list, "ItemTapped") && !Listened(list, "ItemSelected"))
                throw new CommandException($"item {index} of '{NameOf(list) ?? list.GetType().Name}' takes no tap");
            if (!(list is ListView lv)) list.GetType().GetMethod("TapItem", new[] { typeof(int) }).Invoke(list, new object[] { index });
            else if (gesture == null) lv.NotifyRowTapped(index, item as Cell);
            gesture?.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(gesture);
        }

        /// <summary>Whether anything handles the list's event (its backing field, in the list's type or a base type).</summary>
        static bool Listened(Element list, string name)
        {
            for (var t = list.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.GetValue(list) != null) return true;
            return false;
        }

        static void Focus(VisualElement e, bool focused) => ((IElementController)e).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        /// <summary>Focus, the text as typed, then focus leaves (Unfocused runs, as when the user moves on).</summary>
        void TypeText(string target, string text)
        {
            var e = Usable(Find(target));
            var property = e.GetType().GetProperties().FirstOrDefault(p => p.Name == "Text" && p.PropertyType == typeof(string) && p.CanWrite);
            if (!(e is InputView) && !(e is EntryCell) || property == null) throw new CommandException($"'{target}' ({e.GetType().Name}) takes no typing");
            if (e is VisualElement v) Focus(v, true);
            // The whole text replaces the old one in a single set, so TextChanged runs once with
            // the final text, where typing on a device changes it one character at a time.
            property.SetValue(e, text);
            if (e is VisualElement w) Focus(w, false);
        }

        void Answer(string choice)
        {
            object d;
            lock (dialogs) d = dialogs.LastOrDefault();
            switch (d)
            {
                case null: throw new CommandException("no dialog is open");
                case AlertArguments a when choice == a.Accept || choice == a.Cancel: a.SetResult(choice == a.Accept); break;
                case ActionSheetArguments s when (s.Buttons ?? new string[0]).Append(s.Cancel).Append(s.Destruction).Contains(choice): s.SetResult(choice); break;
                case PromptArguments p: p.SetResult(choice == p.Cancel ? null : choice); break;
                default: throw new CommandException($"'{choice}' is not a button of the open dialog");
            }
            lock (dialogs) { dialogs.Remove(d); dialogTexts.Remove(d); }
        }

        /// <summary>The back key: an open dialog is cancelled, else the top popup takes it, else the activity (pages, then finishing).</summary>
        void Back()
        {
            object d;
            lock (dialogs) d = dialogs.LastOrDefault();
            if (d != null)
            {
                if (d is AlertArguments a) a.SetResult(false);
                else if (d is ActionSheetArguments s) s.SetResult(s.Cancel);
                else if (d is PromptArguments p) p.SetResult(null);
                lock (dialogs) { dialogs.Remove(d); dialogTexts.Remove(d); }
                return;
            }
            if (PopupNavigation?.GetMethod("SendBackButtonPressed")?.Invoke(null, null) is true) return;
            var activity = DeviceHost.Current ?? throw new CommandException("no activity runs");
            activity.OnBackPressed();
        }

        void Scan(string text)
        {
            var page = CurrentPage;
            var deliver = page?.GetType().GetMethod("DeliverScan", new[] { typeof(string) }) ?? throw new CommandException($"no scanner on screen ({Describe(page)})");
            if (!(bool)deliver.Invoke(page, new object[] { text })) Print("[camera] the scanner is not scanning");
        }
    }
}
