/*
 * Shows one bookmark as a title and a colored bookmark image, and opens the bookmarked chapter
 * page when tapped. The constructor stores the bookmark, builds the tap command, loads the XAML,
 * binds the view to itself and fills in title and image. On a tap, the page for the bookmark's
 * chapter and position is pushed unless the top page already has the same type.
 */
using MelbeRel.Classes;
using MelbeRel.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.MyZone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookmarkElement : ContentView
    {
        public Bookmark Data { get; set; }
        public Command TouchCommand { get; set; }

        public BookmarkElement(Bookmark bookmark)
        {
            Data = bookmark;

            // The properties raise no change notice, so the command must exist before
            // BindingContext is set for a binding to pick it up.
            TouchCommand = new Command(() => OnAreaTapped());

            InitializeComponent();
            BindingContext = this;

            // Must run after InitializeComponent, which creates ElementTitle and ElementImage.
            SetData();
        }

        // ########################################### EVENTS #######################################################

        private void SetData()
        {
            ElementTitle.Text = Data.Title;
            ElementImage.Source = GetBookmarkImage();
        }

        private ImageSource GetBookmarkImage()
        {
            // Green and any unlisted color both get the green image.
            switch (Data.ChapterData.Color)
            {
                case MelbeRel.Enums.ChapterColorEnum.Red:
                    return ImageSource.FromResource(ReturnBookmarkPath("RED"));

                case MelbeRel.Enums.ChapterColorEnum.Purple:
                    return ImageSource.FromResource(ReturnBookmarkPath("PURPLE"));

                case MelbeRel.Enums.ChapterColorEnum.Yellow:
                    return ImageSource.FromResource(ReturnBookmarkPath("YELLOW"));

                case MelbeRel.Enums.ChapterColorEnum.Green:
                default:
                    return ImageSource.FromResource(ReturnBookmarkPath("GREEN"));
            }
        }

        private string ReturnBookmarkPath(string color)
        {
            // Example: "RED" gives MelbeRel.Images.Subchapters.BOOKMARK_RED_ACTIVE.png.
            return $"MelbeRel.Images.Subchapters.BOOKMARK_{color}_ACTIVE.png";
        }

        // ########################################### METHODS ######################################################

        private async void OnAreaTapped()
        {
            Page page = ChapterInfoHolder.GetChapterPage(Data.ChapterData, Data.Position);

            // Only the type of the top page is compared, so repeated taps don't stack copies, and
            // a same-type page for another chapter isn't pushed either.
            if (!Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType().Equals(page.GetType()))
            {
                await Navigation.PushAsync(page);
            }
        }
    }
}
