/*
 * A collapsible chapter section with a header, a hidden content stack and a bookmark button. The
 * constructor stores the owning page and the colour, and wires the bookmark button. SetData then
 * creates the tap command, binds the view to itself, starts it closed and builds the bookmark
 * record. SetHeader and the Add methods fill in the header and content. The bookmark title is
 * copied from the header text when SetData runs, so SetHeader should be called first.
 */
using System;
using System.Threading.Tasks;
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using MelbeRel.Views._CustomViews.Chapters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChapterElement : ContentView
    {
        private int _position;
        private bool _isBookmarked;
        private Bookmark _currentBookmark;
        private string _chapterColor;
        private SubchapterPage _currentPage;
        public Command TouchCommand { get; set; }
        private bool IsOpen { get; set; }

        public ChapterElement(SubchapterPage chapterPage, ChapterColorEnum color)
        {
            // The upper-cased enum name is the colour part of every resource path. For example, a
            // member named Red gives RED.
            _chapterColor = color.ToString().ToUpper();
            InitializeComponent();
            _currentPage = chapterPage;
            // Bookmark here is the XAML button, not the model type. Each click runs the
            // confirm-and-toggle flow as an alert shown on the stored page.
            Bookmark.Clicked += async (obj, e) =>
            {
                await SaveChapterAsync(_currentPage);
            };
        }

        public void SetData(int position)
        {
            // The command is created before BindingContext is set, so bindings that read
            // TouchCommand find it when the context is assigned.
            TouchCommand = new Command(() => { OnAreaTapped(); });
            BindingContext = this;
            IsOpen = false;
            _position = position;
            SetBookmarkData();
            SetEndGraphics();
        }

        private void SetBookmarkData()
        {
            Chapter chapterData = _currentPage.ChapterData;
            // The Id joins position, chapter name, chapter number and colour. For example,
            // position 3, name Intro, number 2 and colour RED give 3_Intro_2_RED.
            _currentBookmark = new Bookmark()
            {
                Id = _position + "_" + chapterData.ChapterName + "_" + chapterData.ChapterNumber + "_" + chapterData.Color,
                ChapterData = _currentPage.ChapterData,
                Position = _position,
                Title = HeaderTitle.Text
            };
            // The starting icon state comes from whether a bookmark with this Id is already
            // stored.
            _isBookmarked = BookmarkViewModel.CheckBookmark(_currentBookmark.Id);
            SetBookmarkImage();
        }

        private void SetEndGraphics()
        {
            EndStack.Children.Clear();
            EndStack.Children.Add(new ChapterElementEnd(_chapterColor));
        }

        public void SetHeader(string headerText, ChapterElementTypeEnum type)
        {
            HeaderTitle.Text = headerText;
            ElementImage.Source = ImageSource.FromResource(ReturnImagePath(type.ToString(), _chapterColor));
        }

        public void AddText(ChapterText text)
        {
            ContentStack.Children.Add(text);
        }

        public void AddTable(ChapterTable table)
        {
            ContentStack.Children.Add(table);
        }

        public void AddImage(string imageName)
        {
            ContentStack.Children.Add(new ChapterImage(imageName));
        }

        public void OpenElement()
        {
            // Opening shows both the content and the bookmark button, and closing hides both.
            // IsOpen flips afterwards, so an open section shows the UP arrow.
            ContentStack.IsVisible = !IsOpen;
            Bookmark.IsVisible = !IsOpen;
            IsOpen = !IsOpen;
            Arrows.Source = ImageSource.FromResource(ReturnArrowPath(IsOpen ? "UP" : "DOWN"));
        }

        private void SetBookmarkImage()
        {
            string src = _isBookmarked ? ReturnBookmarkPath(_chapterColor, "ACTIVE") : ReturnBookmarkPath(_chapterColor, "INACTIVE");
            Bookmark.ImageSource = ImageSource.FromResource(src);
        }

        private void OnAreaTapped()
        {
            OpenElement();
        }

        private async Task SaveChapterAsync(Page currentPage)
        {
            bool answer = false;
            Tuple<string, string> alertAttributes = GetAlertAttributes();
            // The answer is true only when the user picks Tak.
            answer = await currentPage.DisplayAlert(alertAttributes.Item1, alertAttributes.Item2, "Tak", "Nie");
            bool userExists = await UserManager.CheckIfPinExists();
            // An accepted prompt from a user who is not logged in opens the login page if a PIN
            // exists, or the registration page if not. The bookmark state stays unchanged in that
            // case.
            if (!UserManager.IsUserLoggedIn && answer)
            {
                if (userExists)
                    await Navigation.PushAsync(new LoginPage(true));
                else
                    await Navigation.PushAsync(new RegisterPage(true));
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
            // This runs on every path, including a declined prompt.
            SetBookmarkImage();
        }

        private Tuple<string, string> GetAlertAttributes()
        {
            // The prompt offers removal when the section is bookmarked and saving otherwise.
            if (_isBookmarked)
                return new Tuple<string, string>("Zapomnij", "Czy chcesz usunąć zakładkę?");
            return new Tuple<string, string>("Zapisz", "Czy chcesz dodać zakładkę?");
        }

        /// <summary>
        /// For example, colour RED with ACTIVE gives
        /// MelbeRel.Images.Subchapters.BOOKMARK_RED_ACTIVE.png.
        /// </summary>
        private string ReturnBookmarkPath(string color, string fileName) => "MelbeRel.Images.Subchapters.BOOKMARK_" + color + "_" + fileName + ".png";
        private string ReturnArrowPath(string fileName) => "MelbeRel.Images.Subchapters.ARROWS_" + fileName + ".png";
        /// <summary>
        /// Yields e.g. MelbeRel.Images.Subchapters.QUESTION_RED.png for type QUESTION and colour
        /// RED.
        /// </summary>
        private string ReturnImagePath(string name, string color) => "MelbeRel.Images.Subchapters." + name + "_" + color + ".png";
    }
}
