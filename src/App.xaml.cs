using MelbeRel.Classes;
using MelbeRel.Views;
using MelbeRel.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System;

namespace MelbeRel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        // The XAML compiler looks up the xct xmlns only in assemblies this one references, and
        // the XAML's TouchEffect is the toolkit's only use; naming it here keeps the reference.
        static readonly Type TouchEffectType = typeof(Xamarin.CommunityToolkit.Effects.TouchEffect);

        public App()
        {
            // Must run first so the colour and style resources exist before MainMenu is built.
            InitializeComponent();
            MainPage = new NavigationPage(new MainMenu());
        }
        /// <summary>
        /// OnStart is async void, so exceptions escape to the platform and the base does not await
        /// it; the key is prepared before bookmarks load, which may depend on it.
        /// </summary>
        protected override async void OnStart()
        {
            await CheckEncryptionKeyAsync();
            BookmarkViewModel.InitializeBookmarks();
        }

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {

        }

        public async Task CheckEncryptionKeyAsync()
        {
            await EncryptionManager.PrepareEncriptionKeyAsync();
        }
    }
}
