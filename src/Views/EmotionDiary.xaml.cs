/*
 * Builds a diary page whose stack layout is rebuilt each time the page appears. The layout is
 * cleared, then filled with a link to a subchapter page, a button for a new entry, and one element
 * per diary entry fetched through the view model. The menu button pops this page off the
 * navigation stack.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using MelbeRel.ViewModels;
using MelbeRel.Views.CustomViews;
using System.Collections.Generic;
using MelbeRel.Models;
using MelbeRel.Enums;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionDiary : ContentPage
    {
        public EmotionDiaryViewModel ViewModel { get; set; }
        
        public EmotionDiary()
        {
            this.ViewModel = new EmotionDiaryViewModel();
            InitializeComponent();

            SetButtonClickHandlers();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Rebuilding on every appearance lets entries saved on another page show up when the
            // user returns here.
            await SetDataAsync();
        }

        private void SetButtonClickHandlers()
        {
            this.EmotionDiaryMenuButton.Clicked += async (sender, args) => await Navigation.PopAsync();
        }

        private async Task SetDataAsync()
        {
            // Without this clear, each return to the page would append a second copy of every
            // element.
            this.ElementsStackLayout.Children.Clear();

            var color = (Color)Application.Current.Resources["ColorGreen"];

            SubchapterPage destination = new SubchapterPage(new Chapter
            {
                ChapterName = ChapterNamesEnum.WELLBEING,
                ChapterNumber = 3,
                Color = ChapterColorEnum.Yellow,
                Name = "Jak radzić sobie z trudnymi emocjami i myślami",
            }, -1);

            this.ElementsStackLayout.Children.Add(new MyZoneSubListElement(destination, "Dowiedz się więcej o dzienniku", color, "GREEN"));
            var newDiaryInput = new NewInputButton(new EmotionInputEdit(false, null));
            this.ElementsStackLayout.Children.Add(newDiaryInput);

            await AddDiaryInputsAsync();
        }

        private async Task AddDiaryInputsAsync()
        {
            List<DiaryInput> diaryInputs = await this.ViewModel.GetDiaryInputsAsync();
            // Entries are added below the link and the new-entry button, in the order the view
            // model returns them.
            foreach (var diaryInput in diaryInputs)
            {
                this.ElementsStackLayout.Children.Add(new EmotionDiaryInput(diaryInput, EmotionEnum.NEUTRAL, false));
            }
        }
    }
}
