/*
 * Lists the user's coming-out exercise entries and is rebuilt each time it appears. The stack is
 * cleared, a button is added that opens a blank edit page, and then one view is added for each
 * entry that the view model returns. MyZoneButton pops back to the previous page.
 */
using MelbeRel.ViewModels;
using MelbeRel.Views.CustomViews;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComingOutExcercise : ContentPage
    {
        public ComingOutExcerciseViewModel ViewModel { get; set; }

        public ComingOutExcercise()
        {
            ViewModel = new ComingOutExcerciseViewModel();
            InitializeComponent();
            MyZoneButton.Clicked += async (sender, args) => await Navigation.PopAsync();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await SetDataAsync();
        }

        private async Task SetDataAsync()
        {
            // Rebuilt on every appearance, so entries saved or deleted elsewhere show on return.
            ElementsStackLayout.Children.Clear();
            // The new-entry button goes in first, so it always sits above the entries. Its edit
            // page is created anew on each rebuild.
            ElementsStackLayout.Children.Add(new NewInputButton(new ComingOutExcerciseEdit(false)));

            foreach (var input in await ViewModel.GetComingOutExcerciseInputsAsync())
            {
                ElementsStackLayout.Children.Add(new ComingOutExcerciseInput(input));
            }
        }
    }
}
