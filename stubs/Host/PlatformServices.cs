// Part of the phone stand-in: the Xamarin.Forms platform services that a phone's renderer
// would supply. There is no screen to draw on, so sizes are empty and only what the app's own
// code reaches is implemented.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MelbeRel.Host
{
    class PlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        readonly UiLoop _loop;

        public PlatformServices(UiLoop loop) => _loop = loop;

        public bool IsInvokeRequired => Thread.CurrentThread != _loop.Thread;

        public string RuntimePlatform => "Host";

        /// <summary>
        /// Always Light here, whereas a phone's platform services report the theme chosen on the
        /// device.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(_ => action(), null);

        /// <summary>Repeats the callback on the UI thread until it returns false.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _loop.Post(__ =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }, null));
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => throw new NotSupportedException("Nothing is cached here.");

        public string GetMD5Hash(string input) => throw new NotSupportedException("Nothing is cached here.");

        /// <summary>
        /// Every named size gives 14 here, whereas phone platforms return a size that depends on
        /// the NamedSize.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Ticker CreateTicker() => throw new NotSupportedException("Nothing is animated on a text screen.");

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("The app loads nothing from the network.");

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The app keeps its files itself.");

        public void OpenUriAction(Uri uri) => throw new NotSupportedException("The app opens addresses through Xamarin.Essentials.Browser.");

        public void QuitApplication() => throw new NotSupportedException("The app never quits itself.");
    }
}
