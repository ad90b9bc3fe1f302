/*
 * Shows exercise instructions as ChapterText views stacked in ElementsStackLayout in call order,
 * and makes MenuButton return to the previous page.
 */
using MelbeRel.Views.CustomViews;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseAbout : ContentPage
    {
        public CoupleExcerciseAbout()
        {
            // Must come first, because the later steps use MenuButton and ElementsStackLayout,
            // which are set up here.
            InitializeComponent();

            SetButtonClickHandlers();
            AddText();
        }

        private void AddText()
        {
            // The first paragraph mixes plain text with a chapter link, so it is built here rather
            // than through AddTextElement.
            ChapterText basicChapterText = new ChapterText();
            basicChapterText.AddText("Przed wykonaniem ćwiczenia przeczytaj o tym");
            basicChapterText.AddChapterLink(" jak cieszyć się z otoczeniem waszym związkiem.", "DATES_1", "3");
            ElementsStackLayout.Children.Add(basicChapterText);

            AddTextElement("Razem z twoją osoba partnerską spróbujcie spisać wasze oczekiwania i ograniczenia dotyczące dzielenia się z innymi osobami informacjami na temat waszego związku.");

            AddTextElement("Następnie przy pomocy symboli wspólnie oznaczcie, które z nich są zgodne, które neutralne wobec siebie, a które powodują rozbieżności.");

            AddTextElement("Pamiętajcie, że rozbieżności w związku są czymś całkowicie naturalnym, ważne, aby umieć o nich rozmawiać w otwarty sposób i postarać się wytłumaczyć osobie partnerskiej skąd, wzięła się nasza opinia, postawa czy zachowanie.");
        }

        /// <summary>
        /// Each call adds one separate paragraph below those already added.
        /// </summary>
        private void AddTextElement(string text)
        {
            ChapterText basicChapterText = new ChapterText();
            basicChapterText.AddText(text);

            ElementsStackLayout.Children.Add(basicChapterText);
        }

        private void SetButtonClickHandlers()
        {
            // Pops this page off the navigation stack, returning to the page that pushed it.
            MenuButton.Clicked += async (sender, args) => await Navigation.PopAsync();
        }
    }
}
