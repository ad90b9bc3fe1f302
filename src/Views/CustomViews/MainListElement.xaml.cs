/*
 * Displays one chapter as a tappable list row: the constructor stores the chapter and colour, sets
 * the title and a colour-specific arrow image, and a tap pushes a subchapter page.
 */
using MelbeRel.Enums;
using MelbeRel.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainListElement : ContentView
    {
        public Command TouchCommand { get; set; }

        public Chapter ChapterData { get; set; }

        private string _chapterColor;

        public MainListElement(Chapter chapter, ChapterColorEnum color)
        {
            // Must run before SetData, because SetArrow builds the resource name from it; a value
            // named Blue gives ARROW_BLUE.png.
            _chapterColor = color.ToString().ToUpper();
            InitializeComponent();
            TouchCommand = new Command(() => OnAreaTapped());
            BindingContext = this;
            ChapterData = chapter;
            SetData();
        }

        private void SetData()
        {
            ListElementTitle.Text = ChapterData.Name;
            SetArrow();
        }

        private void SetArrow()
        {
            ArrowImage.Source = ImageSource.FromResource("MelbeRel.Images.Chapters.ARROW_" + _chapterColor + ".png");
        }

        private async void OnAreaTapped()
        {
            Page page = new SubchapterPage(ChapterData, -1);
            // Only the top page's type is compared, so while any SubchapterPage is on top, further
            // taps push nothing.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != page.GetType())
                await Navigation.PushAsync(page);
        }
    }
}
