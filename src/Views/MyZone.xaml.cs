/*
 * Builds a page that, on construction, fills a stack layout with one green info entry and then
 * five list entries, each bound to a page to open, and wires two buttons. The menu button pops
 * this page, and the logout button signs out, clears bookmarks and returns to the navigation root.
 * Entries appear in the order they are added.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using MelbeRel.Views.CustomViews;
using MelbeRel.Views.Zone;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyZone : ContentPage
    {
        public MyZone()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the ElementsStackLayout this fills.
            SetData();
            SetButtonClickHandlers();
        }
        
        private void SetButtonClickHandlers()
        {
            MenuButton.Clicked += async (sender, args) => await Navigation.PopAsync();
            LogoutButton.Clicked += async (sender, args) => await LogoutAsync();
        }

        private async Task LogoutAsync()
        {
            UserManager.Logout();
            BookmarkViewModel.ClearBookmarks();
            // Removes every page above the root, including this one.
            await Navigation.PopToRootAsync();
        }

        private void SetData()
        {
            AddMyZoneInfoButton();
            // Each target page is constructed now, while this page is built, not when its entry is
            // tapped.
            AddElementToChildView(ElementsStackLayout.Children, "Moje zakładki", new Bookmarks());

            AddElementToChildView(ElementsStackLayout.Children, "Dziennik emocji", new EmotionDiaryMenu());
            AddElementToChildView(ElementsStackLayout.Children, "Przed coming outem", new ComingOutExcercise());
            AddElementToChildView(ElementsStackLayout.Children, "Ćwiczenie dla par",new CoupleExcerciseMenu());
            AddElementToChildView(ElementsStackLayout.Children, "Moje notatki", new Notes());
        }

        private void AddMyZoneInfoButton()
        {
            // The cast throws if the resource key is missing or does not hold a Color.
            var greenColor = (Color) Application.Current.Resources["ColorGreen"];

            var firstSubListElement = new MyZoneSubListElement(
                new SubchapterPage(new Chapter
                {
                    ChapterName = ChapterNamesEnum.STARTHERE,
                    ChapterNumber = 1,
                    Color = ChapterColorEnum.Yellow,
                    Name = "Co znajdę w aplikacji?"
                }, 2),
                "Dowiedz się więcej o Mojej strefie", greenColor, "GREEN")
            {
                Margin = new Thickness(5, 0, 10, 0)
            };

            // Added before the other entries, so it appears first.
            ElementsStackLayout.Children.Add(firstSubListElement);
        }

        private void AddElementToChildView(IList<View> source, string text, Page pageToGo = null)
        {
            source.Add(new MyZoneMainListElement(pageToGo, text));
        }
    }
}
