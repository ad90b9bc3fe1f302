/*
 * Builds a chapter table by appending child views to ContentStackLayout, so the order of the Add
 * calls is the order on screen. The chapter color given to the constructor is kept and handed only
 * to headers. Points, separators, images and passed-in text views don't receive it.
 */
using MelbeRel.Enums;
using MelbeRel.Views._CustomViews.Chapters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChapterTable : ContentView
    {
        private ChapterColorEnum _chapterColor;

        public ChapterTable(ChapterColorEnum color)
        {
            _chapterColor = color;
            InitializeComponent();
        }

        public void AddText(ChapterText text)
        {
            ContentStackLayout.Children.Add(text);
        }

        public void AddHeader(string text)
        {
            ContentStackLayout.Children.Add(new ChapterTableHeader(text, _chapterColor));
        }

        /// <summary>
        /// The link defaults to null and is passed on to the point as it is.
        /// </summary>
        public void AddTablePoint(string text, string link = null)
        {
            ContentStackLayout.Children.Add(new ChapterTablePoint(text, link));
        }

        public void AddTableSeparator()
        {
            ContentStackLayout.Children.Add(new ChapterTableSeparator());
        }

        public void AddImage(string imageName)
        {
            ContentStackLayout.Children.Add(new ChapterImage(imageName));
        }
    }
}
