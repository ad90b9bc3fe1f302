/*
 * Builds the app's main menu page: a grid of twelve image buttons, one per chapter, plus three
 * fixed buttons for the about page, the user's own area and the bot page. The constructor fills an
 * observable list of MenuButton items, binds it to the collection view and sizes the view from the
 * item count. Picking a grid item resolves its chapter and pushes a MainChapterPage for it, then
 * clears the selection. The "my zone" button sends the user to MyZone, LoginPage or RegisterPage
 * depending on login state and whether a PIN is stored.
 */
using MelbeRel.Enums;
using MelbeRel.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenu : ContentPage
    {
        public MainMenu()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Must run before the two setup calls below, since they use collectionView and the
            // named buttons that the XAML load creates.
            InitializeComponent();
            // Points XAML bindings at this page, so they resolve against its public members such
            // as buttonHeight and columnNumber.
            BindingContext = this;
            SetCollectionView();
            SetButtonClickHandlers();
        }

        /// <summary>
        /// Row height in units and items per row, used together to size the collection view.
        /// </summary>
        public int buttonHeight = 190;
        public int columnNumber = 2;

        ObservableCollection<MenuButton> Buttons;

        void SetCollectionView()
        {
            Buttons = new ObservableCollection<MenuButton>();
            // Items appear in the order they are added here. Each name must match a resource file
            // through ReturnPath.
            AddNewButton("ZACZNIJTUTAJ", ChapterNamesEnum.STARTHERE);
            AddNewButton("ORIENTACJA", ChapterNamesEnum.ORIENTATION);
            AddNewButton("TOZSAMOSC", ChapterNamesEnum.IDENTITY);
            AddNewButton("COMINGOUT", ChapterNamesEnum.COMINGOUT);
            AddNewButton("ROWNEPRAWA", ChapterNamesEnum.RIGHTS);
            AddNewButton("HISTORIA", ChapterNamesEnum.HISTORY);
            AddNewButton("RANDKI", ChapterNamesEnum.DATES);
            AddNewButton("JAKZNALEZC", ChapterNamesEnum.INFO);
            AddNewButton("JAKZADBAC", ChapterNamesEnum.WELLBEING);
            AddNewButton("GDZIESZUKAC", ChapterNamesEnum.HELP);
            AddNewButton("RADY", ChapterNamesEnum.ADVICES);
            AddNewButton("JAKWSPIERAC", ChapterNamesEnum.AID);

            collectionView.ItemsSource = Buttons;
            // Integer division gives whole rows: 12 items / 2 columns = 6 rows, times 190 = 1140.
            // An odd count such as 13 still gives 6, leaving no room for the last item's row.
            collectionView.HeightRequest = (Buttons.Count / columnNumber) * buttonHeight;
        }

        void AddNewButton(string pathName, ChapterNamesEnum chapter)
        {
            Buttons.Add(new MenuButton()
            {
                ImageSource = ImageSource.FromResource(ReturnPath(pathName)),
                Chapter = chapter
            });
        }
        string ReturnPath(string name)
        {
            // Builds an embedded resource name, e.g. "RADY" gives
            // MelbeRel.Images.MainMenu.Buttons.RADYbutton.png. The name passed in must match
            // the resource file name exactly, including case.
            return $"MelbeRel.Images.MainMenu.Buttons.{name}button.png";
        }

        void SetButtonClickHandlers()
        {
            AboutAppButton.Clicked += async (sender, args) =>
            {
                await Navigation.PushAsync(new AboutApp());
            };
            MyZoneButton.Clicked += async (sender, args) =>
            {
                await SetLoginPageAsync();
            };

            SearchButton.Clicked += async (sender, args) =>
            {
                await Navigation.PushAsync(new BotPage());
            };
        }

        /// <summary>
        /// Runs when the grid selection changes. It returns early on an empty selection or a
        /// non-MenuButton item, which includes the change raised by clearing the selection below.
        /// </summary>
        void SelectMenuButton(object sender, SelectionChangedEventArgs e)
        {
            if(!(e.CurrentSelection?.FirstOrDefault() is MenuButton selected))
                return;

            SetNavigation(selected);

            ((CollectionView)sender).SelectedItem = null;
        }
        async Task SetLoginPageAsync()
        {
            // The PIN check is awaited first, even when the user turns out to be logged in.
            var pinExists = await Classes.UserManager.CheckIfPinExists();

            // A logged-in user goes straight to MyZone. Otherwise a stored PIN means login, and no
            // PIN means registration.
            if (Classes.UserManager.IsUserLoggedIn)
            {
                await Navigation.PushAsync(new MyZone());
                return;
            }

            if (pinExists)
                await Navigation.PushAsync(new LoginPage(false));
            else
                await Navigation.PushAsync(new RegisterPage(false));
        }

        async void SetNavigation(MenuButton selected)
        {
            // Every listed chapter pushes a MainChapterPage for that same chapter. Any other value
            // pushes a fresh MainMenu on top of the current one.
            switch (selected.Chapter)
            {
                case ChapterNamesEnum.ADVICES:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.ADVICES));
                    break;
                case ChapterNamesEnum.AID:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.AID));
                    break;
                case ChapterNamesEnum.COMINGOUT:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.COMINGOUT));
                    break;
                case ChapterNamesEnum.DATES:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.DATES));
                    break;
                case ChapterNamesEnum.HELP:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.HELP));
                    break;
                case ChapterNamesEnum.HISTORY:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.HISTORY));
                    break;
                case ChapterNamesEnum.IDENTITY:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.IDENTITY));
                    break;
                case ChapterNamesEnum.INFO:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.INFO));
                    break;
                case ChapterNamesEnum.ORIENTATION:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.ORIENTATION));
                    break;
                case ChapterNamesEnum.RIGHTS:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.RIGHTS));
                    break;
                case ChapterNamesEnum.STARTHERE:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.STARTHERE));
                    break;
                case ChapterNamesEnum.WELLBEING:
                    await Navigation.PushAsync(new MainChapterPage(ChapterNamesEnum.WELLBEING));
                    break;
                default:
                    await Navigation.PushAsync(new MainMenu());
                    break;
            }
        }
    }
}
