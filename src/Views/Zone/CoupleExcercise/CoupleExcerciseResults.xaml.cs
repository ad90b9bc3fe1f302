/*
 * Builds a results page from the view model's last fetched result, stacking a banner and then
 * positive, negative and neutral sections. Each section has a header, then the "me" entries and
 * then the "you" entries, with a placeholder label wherever an entry list is empty. The layout is
 * rebuilt each time the page appears, and the button pops back to the previous page.
 */
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using MelbeRel.Views._CustomViews.MyZone;
using MelbeRel.Views.CustomViews;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.Zone.CoupleExcercise
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseResults : ContentPage
    {
        public CoupleExcerciseViewModel ViewModel { get; set; }
        public CoupleExcerciseResults()
        {
            ViewModel = new CoupleExcerciseViewModel();

            InitializeComponent();
            SetButtonClickHandlers();
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await SetDataAsync();
        }
        private void SetButtonClickHandlers()
        {
            ExcerciseButton.Clicked += async (sender, args) => await Navigation.PopAsync();
        }
        private async Task SetDataAsync()
        {
            // OnAppearing runs on every return to this page, so clearing first stops sections from
            // being appended twice.
            ElementsStackLayout.Children.Clear();
            AddElementToStack(new Image { Source = ImageSource.FromResource("MelbeRel.Images.MyZone.WYNIKIbanner.png") });
            // Awaited before any section is built, so every list lookup below runs after the
            // result is loaded.
            await ViewModel.GetLastResult();
            await AddElementsByTypeAsync(EmotionEnum.POSITIVE, "Zgodności");
            await AddElementsByTypeAsync(EmotionEnum.NEGATIVE, "Rozbieżności");
            await AddElementsByTypeAsync(EmotionEnum.NEUTRAL, "Neutralne");
        }

        /// <summary>
        /// Section order on screen follows the call order in SetDataAsync, and within a section
        /// "me" rows always come before "you" rows.
        /// </summary>
        private async Task AddElementsByTypeAsync(EmotionEnum type, string title)
        {
            AddElementToStack(new CoupleExcerciseResultHeader(type, title));
            AddElementToStack(new Label { Text = "Moje wpisy", FontFamily = "RobotoMedium" });
            await AddElementsByTypeAsync(type, CoupleExcerciseEnum.ME);
            AddElementToStack(new Label { Text = "Twoje wpisy", FontFamily = "RobotoMedium" });
            await AddElementsByTypeAsync(type, CoupleExcerciseEnum.YOU);
        }

        private async Task AddElementsByTypeAsync(EmotionEnum type, CoupleExcerciseEnum who)
        {
            ICollection<CoupleExcerciseElement> list = await ViewModel.GetListFromResult(type, who);
            // An empty list still gets one centred grey label, so an empty subsection stays
            // visible instead of collapsing; the return skips the loop.
            if (list.Count == 0)
            {
                AddElementToStack(new Label
                {
                    Text = "Brak",
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 18,
                    FontFamily = "RobotoLight",
                    TextColor = Color.LightGray,
                    Margin = 25
                });
                return;
            }
            foreach (var element in list)
            {
                AddElementToStack(new ChapterTablePoint(element.Text, null));
            }
        }
        /// <summary>
        /// Children are appended in call order, which is the vertical order on the page.
        /// </summary>
        public void AddElementToStack(View item) => ElementsStackLayout.Children.Add(item);
    }
}
