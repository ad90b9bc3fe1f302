/*
 * Shows one main chapter. Each time the page appears, the list is cleared, a ChapterViewModel is
 * built asynchronously for the chapter name and its color, and it is bound to the page. The header
 * image is then loaded and the list filled with introduction texts followed by chapter entries.
 * Home pops to the root page; Next and Back push the neighbouring chapter's page after earlier
 * chapter pages are pruned from the navigation stack.
 */
using System;
using System.Threading.Tasks;
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using MelbeRel.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainChapterPage : ContentPage
    {
        private ChapterViewModel ViewModel { get; set; }
        /// <summary>
        /// Derived once from the chapter name in the constructor, then passed to the view model and
        /// to every list element.
        /// </summary>
        private ChapterColorEnum Color { get; set; }
        private ChapterNamesEnum ChapterName { get; set; }
        public MainChapterPage(ChapterNamesEnum chapterName)
        {
            ChapterName = chapterName;
            Color = ChapterInfoHolder.GetChapterColor(ChapterName);
            InitializeComponent();
            // Attached once here: OnAppearing runs on every return to the page, and a handler
            // added there each time would push one page per visit on a single tap.
            SetButtonClickHandlers();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Cleared first because OnAppearing runs again on every return, and SetData would
            // otherwise append a second copy of every entry.
            ChapterList.Children.Clear();
            await SetData();
        }

        private async Task SetData()
        {
            // The view model is rebuilt on each appearance rather than kept from the first visit.
            ViewModel = await ChapterViewModel.Create(ChapterName, Color);
            BindingContext = ViewModel;
            SetHeader();
            AddIntroduction();
            AddChapters();
        }

        private void SetHeader()
        {
            // The enum member's name followed by "header.png" must match an embedded resource in
            // this folder.
            Header.Source = ImageSource.FromResource(
                "MelbeRel.Images.MainMenu.Headers." +
                ChapterName.ToString() +
                "header.png");
        }

        private void SetButtonClickHandlers()
        {
            HomeButton.Clicked += async (sender, args) =>
            {
                await Navigation.PopToRootAsync();
            };

            NextButton.Clicked += async (sender, args) =>
            {
                 await GoToPageAsync(ChapterInfoHolder.GetNextMainChapter(ChapterName));
            };

            BackButton.Clicked += async (sender, args) =>
            {
                 await GoToPageAsync(ChapterInfoHolder.GetPreviousMainChapter(ChapterName));
            };
        }

        private void AddChapters()
        {
            // With no main chapter, the list keeps only the introduction texts.
            if (ViewModel.MainChapter == null) return;
            foreach (var chapter in ViewModel.MainChapter.Chapters)
            {
                ChapterList.Children.Add(GetMainListElement(chapter)); 
            }
        }

        private void AddIntroduction()
        {
            foreach (var text in ViewModel.MainChapter.IntroductionTexts)
            {
                 var chapterText = new ChapterText();
                 chapterText.AddText(text); 
                 ChapterList.Children.Add(chapterText);
            }
        }

        public async Task GoToPageAsync(Page pageToGo)
        {
            // Pruning happens before the push, so the current page is still on top and is skipped
            // by the loop.
            RemoveChaptersFromNavigation();
            await Navigation.PushAsync(pageToGo);
        }
        
        //DO NOT REMOVE FIRST (Always the main page) and BEFORE LAST PAGE (Always the last visited page)
        private void RemoveChaptersFromNavigation(){
            // Walks downward from the second-to-last index to 1, so removals never shift entries
            // not yet visited. Example: the stack is root, chapter A, another page, current. Count
            // is 4, so i is 2 then 1. Chapter A is removed, and the other page and the root stay.
            for (int i = Navigation.NavigationStack.Count - 2; i >= 1; i--)
            {
                var pageToRemove = Navigation.NavigationStack[i];
                if(pageToRemove.GetType() == typeof(MainChapterPage)) Navigation.RemovePage(pageToRemove);
            }
        }
        
        private ContentView GetMainListElement(Chapter chapter)
        {
            return new MainListElement(chapter, Color);
        }
    }
}
