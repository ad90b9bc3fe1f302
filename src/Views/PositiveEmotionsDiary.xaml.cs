using MelbeRel.Enums;
using MelbeRel.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PositiveEmotionsDiary : ContentPage
    {
        public EmotionDiaryViewModel ViewModel { get; set; }

        public PositiveEmotionsDiary()
        {
            ViewModel = new EmotionDiaryViewModel();
            InitializeComponent();
            // Must follow InitializeComponent, which creates EmotionDiaryButton from the XAML;
            // before that the field is null.
            SetButtonClickHandlers();
        }

        /// <summary>
        /// Reloads the diary on every appearance so entries recorded elsewhere show when navigating
        /// back.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await SetData();
        }

        private void SetButtonClickHandlers()
        {
            EmotionDiaryButton.Clicked += async (sender, args) =>
            {
                await Navigation.PopAsync();
            };
        }

        private async Task SetData()
        {
            // OnAppearing runs again each time this page returns to the top of the stack, so the
            // layout is emptied before reloading to keep entries from one appearance from stacking
            // onto those of the last. The clear also drops the heading declared in XAML, so it is
            // put back above the entries.
            ContentStackLayout.Children.Clear();
            ContentStackLayout.Children.Add(TitleLabel);
            var diaryInputs = await ViewModel.GetDiaryInputsAsync(EmotionEnum.POSITIVE);
            foreach (var diaryInput in diaryInputs)
                ContentStackLayout.Children.Add(new Views.CustomViews.EmotionDiaryInput(diaryInput, EmotionEnum.POSITIVE, false));
        }
    }
}
