// Part of the phone stand-in: starts the real App and does for it what a phone does, on a text
// screen. There is no renderer here, so the screen is the page's views written out as text, and
// touching, typing, alerts, the back button and page appearing are done by this class. The
// console program and the tests both drive the app through it.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MelbeRel.Host
{
    public class Phone : IDisposable
    {
        /// <summary>One thing on the screen that can be tapped or typed into.</summary>
        class Thing
        {
            public string Label;
            /// <summary>The x:Names of the thing and of the views it stands in.</summary>
            public List<string> Names;
            public Action Tap;
            public Action<string> Type;
        }

        readonly List<Thing> _things = new List<Thing>();
        Page _appeared;

        public UiLoop Loop { get; } = new UiLoop();
        public App App { get; private set; }
        /// <summary>The alert the app waits on, or null.</summary>
        public AlertArguments Alert { get; private set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

        public NavigationPage Navigation => (NavigationPage)App.MainPage;
        public Page Top => Navigation.CurrentPage;

        /// <summary>
        /// Sets up the platform, creates the real App, starts it and shows its main page.
        /// onError gets what escapes the app's code; by default it is thrown to the caller.
        /// </summary>
        public static Phone Start(Action<Exception> onError = null)
        {
            // A phone always has the app's data folder; off a phone it may need making.
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            // The app's texts are Polish, and so is the phone it runs on.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            var phone = new Phone();
            if (onError != null)
                phone.Loop.OnError = onError;
            phone.Do(() =>
            {
                var services = new PlatformServices(phone.Loop);
                Device.PlatformServices = services;
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
                MessagingCenter.Subscribe<Page, AlertArguments>(phone, Page.AlertSignalName, (page, alert) => phone.Alert = alert);
                phone.App = new App();
                Application.Current = phone.App;
                phone.App.SendStart();
            });
            return phone;
        }

        public void Dispose() => MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);

        /// <summary>
        /// Runs the action on the UI thread, then lets the app work until it is idle, sending
        /// Disappearing and Appearing whenever another page has come on top.
        /// </summary>
        public void Do(Action action)
        {
            Loop.Post(_ => action(), null);
            while (true)
            {
                Loop.RunUntilIdle(() => Alert != null, Timeout);
                if (Alert != null || App == null || Top == _appeared)
                    return;
                var leaving = _appeared;
                var coming = _appeared = Top;
                Loop.Post(_ =>
                {
                    leaving?.SendDisappearing();
                    // A phone's renderer enables the page it shows; alerts wait for that.
                    coming.IsPlatformEnabled = true;
                    coming.SendAppearing();
                }, null);
            }
        }

        /// <summary>The phone's back button.</summary>
        public void Back() => Do(() => Navigation.SendBackButtonPressed());

        /// <summary>Picks one of the open alert's buttons.</summary>
        public void Answer(bool accept)
        {
            var alert = Alert ?? throw new InvalidOperationException("No alert is open.");
            Alert = null;
            Do(() => alert.SetResult(accept));
        }

        public void Tap(int number) => (Find(number).Tap ?? throw new ArgumentException($"{number} is typed into: {number}=text"))();

        public void Type(int number, string text) => (Find(number).Type ?? throw new ArgumentException($"{number} cannot be typed into."))(text);

        /// <summary>
        /// Taps the nth thing whose label is the text, or else whose label holds it. A label may
        /// be x:Names from the page down, such as "ThoughtsButtons/POSITIVE".
        /// </summary>
        public void Tap(string label, int nth = 1) => Find(label, nth, thing => thing.Tap != null).Tap();

        /// <summary>Types into the entry or editor found as Tap finds a thing.</summary>
        public void Type(string label, string text) => Find(label, 1, thing => thing.Type != null).Type(text);

        Thing Find(int number)
        {
            if (number < 1 || number > _things.Count)
                throw new ArgumentException($"There is no {number} on the screen.");
            return _things[number - 1];
        }

        Thing Find(string label, int nth, Func<Thing, bool> canDo)
        {
            Screen();
            var things = _things.Where(canDo).ToList();
            var named = things.Where(thing => label.Split('/').All(part => thing.Label == part || thing.Names.Contains(part))).ToList();
            return (named.Count > 0 ? named : things.Where(thing => thing.Label.Contains(label))).Skip(nth - 1).FirstOrDefault()
                ?? throw new ArgumentException($"\"{label}\" is not on the screen:\n{Screen()}");
        }

        /// <summary>
        /// The page on top, or the open alert, as text in layout order; each thing that can be
        /// tapped or typed into gets a number.
        /// </summary>
        public string Screen()
        {
            _things.Clear();
            var screen = new StringBuilder();
            if (Alert != null)
            {
                var alert = Alert;
                screen.AppendLine($"== {alert.Title} ==");
                screen.AppendLine(alert.Message);
                if (alert.Accept != null)
                    screen.AppendLine(Add(null, alert.Accept, () => Answer(true)));
                if (alert.Cancel != null)
                    screen.AppendLine(Add(null, alert.Cancel, () => Answer(false)));
                return screen.ToString();
            }
            screen.AppendLine($"== {Top.GetType().Name} ==");
            Write(Top, screen);
            return screen.ToString();
        }

        string Add(Element element, string label, Action tap = null, Action<string> type = null, string shown = null)
        {
            var names = new List<string>();
            for (var view = element; view != null; view = view.Parent)
                names.Add(NameOf(view));
            _things.Add(new Thing { Label = label ?? "", Names = names, Tap = tap, Type = type });
            return $"[{_things.Count}] {shown ?? label}";
        }

        void Write(Element element, StringBuilder screen)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var line = Describe(element);
            if (line == null)
            {
                foreach (var child in Children(element))
                    Write(child, screen);
            }
            else if (line.Length > 0)
                screen.AppendLine(line);
        }

        /// <summary>A line for a view that is shown as one, "" for one not shown, null to go on into its children.</summary>
        string Describe(Element element)
        {
            if (element is View view)
            {
                var command = TouchEffect.GetCommand(view);
                if (command != null)
                {
                    var text = TextIn(view);
                    return Add(view, text, () => Do(() => command.Execute(null)), shown: view.Opacity < 1 ? text + " (dimmed)" : null);
                }
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                    return Add(view, TextIn(view), () => Do(() => tap.SendTapped(view)));
            }
            switch (element)
            {
                case Label label:
                    return Text(label);
                case Button button:
                    var buttonLabel = string.IsNullOrEmpty(button.Text) ? NameOf(button) : button.Text;
                    return Add(button, buttonLabel, () => Do(button.SendClicked), shown: button.IsEnabled ? null : buttonLabel + " (disabled)");
                case ImageButton imageButton:
                    return Add(imageButton, NameOf(imageButton) ?? "ImageButton", () => Do(imageButton.SendClicked));
                case RadioButton radio:
                    return Add(radio, radio.Content?.ToString(), () => Do(() => radio.IsChecked = true), shown: (radio.IsChecked ? "(x) " : "( ) ") + radio.Content);
                case Entry entry:
                    var entryLabel = entry.Placeholder ?? NameOf(entry);
                    var entryText = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    return Add(entry, entryLabel, type: text => Do(() => entry.Text = text), shown: $"{entryLabel}: {entryText}");
                case Editor editor:
                    var editorLabel = editor.Placeholder ?? NameOf(editor);
                    return Add(editor, editorLabel, type: text => Do(() => editor.Text = text), shown: $"{editorLabel}: {editor.Text}");
                case DatePicker datePicker:
                    return Add(datePicker, NameOf(datePicker), type: text => Do(() => datePicker.Date = DateTime.Parse(text)), shown: $"{NameOf(datePicker)}: {datePicker.Date:yyyy-MM-dd}");
                case SelectableItemsView items:
                    return string.Join(Environment.NewLine, (items.ItemsSource ?? new object[0]).Cast<object>()
                        .Select(item => Add(items, DescribeItem(item), () => Do(() => items.SelectedItem = item))));
                case Image _:
                case BoxView _:
                case ActivityIndicator _:
                case Xamarin.Forms.Shapes.Shape _:
                    return "";
                default:
                    return null;
            }
        }

        /// <summary>A label's text, each span that can be tapped numbered on its own.</summary>
        string Text(Label label)
        {
            if (label.FormattedText == null)
                return label.Text ?? "";
            return string.Concat(label.FormattedText.Spans.Select(span =>
            {
                var tap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap == null)
                    return span.Text;
                Add(label, span.Text.Trim(), () => Do(() => tap.SendTapped(label)));
                return $" [{_things.Count}: {span.Text.Trim()}] ";
            }));
        }

        /// <summary>The texts inside a view that is touched as a whole; its name where it has none.</summary>
        string TextIn(View view)
        {
            var texts = new List<string>();
            void Collect(Element element)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                    return;
                var text = (element as Label)?.Text ?? (element as Label)?.FormattedText?.ToString();
                if (!string.IsNullOrWhiteSpace(text))
                    texts.Add(text);
                foreach (var child in Children(element))
                    Collect(child);
            }
            Collect(view);
            if (texts.Count > 0)
                return string.Join(" | ", texts);
            return FirstName(view) ?? view.GetType().Name;
        }

        static string FirstName(Element element) => NameOf(element) ?? Children(element).Select(FirstName).FirstOrDefault(name => name != null);

        /// <summary>A collection item by its plain values, e.g. a menu tile by its chapter.</summary>
        static string DescribeItem(object item) => string.Join(", ", item.GetType().GetProperties()
            .Where(property => property.PropertyType == typeof(string) || property.PropertyType.IsEnum || property.PropertyType.IsPrimitive)
            .Select(property => property.GetValue(item)));

        /// <summary>Children in layout order: a grid's by row, then column.</summary>
        static IEnumerable<Element> Children(Element element)
        {
            var children = ((IElementController)element).LogicalChildren;
            if (element is Grid)
                return children.OrderBy(child => Grid.GetRow((BindableObject)child)).ThenBy(child => Grid.GetColumn((BindableObject)child));
            return children;
        }

        /// <summary>The x:Name that the XAML gave the view, read from its owner's generated field.</summary>
        static string NameOf(Element element)
        {
            for (var owner = element.Parent; owner != null; owner = owner.Parent)
            {
                var field = owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                    .FirstOrDefault(f => f.IsDefined(typeof(GeneratedCodeAttribute)) && ReferenceEquals(f.GetValue(owner), element));
                if (field != null)
                    return field.Name;
            }
            return null;
        }
    }
}
