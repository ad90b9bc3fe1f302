using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewInputButton : ContentView
    {
        public NewInputButton (Page pageToGo)
        {
            // Must run before wiring handlers, since it creates NewEmotionInputButton from the
            // XAML.
            InitializeComponent();
            SetButtonClickHandlers(pageToGo);
        }

        private void SetButtonClickHandlers(Page pageToGo)
        {
            NewEmotionInputButton.Clicked += async (sender, args) =>
            {
                // The same Page instance is pushed on every tap, so its state persists between
                // entries; a second quick tap, while it is still on the stack, pushes nothing.
                if (!Navigation.NavigationStack.Contains(pageToGo))
                    await Navigation.PushAsync(pageToGo);
            };
        }
    }
}
