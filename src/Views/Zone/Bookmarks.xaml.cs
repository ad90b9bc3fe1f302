/*
 * Rebuilds a stack of bookmark elements from the shared bookmark dictionary each time the page
 * appears; the zone button pops back to the previous page.
 */
using MelbeRel.Models;
using MelbeRel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.Zone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Bookmarks : ContentPage
    {
        public Bookmarks()
        {
	        InitializeComponent();

            // Attached once here rather than on appearing, so repeat appearances don't add
            // duplicate handlers.
            SetButtonClickHandlers();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Rebuilding on each appearance picks up bookmarks changed while the page was hidden.
            SetData();
        }


        #region Event handlers

        private void SetButtonClickHandlers()
        {
            MyZoneButton.Clicked += async (sender, args) =>
            {
                await Navigation.PopAsync();
            };
        }

        #endregion

        #region Functions

        private void SetData()
        {
            // Clearing first stops elements from piling up across appearances.
            ElementsStackLayout.Children.Clear();
            AddBookmarks();
        }

        private void AddBookmarks()
        {
            foreach(var x in BookmarkViewModel.BookmarksDictionary)
            {
                // One element per dictionary value, in the dictionary's enumeration order.
                ElementsStackLayout.Children.Add(new _CustomViews.MyZone.BookmarkElement(x.Value));
            }
        }

        #endregion
    }
}
