/*
 * Renders one couple-exercise entry with its text and an owner label, plus delete and edit
 * buttons. The constructor stores the entry, its hosting page and the view model, loads the XAML,
 * binds the view to itself, then fills the labels and wires the buttons. Deleting asks for
 * confirmation on the hosting page, removes the entry through the view model, and reloads the
 * page.
 */
using MelbeRel.Models;
using MelbeRel.Enums;
using MelbeRel.ViewModels;
using MelbeRel.Views.Zone;

using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.MyZone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class CoupleExcerciseViewElement : ContentView
    {
        public CoupleExcerciseElement Data { get; set; }
        public CoupleExcerciseExpectations CurrentPage { get; set; }
        public CoupleExcerciseViewModel ViewModel { get; set; }

        public CoupleExcerciseViewElement(CoupleExcerciseElement element, CoupleExcerciseExpectations currentPage, CoupleExcerciseViewModel viewModel)
        {
            Data = element;
            CurrentPage = currentPage;
            ViewModel = viewModel;

            // Must run before SetData, because the labels exist only once the XAML is loaded.
            InitializeComponent();

            BindingContext = this;

            SetData();
            SetButtonClickHandlers();
        }
        private void SetData()
        {
            DescriptionLabel.Text = Data.Text;
            // Any type other than ME is labelled as the partner's entry.
            WhoLabel.Text = Data.Type == CoupleExcerciseEnum.ME ? "Mój wpis" : "Twój wpis";
        }
        private void SetButtonClickHandlers()
        {
            DeleteButton.Clicked += async (sender, args) => { await DeleteElementAsync(); };
            // Pushes an edit page for this same element onto the view's navigation stack.
            EditDescriptionButton.Clicked += async (sender, args) => { await Navigation.PushAsync(new CoupleExcerciseEdit(true, Data)); };
        }
        private async Task DeleteElementAsync()
        {
            // Nothing is removed unless the user picks "Tak"; after removal the page reloads its
            // data.
            if (await CurrentPage.DisplayAlert("Usuwanie", "Czy na pewno chcesz usunąć ten wpis?", "Tak", "Nie"))
            {
                ViewModel.DeleteElement(Data);
                await CurrentPage.SetDataAsync();
            }
        }
    }
}
