using MelbeRel.Views.CustomViews;
using MelbeRel.Views.Zone.CoupleExcercise;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseMenu : ContentPage
    {
        /// <summary>
        /// InitializeComponent must run first, because SetData and SetButtonClickHandlers use the
        /// XAML-named elements ElementsStackLayout and MyZoneButton.
        /// </summary>
        public CoupleExcerciseMenu()
        {
            InitializeComponent();
            SetData();
            SetButtonClickHandlers();
        }

        private void SetButtonClickHandlers()
        {
            // Goes back by popping this page off the navigation stack.
            MyZoneButton.Clicked += async (sender, args) =>
            {
                await Navigation.PopAsync();
            };
        }

        private void SetData()
        {
            // The call order sets the on-screen order: the about entry comes first, then the test
            // menu. Both target pages are created when this menu is built, not on tap.
            AddElementToChildView(ElementsStackLayout.Children, new CoupleExcerciseAbout(), "Dowiedz się więcej o ćwiczeniu");
            AddElementToChildView(ElementsStackLayout.Children, new CoupleExcerciseTestMenu(), "Wykonaj ćwiczenie z osobą partnerską");
        }

        private void AddElementToChildView(IList<View> sourceView, Page pageGoTo, string text)
        {
            // Pairs the target page with its label text.
            sourceView.Add(new MyZoneMainListElement(pageGoTo, text));
        }
    }
}
