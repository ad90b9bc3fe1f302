/*
 * Builds a menu page listing three diary links, each opening its own page, plus a button that goes
 * back. The XAML must load before the other setup steps, because they use controls it creates.
 */
using MelbeRel.Views.CustomViews;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionDiaryMenu : ContentPage
    {
        public EmotionDiaryMenu()
        {
            InitializeComponent();
            // Links appear in the order they are added: own diary, then negative, then positive.
            SetData();
            SetButtonClickHandlers();
        }

        private void SetButtonClickHandlers()
        {
            // Pops this page off the navigation stack, returning to the page beneath it.
            MyZoneButton.Clicked += async (sender, args) => await Navigation.PopAsync();
        }

        private void SetData()
        {
            AddElementToChildView(ElementsStackLayout.Children, new EmotionDiary(), "Mój dziennik emocji");
            AddElementToChildView(ElementsStackLayout.Children, new NegativeEmotionsDiary(), ReturnTextDependingOnEmotion("negatywne"));
            AddElementToChildView(ElementsStackLayout.Children, new PositiveEmotionsDiary(), ReturnTextDependingOnEmotion("pozytywne"));
        }

        private void AddElementToChildView(IList<View> sourceView, Page pageGoTo, string text) => sourceView.Add(new MyZoneMainListElement(pageGoTo, text));

        /// <summary>
        /// Splices the given word into a fixed sentence, so "negatywne" and "pozytywne" give
        /// matching captions.
        /// </summary>
        private string ReturnTextDependingOnEmotion(string emotion) => "Wydarzenia, które wywołują moje " + emotion + " emocje lub myśli";
    }
}
