/*
 * Shows a header label and a box. Both are colored from the application resource whose key is
 * looked up from the chapter color.
 */
using MelbeRel.Classes;
using MelbeRel.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChapterTableHeader : ContentView
    {
        private ChapterColorEnum _chapterColor;

        public ChapterTableHeader(string text, ChapterColorEnum color)
        {
            _chapterColor = color;

            // SetData must run after InitializeComponent because it writes to HeaderText and Box,
            // which the XAML loading creates.
            InitializeComponent();
            SetData(text);
        }

        private void SetData(string text)
        {
            HeaderText.Text = text;
            string colorItem = ResourceNameHolder.GetColorResourceName(_chapterColor);
            HeaderText.TextColor = (Color)Application.Current.Resources[colorItem];
            Box.Color = (Color)Application.Current.Resources[colorItem];
        }
    }
}
