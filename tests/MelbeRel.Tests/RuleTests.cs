/*
 * Checks the rules beneath the jobs by calling view models, managers and the reader directly
 * rather than tapping. They cover registration and entry validation, encryption with the stored
 * key, the main-chapter cycle, link codes, the order in which the resource reader reports nodes,
 * logins without stored data, the couple-exercise checks and the forgotten-password countdown
 * across visits. Calls that need the phone's UI thread go through OnPhone or Phone.Do; the rest
 * run on the test thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MelbeRel.Classes;
using MelbeRel.Enums;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using MelbeRel.Views;
using MelbeRel.Views._CustomViews.MyZone;
using Xamarin.Essentials;
using Xunit;

namespace MelbeRel.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests : AppTest
    {
        /// <summary>
        /// Each row breaks one rule and expects only that rule's message: four characters is under
        /// the minimum of five and 21 over the maximum of 20; letters alone and digits alone both
        /// fail; a whitespace answer counts as missing.
        /// </summary>
        [Theory]
        [InlineData("abc1", "abc1", "Kolor?", "Zielony", "Hasło powinno mieć minimum 5 znaków")]
        [InlineData("abcdefghij1234567890k", "abcdefghij1234567890k", "Kolor?", "Zielony", "Hasło może mieć maksimum 20 znaków")]
        [InlineData("abcdef", "abcdef", "Kolor?", "Zielony", "Hasło powinno zawierać litery i cyfry")]
        [InlineData("123456", "123456", "Kolor?", "Zielony", "Hasło powinno zawierać litery i cyfry")]
        [InlineData("haslo1", null, "Kolor?", "Zielony", "Ponowne wpisanie hasła jest wymagane")]
        [InlineData("haslo1", "haslo1", "", "Zielony", "Pytanie jest wymagane")]
        [InlineData("haslo1", "haslo1", "K*101", "Zielony", "Pytanie może mieć maksimum 100 znaków")]
        [InlineData("haslo1", "haslo1", "Kolor?", " ", "Odpowiedź jest wymagana")]
        [InlineData("haslo1", "haslo1", "Kolor?", "Z*21", "Odpowiedź może mieć maksimum 20 znaków")]
        public void Registration_reports_the_first_broken_rule(string password, string repeat, string question, string answer, string message)
        {
            // "K*101" stands for 101 letters K.
            string Expand(string text) => text?.Contains('*') == true ? new string(text[0], int.Parse(text.Substring(2))) : text;
            // Expand turns "Z*21" into 21 letters Z, one over the answer limit.
            var user = new UserData { Password = password, RePassword = repeat, Question = Expand(question), Answer = Expand(answer) };
            Assert.Equal(message, UserViewModel.ValidateRegistration(user));
        }

        [Fact]
        public void Entry_forms_report_their_first_missing_field()
        {
            var diary = new EmotionDiaryViewModel();
            // The diary form checks event, then emotion description, then thoughts, reporting the
            // first one missing.
            Assert.Equal("Opis emocji jest wymagany", diary.ValidateDiaryInput(new DiaryInput { Event = "e" }));
            Assert.Equal("Opis myśli jest wymagany", diary.ValidateDiaryInput(new DiaryInput { Event = "e", EmotionDescription = "e" }));
            Assert.Equal("Tytuł jest wymagany", new NotesViewModel().ValidateNoteInput(new NoteInput { Description = "d" }));
        }

        [Fact]
        public void Encryption_round_trips_with_a_fresh_iv_and_gives_null_without_a_key()
        {
            const string json = "{\"Title\":\"Zażółć gęślą jaźń\"}";
            var first = OnPhone(() => EncryptionManager.EncryptAsync(json));
            var second = OnPhone(() => EncryptionManager.EncryptAsync(json));
            // Two encryptions of the same text differ, so a fresh IV goes into each.
            Assert.NotEqual(first, second);
            Assert.Matches("^[0-9A-F]+$", first);
            Assert.Equal(json, OnPhone(() => EncryptionManager.DecryptAsync(first)));
            // Text without an opening brace also round-trips.
            Assert.Equal("bez klamry", OnPhone(async () => await EncryptionManager.DecryptAsync(await EncryptionManager.EncryptAsync("bez klamry"))));

            SecureStorage.Remove("XML_KEY");
            // With the data key removed, both directions give null rather than throwing.
            Assert.Null(OnPhone(() => EncryptionManager.EncryptAsync(json)));
            Assert.Null(OnPhone(() => EncryptionManager.DecryptAsync(first)));
        }

        [Fact]
        public void Next_chapter_cycles_through_all_twelve_and_previous_reverses_it()
        {
            // ChapterName is not public, so reflection reads it from each page.
            ChapterNamesEnum NameOf(Xamarin.Forms.Page page) =>
                (ChapterNamesEnum)typeof(MainChapterPage).GetProperty("ChapterName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            Phone.Do(() =>
            {
                var visited = new List<ChapterNamesEnum>();
                var chapter = ChapterNamesEnum.STARTHERE;
                for (var i = 0; i < 12; i++)
                {
                    var next = NameOf(ChapterInfoHolder.GetNextMainChapter(chapter));
                    // Going back from each next chapter must return the current one, and twelve
                    // steps from STARTHERE must return to it having visited twelve distinct
                    // chapters, so the cycle holds exactly twelve.
                    Assert.Equal(chapter, NameOf(ChapterInfoHolder.GetPreviousMainChapter(next)));
                    visited.Add(chapter = next);
                }
                Assert.Equal(ChapterNamesEnum.STARTHERE, chapter);
                Assert.Equal(12, visited.Distinct().Count());
            });
        }

        [Fact]
        public void Link_code_zero_opens_the_chapter_page_and_a_malformed_code_throws()
        {
            // Code "0" opens the whole chapter page; a lowercase chapter name throws
            // ArgumentException and a name without an underscore-number part throws
            // IndexOutOfRangeException.
            Assert.IsType<MainChapterPage>(OnPhone(() => ChapterInfoHolder.GetChapterPageLink("DATES_0", "0")));
            // These calls run off the UI thread, and GetAwaiter().GetResult() rethrows the
            // original exception rather than an AggregateException.
            Assert.Throws<ArgumentException>(() => ChapterInfoHolder.GetChapterPageLink("history_1", "0").GetAwaiter().GetResult());
            Assert.Throws<IndexOutOfRangeException>(() => ChapterInfoHolder.GetChapterPageLink("HISTORY", "0").GetAwaiter().GetResult());
        }

        [Fact]
        public void Reader_hands_on_each_node_in_document_order()
        {
            var reader = new ResourceTextFileReader();
            OnPhone(async () => { await reader.ReadMainData(ChapterNamesEnum.RIGHTS); return 0; });
            var rights = ChapterInfoHolder.GetChapterInfo(ChapterNamesEnum.RIGHTS);
            Assert.Equal(new[] { "Każda osoba ma prawo do godnego traktowania i równego dostępu do swoich praw." }, rights.IntroductionTexts);
            Assert.Equal(new[] { 1, 2 }, rights.Chapters.Select(chapter => chapter.ChapterNumber));
            Assert.All(rights.Chapters, chapter => Assert.Equal(ChapterColorEnum.Green, chapter.Color));

            var nodes = new List<string>();
            OnPhone(async () =>
            {
                // CurrentChapter and CurrentPage are set before ReadChapterData runs.
                reader.CurrentChapter = rights.Chapters[0];
                reader.CurrentPage = new SubchapterPage(reader.CurrentChapter);
                await reader.ReadChapterData(header => nodes.Add("header " + header), bookmark => nodes.Add("bookmark " + bookmark),
                    element => nodes.Add("element"), text => nodes.Add("text"), table => nodes.Add("table"), image => nodes.Add("image " + image),
                    () => nodes.Add("end"));
                return 0;
            });
            // Nodes are reported in document order, each through its own callback, with the end
            // callback last.
            Assert.Equal(new[] { "header Jakie prawa przysługują każdej osobie?", "bookmark Równe traktowanie", "text", "element", "element", "table", "end" }, nodes);

            var topics = new List<string>();
            OnPhone(async () =>
            {
                await reader.ReadBotTopics((topic, code, position) =>
                {
                    topics.Add($"{topic}|{code}|{position}");
                    return System.Threading.Tasks.Task.CompletedTask;
                });
                return 0;
            });
            Assert.Equal("Co znajdę w aplikacji|STARTHERE_0|0", topics[0]);
            // A topic carries the chapter code with subchapter number and the element position,
            // which the search page opens.
            Assert.Contains("Związek i otoczenie|DATES_1|3", topics);
        }

        [Fact]
        public void Without_stored_credentials_login_and_the_answer_check_fail()
        {
            // With no registration stored, both checks give false and nobody is logged in.
            Assert.False(OnPhone(() => UserViewModel.LoginUserAsync("haslo1")));
            Assert.False(OnPhone(() => UserViewModel.ValidateAnswerAsync("Zielony")));
            Assert.False(UserManager.IsUserLoggedIn);
        }

        [Fact]
        public void Couple_steps_count_no_entries_beside_a_result_and_an_empty_result_as_none()
        {
            var couple = new CoupleExcerciseViewModel();
            var element = new CoupleExcerciseElement { Id = "m", Type = CoupleExcerciseEnum.ME, Text = "m" };
            OnPhone(async () =>
            {
                await couple.CreateElementAsync(element);
                await couple.SaveResult(new[] { new CoupleExcerciseTestElement(element) });
                return 0;
            });
            couple.DeleteElement(element);
            // Deleting the only element leaves the saved result, so the result check and the
            // element check answer apart.
            Assert.True(couple.CheckIfLastResultExists());
            Assert.False(couple.CheckIfElementsExist());
            // An empty result file counts as no result.
            File.WriteAllText(DataPath("CoupleExcercise", "CoupleExcerciseResult.txt"), "");
            Assert.False(couple.CheckIfLastResultExists());
        }

        [Fact]
        public void Forgotten_password_counts_down_across_visits_and_wipes_after_six()
        {
            RegisterWithANoteAndOpenForgottenPassword();

            Phone.Tap("Resetuj hasło");
            Phone.Tap("Wróć");
            // Each wrong try counts down from five; leaving the page keeps the count, since the
            // next visit continues at two and then one.
            for (var left = 5; left >= 3; left--)
            {
                Phone.Tap("Dalej");
                Assert.Contains($"Zostało {left} prób.", Screen);
            }
            Phone.Tap("Wróć");
            Phone.Tap("Moja strefa");
            Phone.Tap("Zmień hasło");
            Phone.Type("Odpowiedź", "niebieski");
            Phone.Tap("Dalej");
            Phone.Tap("Dalej");
            Assert.IsType<ForgotPinPage>(Phone.Top);
            // The sixth wrong try warns that the data will be deleted, and confirming sends the
            // user to registration.
            Phone.Tap("Dalej");
            Assert.Contains("Twoje dane zostaną usunięte.", Screen);
            Phone.Tap("Ok");
            Assert.IsType<RegisterPage>(Phone.Top);
            Assert.Null(OnPhone(() => SecureStorage.GetAsync("USER_PIN")));
            Assert.Empty(Directory.GetFiles(DataPath("Notes")));
            // The data key stays, so entries saved after registering again can be read.
            Assert.NotNull(OnPhone(() => SecureStorage.GetAsync("XML_KEY")));
            FillRegistration();
            Phone.Tap("Wyloguj");
            Phone.Tap("Moja strefa");
            Phone.Tap("Zmień hasło");
            Phone.Tap("Dalej");
            // Registering again restarts the count at five.
            Assert.Contains("Zostało 5 prób.", Screen);
        }
    }
}
