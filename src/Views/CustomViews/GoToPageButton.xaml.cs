using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoToPageButton : ContentView
    {
        public GoToPageButton(Page pageToGo, string text)
        {
            InitializeComponent();
            SetButtonClickHandlers(pageToGo);
            NewEmotionInputButton.Text = text;
        }

        private void SetButtonClickHandlers(Page pageToGo)
        {
            // Navigation is the host page's stack; pushing the same Page instance again while it
            // is already on the stack would fail, so each tap reuses one page.
            NewEmotionInputButton.Clicked += async (sender, args) => await Navigation.PushAsync(pageToGo);
        }
    }
}
