using System;
using System.Linq;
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
            // is already on the stack would fail, so a second quick tap pushes nothing.
            NewEmotionInputButton.Clicked += async (sender, args) =>
            {
                if (!Navigation.NavigationStack.Contains(pageToGo))
                    await Navigation.PushAsync(pageToGo);
            };
        }
    }
}
