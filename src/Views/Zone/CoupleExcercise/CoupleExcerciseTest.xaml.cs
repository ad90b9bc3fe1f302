/*
 * Builds a scrolling exercise page from a banner image, an introduction, one item view per record
 * loaded through the view model, and a closing save button. The page rebuilds that stack each time
 * it appears. The save button calls back into SaveResult, which hands the collected item views to
 * the view model, then replaces this page with the results page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MelbeRel.ViewModels;
using MelbeRel.Views._CustomViews.Chapters;
using MelbeRel.Views._CustomViews.MyZone;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.Zone.CoupleExcercise
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseTest : ContentPage
    {
        public CoupleExcerciseViewModel ViewModel { get; set; }
        /// <summary>
        /// Holds only the item views, not the banner, introduction or button, so SaveResult passes
        /// the view model just the answers.
        /// </summary>
        private ICollection<CoupleExcerciseTestElement> _elementsInStack;

        public CoupleExcerciseTest()
        {
            ViewModel = new CoupleExcerciseViewModel();

            _elementsInStack = new List<CoupleExcerciseTestElement>();

            InitializeComponent();
            SetButtonClickHandlers();
        }

        /// <summary>
        /// Runs on every appearance, so coming back to this page reloads the items from the view
        /// model.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await SetData();
        }

        private void SetButtonClickHandlers()
        {
            BackButton.Clicked += async (sender, args) =>
            {
                await Navigation.PopAsync();
            };
        }

        private async Task SetData()
        {
            // Clearing first keeps repeated appearances from stacking a second banner,
            // introduction, item set and save button, and the saved items from holding the old set.
            ElementsStackLayout.Children.Clear();
            _elementsInStack.Clear();

            ElementsStackLayout.Children.Add(new Image
            {
                Source = ImageSource.FromResource("MelbeRel.Images.MyZone.CWICZENIEbanner.png"),
                Aspect = Aspect.AspectFit
            });

            ElementsStackLayout.Children.Add(new CoupleExcerciseIntroduction());

            // Items are awaited before the save button is added, so the button always ends up last
            // in the stack.
            await AddElements();

            AddSaveButton();
        }

        private async Task AddElements()
        {
            var dbElements = await ViewModel.GetAllElementsDataAsync();

            foreach (var dbElement in dbElements)
            {
                var element = new CoupleExcerciseTestElement(dbElement);
                _elementsInStack.Add(element);
                ElementsStackLayout.Children.Add(element);
            }
        }

        private void AddSaveButton()
        {
            // The button gets this page so it can call SaveResult.
            ElementsStackLayout.Children.Add(new CoupleExcerciseSaveButton(this));
        }

        public async Task SaveResult()
        {
            await ViewModel.SaveResult(_elementsInStack);

            await Navigation.PushAsync(new CoupleExcerciseResults());
            // Removing this page after pushing the results means Back on the results page skips
            // the exercise.
            Navigation.RemovePage(this);
        }
    }
}
