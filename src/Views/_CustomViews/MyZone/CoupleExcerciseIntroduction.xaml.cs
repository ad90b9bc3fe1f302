/*
 * Code-behind whose constructor only loads the view's compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelbeRel.Classes;

namespace MelbeRel.Views._CustomViews.MyZone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseIntroduction : ContentView
    {
        public CoupleExcerciseIntroduction()
        {
            // Without this call, the elements declared in XAML are never created.
            InitializeComponent();
        }
    }
}
