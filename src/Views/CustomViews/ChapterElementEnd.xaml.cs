/*
 * Shows an end-of-chapter dots image, picking the embedded resource by the color string given at
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChapterElementEnd : ContentView
    {
        public ChapterElementEnd(string color)
        {
            InitializeComponent();

            SetImage(color);
        }

        private void SetImage(string color)
        {
            // The color is inserted as given, so "Red" selects
            // "MelbeRel.Images.Subchapters.DOTS_Red.png".
            EndImage.Source = ImageSource.FromResource("MelbeRel.Images.Subchapters.DOTS_" + color + ".png");
        }
    }
}
