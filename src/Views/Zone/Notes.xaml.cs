/*
 * A page that lists notes. Each time it appears, it rebuilds one stack: a button that opens an
 * empty note editor, then one view per note fetched from the view model. The back button pops this
 * page off the navigation stack.
 */
using MelbeRel.Classes;
using MelbeRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using MelbeRel.Views._CustomViews.MyZone;
using System;
using MelbeRel.Models;
using MelbeRel.Views.CustomViews;

namespace MelbeRel.Views.Zone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Notes : ContentPage
    {
        public NotesViewModel ViewModel { get; set; }
        public Notes()
        {
            ViewModel = new NotesViewModel();
            InitializeComponent();
            SetButtonClickHandlers();           
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // This reloads on every appearance, not just the first, so notes changed on a page
            // pushed from here show up after returning.
            await SetDataAsync();        
        }
        private void SetButtonClickHandlers()
        {
            MyZoneButton.Clicked += async (object sender, EventArgs args) =>
            {
                await Navigation.PopAsync();
            };
        }

        public async Task SetDataAsync()
        {
            // Clearing first keeps earlier appearances from stacking duplicate rows.
            ElementsStackLayout.Children.Clear();
            ElementsStackLayout.Children.Add(new NewInputButton(new NoteEdit(false, null)));
            await AddNotesAsync();
        }

        private async Task AddNotesAsync()
        {
            var notesToAdd = await ViewModel.GetNotesAsync();
            foreach (var note in notesToAdd)
            {
                // Each note view gets this page and the shared view model.
                ElementsStackLayout.Children.Add(new Note(note, this, ViewModel));
            }
        }
    }
}
