/*
 * Builds formatted text by appending spans to the Formatted label: plain spans, RobotoMedium
 * spans, external links, chapter links and zone links. Spans show in the order they are appended,
 * so the order of calls sets the reading order. Chapter links parse a code, load that chapter's
 * data on demand and take their target page from ChapterInfoHolder. Zone links choose a page from
 * the user's login and PIN state.
 */
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Views._CustomViews.Chapters;
using MelbeRel.Views.Zone;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChapterText : ContentView
    {
        public ChapterText()
        {
            InitializeComponent();
        }

        public void AddText(string text)
        {
            Formatted.Spans.Add(new Span() { Text = text });
        }

        public void AddBoldText(string text)
        {
            var span = new Span() { Text = text };
            span.FontFamily = "RobotoMedium";
            Formatted.Spans.Add(span);
        }

        public void AddLink(string title, string link)
        {
            // new Uri throws UriFormatException for a malformed or relative string, and then no
            // span is added.
            var linkParsed = new Uri(link);
            // The surrounding spaces keep the link text apart from neighbouring spans.
            Formatted.Spans.Add(new HyperlinkSpan { Text = " " + title + " ", Url = linkParsed });
        }
        public async Task AddChapterLink(string title, string code, string elementToOpen)
        {
            // Only the first two parts of the code are used: a ChapterNamesEnum name, then a
            // chapter number. For example, a code ending in "_3" selects chapter 3. Enum.Parse and
            // Int32.Parse throw on values they cannot parse.
            var codeSplitted = code.Split('_');
            var chapterName = (ChapterNamesEnum)Enum.Parse(typeof(ChapterNamesEnum), codeSplitted[0]);
            var chapterNumber = Int32.Parse(codeSplitted[1]);
            var elementNumber = Int32.Parse(elementToOpen);

            // Resource data is read only when the holder has none for this chapter, so the lookups
            // below can find it.
            if (ChapterInfoHolder.IsChapterEmpty(chapterName))
            {
                var reader = new ResourceTextFileReader();
                await reader.ReadMainData(chapterName);
            }

            Page page = null;
            // Chapter 0 means the chapter's main page, and elementNumber is then not used.
            if (chapterNumber == 0)
            {
                page = ChapterInfoHolder.GetMainChapter(chapterName);
            }
            else
            {
                var chapterList = ChapterInfoHolder.GetChapterList(chapterName);
                if (chapterList == null) return;

                // Chapter numbers are 1-based, so chapter 3 is chapterList[2], opened at element
                // elementNumber.
                page = ChapterInfoHolder.GetChapterPage(chapterList[chapterNumber - 1], elementNumber);
            }

            Formatted.Spans.Add(new ChapterSpan { Text = " " + title + " ", PageToGo = page });
        }
        public async void AddZoneLink(string title, string pageName)
        {
            Page page = null;
            // The PIN result only matters for a logged-out user: with a PIN the span leads to
            // LoginPage, otherwise to RegisterPage.
            var pin = await UserManager.CheckIfPinExists();
            if (UserManager.IsUserLoggedIn)
            {
                // An unknown pageName makes Enum.Parse throw.
                var myZonePage = (MyZonePagesEnum)Enum.Parse(typeof(MyZonePagesEnum), pageName);
                page = GetPageByEnum(myZonePage);
            }
            else
            {
                if (pin)
                    page = new LoginPage(false);
                else
                    page = new RegisterPage(false);
            }

            Formatted.Spans.Add(new ChapterSpan { Text = " " + title + " ", PageToGo = page });
        }

        private Page GetPageByEnum(MyZonePagesEnum page)
        {
            switch (page)
            {
                case MyZonePagesEnum.MY_ZONE:
                    return new MyZone();
                case MyZonePagesEnum.EMOTION_DIARY:
                    return new EmotionDiaryMenu();
                case MyZonePagesEnum.COUPLE_EXCERCISE:
                    return new CoupleExcerciseMenu();
                case MyZonePagesEnum.BOOKMARKS:
                    return new Bookmarks();
                case MyZonePagesEnum.NOTES:
                    return new Notes();
                case MyZonePagesEnum.BEFORE_COMINGOUT:
                    return new ComingOutExcercise();
            }
            // Enum values without a case fall back to MainMenu.
            return new MainMenu();
        }
    }
}
