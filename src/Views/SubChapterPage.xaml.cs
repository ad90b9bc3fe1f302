/*
 * Shows one subchapter as a scrolling column of views. Each time the page appears, the column is
 * cleared and ResourceTextFileReader streams the chapter's content back through one callback per
 * element kind, which appends headers, bookmarks, questions, text, tables and images in order.
 * After the last element is added, the page can scroll to a child by its index and open it. The
 * next, back and home buttons are wired only once, using the chapter list from ChapterInfoHolder
 * to find neighbouring subchapters by ChapterNumber. Before each push, earlier subchapter pages
 * are removed from the navigation stack.
 */
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.Views._CustomViews.Chapters;
using MelbeRel.Views.CustomViews;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SubchapterPage : ContentPage
	{
        public Chapter ChapterData { get; set; }
        Chapter NextChapter { get; set; }
        Chapter PreviousChapter { get; set; }
        /// <summary>
        /// -1 means no scrolling; any other value is a child index in ChapterStackLayout, used only
        /// after all content has been added.
        /// </summary>
        private int _scrollTowards = 0;
        private bool _buttonClickHandlersSet;

        public SubchapterPage(Chapter chapter, int scrollToPosition = -1)
		{
            ChapterData = chapter;
            _scrollTowards = scrollToPosition;
            InitializeComponent();
            ChapterStackLayout.Children.Clear();
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Stays visible until SetData has wired the buttons, added the content and set the
            // header image.
            LoadingAnimation.IsVisible = true;
            // AddData only appends, so without this clear each new appearance would add the whole
            // chapter again below the old copy.
            ChapterStackLayout.Children.Clear();
            await SetData();

        }

        private async Task SetData()
        {
            await SetButtonClickHandlers();
            await AddData();
            SetHeader();
            LoadingAnimation.IsVisible = false;
        }

        private void SetHeader()
        {
            // The resource name comes from the chapter colour, so a colour named Blue would load
            // MelbeRel.Images.Subchapters.SUBHEADER_BLUE.png.
            Header.Source = ImageSource.FromResource("MelbeRel.Images.Subchapters.SUBHEADER_" + ChapterData.Color.ToString().ToUpper() + ".png");
        }

        private async Task AddData()
        {
            // The reader calls these back in content order. The last callback runs after every
            // element is in ChapterStackLayout, so the index in _scrollTowards can be resolved.
            await new ResourceTextFileReader { CurrentChapter = ChapterData, CurrentPage = this } .ReadChapterData(
                header => AddHeader(header),
                text => AddBookmark(text),
                question => AddQuestion(question),
                text => AddText(text),
                table => AddTable(table),
                image => AddImage(image),
                () => ScrollTowardsPosition()
                );
        }

        private async Task SetButtonClickHandlers()
        {
            // The page loads again on every appearance; the guard keeps each button to one
            // handler, or one tap would push a page per visit.
            if (_buttonClickHandlersSet)
                return;
            _buttonClickHandlersSet = true;

            // Both neighbours must be known here, because this is the only point that decides
            // whether each button leads to a subchapter or to the main chapter page.
            await SetNextChapter();
            await SetPreviousChapter();
            if (NextChapter == null)
            {
                NextButton.Clicked += async (object sender, EventArgs args) => await GoToPageAsync(GetMainChapter());
            }
            else
            {
                NextButton.Clicked += async (object sender, EventArgs args) => await GoToPageAsync(new SubchapterPage(NextChapter));
            }
            if (PreviousChapter == null)
            {
                BackButton.Clicked += async (object sender, EventArgs args) => await GoToPageAsync(GetMainChapter());
            }
            else
            {
                BackButton.Clicked += async (object sender, EventArgs args) => await GoToPageAsync(new SubchapterPage(PreviousChapter));
            }
            
            HomeButton.Clicked += async (object sender, EventArgs args) => await GoToPageAsync(GetMainChapter());
        }

        private void AddQuestion(ChapterElement question)
        {
            // The child count before adding equals this question's own index, which is the same
            // index ScrollTowardsPosition uses.
            question.SetData(ChapterStackLayout.Children.Count);
            ChapterStackLayout.Children.Add(question);
        }

        private void AddHeader(string text)
        {
            HeaderText.Text = text;
        }

        private void AddBookmark(string text)
        {
            var chapterBookmark = new ChapterBookmark(text, this, ChapterData.Color);
            // Numbered by child index as questions are, so the saved position is the place that
            // ScrollTowardsPosition opens, and stays the same when the page loads again.
            chapterBookmark.SetData(ChapterStackLayout.Children.Count);
            ChapterStackLayout.Children.Add(chapterBookmark);
        }

        private void AddText(ChapterText text)
        {
            ChapterStackLayout.Children.Add(text);
        }

        private void AddImage(string imageName)
        {
            ChapterStackLayout.Children.Add(new ChapterImage(imageName));
        }

        private void AddTable(ChapterTable table)
        {
            ChapterStackLayout.Children.Add(table);
        }

        private void ScrollTowardsPosition()
        {
            if (_scrollTowards != -1) {
                // Assumes the index lies within the children just loaded; the indexer does not
                // clamp it.
                var elementToScroll = ChapterStackLayout.Children[_scrollTowards];

                Scroller.ScrollToAsync(elementToScroll, ScrollToPosition.Start, true);

                // This is an exact type comparison, so only an element whose runtime type is
                // ChapterElement itself is opened; subclasses are only scrolled to.
                if (elementToScroll.GetType() == typeof(ChapterElement))
                {
                    (elementToScroll as ChapterElement).OpenElement();
                }
            }
        }

        private async Task<IList<Chapter>> GetChapterList()
        {
            var chapterName = ChapterData.ChapterName;

            // The list for a chapter is loaded lazily: the main data is read only when
            // ChapterInfoHolder has nothing for this name yet.
            if (ChapterInfoHolder.IsChapterEmpty(chapterName))
            {
                var read = new ResourceTextFileReader();
                await read.ReadMainData(chapterName);
            }

            return ChapterInfoHolder.GetChapterList(chapterName);
        }
        public async Task SetNextChapter()
        {
            // ChapterNumber is treated as a 1-based position, so it is already the 0-based index
            // of the next entry. For ChapterNumber 3 in a list of 5, this gives index 3, the
            // fourth subchapter. For ChapterNumber 5, the count check fails and the result is
            // null.
            int nextChapterNumber = ChapterData.ChapterNumber;
            var subchapters = await GetChapterList();
            if (subchapters != null && subchapters.Count > nextChapterNumber)
            {
                NextChapter = subchapters[nextChapterNumber];
            }
            else
            {
                NextChapter = null;
            }
        }

        public async Task SetPreviousChapter()
        {
            int previousChapterNumber = ChapterData.ChapterNumber - 2; // Zmniejszenie o 1 dla neksującego indexu w arrayu i zmniejszenie o 1 dla poprzedniego elementu
            var subchapters = await GetChapterList();
            // For ChapterNumber 1 the index is -1, so PreviousChapter becomes null and the back
            // button leads to the main chapter page.
            if (subchapters != null && previousChapterNumber >= 0)
            {
                PreviousChapter = subchapters[previousChapterNumber];
            }
            else
            {
                PreviousChapter = null;
            }
        }

        public async Task GoToPageAsync(Page pageToGo)
        {
            RemoveSubchaptersFromNavigation();
            await Navigation.PushAsync(pageToGo);
        }

        private void RemoveSubchaptersFromNavigation()
        {
            // Keeps index 0 (the root) and the top page. For example, [Main, A, B, C] removes A,
            // then B, leaving [Main, C]. Count is re-read on each pass, and x-- revisits the slot
            // that the removal shifted down.
            for(var x = 1; x < Navigation.NavigationStack.Count - 1; x++)
            {
                var page = Navigation.NavigationStack[x];
                if (page.GetType() == typeof(SubchapterPage))
                {
                    Navigation.RemovePage(page);
                    x--;
                }
            }
        }

        /// <summary>
        /// Used by the home button, and by next and back when there is no neighbouring subchapter.
        /// </summary>
        public Page GetMainChapter()
        {
            return ChapterInfoHolder.GetMainChapter(ChapterData.ChapterName);
        }
    }
}
