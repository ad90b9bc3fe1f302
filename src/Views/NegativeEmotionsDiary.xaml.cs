using MelbeRel.Models;
using MelbeRel.ViewModels;
using MelbeRel.Views.CustomViews;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NegativeEmotionsDiary : ContentPage
    {
        public EmotionDiaryViewModel ViewModel { get; set; }

        public NegativeEmotionsDiary()
        {
            ViewModel = new EmotionDiaryViewModel();

            InitializeComponent();

            SetButtonClickHandlers();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await SetData();
        }

        /// <summary>
        /// Subscribed once from the constructor rather than in OnAppearing, so repeated appearances
        /// never stack extra pop handlers.
        /// </summary>
        private void SetButtonClickHandlers()
        {
            EmotionDiaryButton.Clicked += async (sender, args) => await Navigation.PopAsync();
        }

        private async Task SetData()
        {
            // The page reloads on every appearance, so the list is cleared first; otherwise each
            // return to the page would append the entries again. The clear also drops the heading
            // declared in XAML, so it is put back above the entries.
            ContentStackLayout.Children.Clear();
            ContentStackLayout.Children.Add(TitleLabel);

            await AddDiaryInputs();
        }

        private async Task AddDiaryInputs()
        {
            // Only negative entries are loaded.
            var inputs = await ViewModel.GetDiaryInputsAsync(Enums.EmotionEnum.NEGATIVE);

            foreach (DiaryInput input in inputs)
                ContentStackLayout.Children.Add(new EmotionDiaryInput(input, Enums.EmotionEnum.NEGATIVE, true));
        }
    }
}
