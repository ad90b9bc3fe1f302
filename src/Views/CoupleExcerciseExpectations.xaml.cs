/*
 * Builds a page that lists couple-exercise elements loaded through the view model. Each time the
 * page appears, its stack layout is cleared and rebuilt in this order: an instruction label, a
 * new-input button, one view per element, and a continue button only when at least one element
 * exists. The menu button pops this page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelbeRel.ViewModels;
using MelbeRel.Models;
using MelbeRel.Views._CustomViews.MyZone;
using MelbeRel.Views.CustomViews;
using MelbeRel.Views.Zone.CoupleExcercise;
using MelbeRel.Views.Zone;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseExpectations : ContentPage
    {
        /// <summary>
        /// Reset to the loaded element count on every rebuild.
        /// </summary>
        private int _elementsNumber;
        public CoupleExcerciseViewModel ViewModel { get; set; }

        public CoupleExcerciseExpectations()
        {
            ViewModel = new CoupleExcerciseViewModel();
            InitializeComponent();
            SetButtonClickHandlers();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Reloading on each appearance lets edits made on pushed pages show up after returning
            // here.
            await SetDataAsync();
        }
        private void SetButtonClickHandlers()
        {
            CoupleExcerciseMenuButton.Clicked += async (object sender, EventArgs args) => await Navigation.PopAsync();
        }
        public async Task SetDataAsync()
        {
            // Clearing first keeps repeated appearances from duplicating children.
            ElementsStackLayout.Children.Clear();
            ElementsStackLayout.Children.Add(new Label
            {
                Margin = new Thickness(20, 0),
                Text = "Wpiszcie wasze oczekiwania i ograniczenia dotyczące dzielenia się informacjami na temat waszego związku z otoczeniem."
            });
            ElementsStackLayout.Children.Add(new NewInputButton(new CoupleExcerciseEdit(false, null)));
            // With zero elements no continue button is added; with three, it follows the three
            // element views.
            if (await AddExpectationsAsync() > 0)
            {
                ElementsStackLayout.Children.Add(new GoToPageButton(new CoupleExcerciseTest(), "Przejdź dalej"));
            }
        }
        private async Task<int> AddExpectationsAsync()
        {
            ICollection<CoupleExcerciseElement> elements = await ViewModel.GetAllElementsDataAsync();
            _elementsNumber = elements.Count;
            foreach (CoupleExcerciseElement element in elements)
            {
                // Each element view gets this page and the shared view model.
                ElementsStackLayout.Children.Add(new CoupleExcerciseViewElement(element, this, ViewModel));
            }
            return elements.Count;
        }
    }
}
