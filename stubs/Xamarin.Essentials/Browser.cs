// Stand-in for Xamarin.Essentials.Browser, the phone's browser. There is no browser here, so
// the address the app asks to open is written to standard output.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("Browser opens " + uri);
            return Task.CompletedTask;
        }
    }
}
