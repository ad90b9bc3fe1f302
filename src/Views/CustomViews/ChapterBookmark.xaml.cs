/*
 * Shows a subchapter section header with a bookmark button that toggles whether that section is
 * saved. The constructor stores the page and color and wires the button. SetData must then be
 * called with a position to build the bookmark and look up its saved state. Each click asks for
 * confirmation, then saves or deletes the bookmark, or sends a logged-out user to login or
 * registration. The _isBookmarked flag drives both the alert text and the button image.
 */
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChapterBookmark : ContentView
    {
        #region PRIVATE_VARIABLES

        private int _position;
        private bool _isBookmarked;
        private Bookmark _currentBookmark;
        private SubchapterPage _currentPage;
        private string _chapterColor;

        #endregion

        #region CONSTRUCTORS

        public ChapterBookmark(string text, Page chapterPage, ChapterColorEnum color)
        {
            // The upper-cased enum name is spliced into the embedded image resource name used by
            // ReturnBookmarkPath.
            _chapterColor = color.ToString().ToUpper();

            InitializeComponent();

            // The cast throws if the page is not a SubchapterPage, and SetBookmarkData later reads
            // its ChapterData.
            _currentPage = (SubchapterPage)chapterPage;
            
            // The handler uses the bookmark built in SetData, so SetData must run before the
            // button can be clicked.
            Bookmark.Clicked += async(obj, e) =>
            {
                await SaveChapterAsync(chapterPage);
            };

            SetHeader(text);     
        }

        #endregion

        #region PUBLIC_METHODS

        public void SetData(int position)
        {
            _position = position;

            SetBookmarkData();
        }

        #endregion

        #region PRIVATE_METHODS
        
        private void SetBookmarkData()
        {
            var chapter = _currentPage.ChapterData;

            // The Id joins position, chapter name, number and color, e.g. position 3 in chapter
            // Intro number 1 with color Blue gives "3_Intro_1_Blue".
            _currentBookmark = new Bookmark()
            {
                Id = $"{_position}_{chapter.ChapterName}_{chapter.ChapterNumber}_{chapter.Color}",
                ChapterData = _currentPage.ChapterData,
                Position = _position,
                Title = HeaderTitle.Text
            };
            
            _isBookmarked = BookmarkViewModel.CheckBookmark(_currentBookmark.Id);
            
            SetBookmarkImage();
        }

        private void SetHeader(string headerText)
        {
            HeaderTitle.Text = headerText;
        }

        private void SetBookmarkImage()
        {
            var bookmarkImageType = _isBookmarked ? ReturnBookmarkPath("ACTIVE", _chapterColor) : ReturnBookmarkPath("INACTIVE", _chapterColor);

            Bookmark.ImageSource = ImageSource.FromResource(bookmarkImageType);
        }

        private string ReturnBookmarkPath(string fileName, string color)
        {
            return $"MelbeRel.Images.Subchapters.BOOKMARK_{color}_{fileName}.png";
        }

        private async System.Threading.Tasks.Task SaveChapterAsync(Page currentPage)
        {
            bool answer = false;

            var alertAttributes = GetAlertAttributes();

            // The answer is true only when the first button is chosen.
            answer = await currentPage.DisplayAlert(alertAttributes.Item1, alertAttributes.Item2, "Tak", "Nie");

            var userExists = await UserManager.CheckIfPinExists();

            // A logged-out user who confirms is sent to login if a PIN exists, otherwise to
            // registration, and nothing is saved.
            if (!UserManager.IsUserLoggedIn && answer)
            {
                if (userExists)
                {
                    await Navigation.PushAsync(new LoginPage(true));
                }
                else
                {
                    await Navigation.PushAsync(new RegisterPage(true));
                }
                
            }
            else if (!_isBookmarked && answer)
            {
                await BookmarkViewModel.SaveBookmarksAsync(_currentBookmark);

                _isBookmarked = true;
            }
            else if (_isBookmarked && answer)
            {
                BookmarkViewModel.DeleteBookmark(_currentBookmark);

                _isBookmarked = false;
            }
            // This runs in every case, including a declined alert, so the image always matches
            // _isBookmarked.
            SetBookmarkImage();
        }

        private Tuple<string, string> GetAlertAttributes()
        {
            if(_isBookmarked)
            {
                return new Tuple<string, string>("Zapomnij", "Czy chcesz usunąć zakładkę?");
            }

            return new Tuple<string, string>("Zapisz", "Czy chcesz dodać zakładkę?");
        }

        #endregion
    }
}
