/*
 * Hosts a save button that, on each click, awaits the save of the exercise test page given to the
 * constructor.
 */
using MelbeRel.Views.Zone.CoupleExcercise;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.Chapters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseSaveButton : ContentView
    {
        private CoupleExcerciseTest _page;
        public CoupleExcerciseSaveButton(CoupleExcerciseTest testPage)
        {
            _page = testPage;
            InitializeComponent();
            // Must run after InitializeComponent, which creates the SaveButton field from the
            // XAML; subscribing earlier would dereference null.
            SetButtonClickHandlers();
        }

        private void SetButtonClickHandlers()
        {
            SaveButton.Clicked += async (sender, args) =>
            {
                await _page.SaveResult();
            };
        }
    }
}
