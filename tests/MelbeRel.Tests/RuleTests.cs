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
        [Theory]
        [InlineData(null, null, null, null, "Hasło jest wymagane")]
        [InlineData("abc1", "abc1", "Kolor?", "Zielony", "Hasło powinno mieć minimum 5 znaków")]
        [InlineData("abcdefghij1234567890k", "abcdefghij1234567890k", "Kolor?", "Zielony", "Hasło może mieć maksimum 20 znaków")]
        [InlineData("abcdef", "abcdef", "Kolor?", "Zielony", "Hasło powinno zawierać litery i cyfry")]
        [InlineData("123456", "123456", "Kolor?", "Zielony", "Hasło powinno zawierać litery i cyfry")]
        [InlineData("haslo1", null, "Kolor?", "Zielony", "Ponowne wpisanie hasła jest wymagane")]
        [InlineData("haslo1", "Haslo1", "Kolor?", "Zielony", "Hasła nie są takie same")]
        [InlineData("haslo1", "haslo1", "", "Zielony", "Pytanie jest wymagane")]
        [InlineData("haslo1", "haslo1", "K*101", "Zielony", "Pytanie może mieć maksimum 100 znaków")]
        [InlineData("haslo1", "haslo1", "Kolor?", " ", "Odpowiedź jest wymagana")]
        [InlineData("haslo1", "haslo1", "Kolor?", "Z*21", "Odpowiedź może mieć maksimum 20 znaków")]
        [InlineData("haslo1", "haslo1", "Kolor?", "Zielony", null)]
        public void Registration_reports_the_first_broken_rule(string password, string repeat, string question, string answer, string message)
        {
            // "K*101" stands for 101 letters K.
            string Expand(string text) => text?.Contains('*') == true ? new string(text[0], int.Parse(text.Substring(2))) : text;
            var user = new UserData { Password = password, RePassword = repeat, Question = Expand(question), Answer = Expand(answer) };
            Assert.Equal(message, UserViewModel.ValidateRegistration(user));
        }

        [Fact]
        public void Entry_forms_report_their_first_missing_field()
        {
            var diary = new EmotionDiaryViewModel();
            Assert.Equal("Opis wydarzenia jest wymagany", diary.ValidateDiaryInput(new DiaryInput()));
            Assert.Equal("Opis emocji jest wymagany", diary.ValidateDiaryInput(new DiaryInput { Event = "e" }));
            Assert.Equal("Opis myśli jest wymagany", diary.ValidateDiaryInput(new DiaryInput { Event = "e", EmotionDescription = "e" }));
            Assert.Null(diary.ValidateDiaryInput(new DiaryInput { Event = "e", EmotionDescription = "e", ThoughtsDescription = "t" }));

            var notes = new NotesViewModel();
            Assert.Equal("Tytuł jest wymagany", notes.ValidateNoteInput(new NoteInput { Description = "d" }));
            Assert.Equal("Notatka jest wymagana", notes.ValidateNoteInput(new NoteInput { Title = "t" }));
            Assert.Null(notes.ValidateNoteInput(new NoteInput { Title = "t", Description = "d" }));

            Assert.Equal("Pole tekstowe nie może być puste", new CoupleExcerciseViewModel().ValidateElementData(new CoupleExcerciseElement { Text = "  " }));
            Assert.Equal("Uzupełnij pierwsze pole", new ComingOutExcerciseViewModel().ValidateComingOutElement(new ComingOutExcerciseElement { WhatToSay = "w" }));
            Assert.Null(new ComingOutExcerciseViewModel().ValidateComingOutElement(new ComingOutExcerciseElement { PersonToTell = "Mama" }));
        }

        [Fact]
        public void Encryption_round_trips_with_a_fresh_iv_and_gives_null_without_a_key()
        {
            const string json = "{\"Title\":\"Zażółć gęślą jaźń\"}";
            var first = OnPhone(() => EncryptionManager.EncryptAsync(json));
            var second = OnPhone(() => EncryptionManager.EncryptAsync(json));
            Assert.NotEqual(first, second);
            Assert.Matches("^[0-9A-F]+$", first);
            Assert.Equal(json, OnPhone(() => EncryptionManager.DecryptAsync(first)));

            SecureStorage.Remove("XML_KEY");
            Assert.Null(OnPhone(() => EncryptionManager.EncryptAsync(json)));
            Assert.Null(OnPhone(() => EncryptionManager.DecryptAsync(first)));
        }

        [Fact]
        public void Next_chapter_cycles_through_all_twelve_and_previous_reverses_it()
        {
            ChapterNamesEnum NameOf(Xamarin.Forms.Page page) =>
                (ChapterNamesEnum)typeof(MainChapterPage).GetProperty("ChapterName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            Phone.Do(() =>
            {
                var visited = new List<ChapterNamesEnum>();
                var chapter = ChapterNamesEnum.STARTHERE;
                for (var i = 0; i < 12; i++)
                {
                    var next = NameOf(ChapterInfoHolder.GetNextMainChapter(chapter));
                    Assert.Equal(chapter, NameOf(ChapterInfoHolder.GetPreviousMainChapter(next)));
                    visited.Add(chapter = next);
                }
                Assert.Equal(ChapterNamesEnum.STARTHERE, chapter);
                Assert.Equal(12, visited.Distinct().Count());
            });
        }

        [Fact]
        public void Link_codes_name_a_chapter_and_its_subchapter_from_one()
        {
            var subchapter = OnPhone(() => ChapterInfoHolder.GetChapterPageLink("HISTORY_2", "1"));
            Assert.Equal(ChapterNamesEnum.HISTORY, ((SubchapterPage)subchapter).ChapterData.ChapterName);
            Assert.Equal("Dlaczego warto znać historię?", ((SubchapterPage)subchapter).ChapterData.Name);
            Assert.IsType<MainChapterPage>(OnPhone(() => ChapterInfoHolder.GetChapterPageLink("DATES_0", "0")));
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
                reader.CurrentChapter = rights.Chapters[0];
                reader.CurrentPage = new SubchapterPage(reader.CurrentChapter);
                await reader.ReadChapterData(header => nodes.Add("header " + header), bookmark => nodes.Add("bookmark " + bookmark),
                    element => nodes.Add("element"), text => nodes.Add("text"), table => nodes.Add("table"), image => nodes.Add("image " + image),
                    () => nodes.Add("end"));
                return 0;
            });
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
            Assert.Contains("Związek i otoczenie|DATES_1|3", topics);
        }

        [Fact]
        public void Login_checks_the_stored_password_and_the_answer_ignores_case()
        {
            Assert.False(OnPhone(() => UserManager.Login("haslo1")));
            OnPhone(async () => { await UserManager.Register("haslo1", "Kolor?", "Zielony"); return 0; });
            UserManager.Logout();
            Assert.False(OnPhone(() => UserViewModel.LoginUserAsync("Haslo1")));
            Assert.False(UserManager.IsUserLoggedIn);
            Assert.True(OnPhone(() => UserViewModel.LoginUserAsync("haslo1")));
            Assert.True(UserManager.IsUserLoggedIn);

            Assert.True(OnPhone(() => UserViewModel.ValidateAnswerAsync("ZIELONY")));
            Assert.False(OnPhone(() => UserViewModel.ValidateAnswerAsync("Zielon")));
            Assert.False(OnPhone(() => UserViewModel.ValidateAnswerAsync("")));
        }

        [Fact]
        public void Reset_clears_only_the_credentials_and_remove_all_wipes_the_entries_too()
        {
            Register();
            var notes = new NotesViewModel();
            OnPhone(async () =>
            {
                await notes.GetNotesAsync();
                await notes.CreateNoteInputAsync(new NoteInput { Id = "n", Title = "t", Description = "d" });
                return 0;
            });
            UserManager.ResetPassword();
            Assert.Null(OnPhone(() => SecureStorage.GetAsync("USER_PIN")));
            Assert.Null(OnPhone(() => SecureStorage.GetAsync("USER_ANSWER")));
            Assert.True(File.Exists(DataPath("Notes", "n.txt")));

            UserManager.RemoveAllData();
            Assert.Empty(Directory.GetFiles(DataPath("Notes")));
            Assert.NotNull(OnPhone(() => SecureStorage.GetAsync("XML_KEY")));
        }

        [Fact]
        public void Diary_lists_newest_first_and_a_mood_list_matches_emotion_or_thoughts()
        {
            var diary = new EmotionDiaryViewModel();
            OnPhone(async () =>
            {
                await diary.GetDiaryInputsAsync();
                await diary.CreateDiaryInputAsync(new DiaryInput { Id = "a", Event = "a", Date = new DateTime(2026, 1, 2), Emotion = EmotionEnum.POSITIVE, Thoughts = EmotionEnum.NEUTRAL });
                await diary.CreateDiaryInputAsync(new DiaryInput { Id = "b", Event = "b", Date = new DateTime(2026, 3, 1), Emotion = EmotionEnum.NEGATIVE, Thoughts = EmotionEnum.POSITIVE });
                await diary.CreateDiaryInputAsync(new DiaryInput { Id = "c", Event = "c", Date = new DateTime(2026, 2, 1), Emotion = EmotionEnum.NEUTRAL, Thoughts = EmotionEnum.NEGATIVE });
                return 0;
            });
            Assert.Equal("bca", string.Concat(OnPhone(() => diary.GetDiaryInputsAsync()).Select(entry => entry.Event)));
            Assert.Equal("ba", string.Concat(OnPhone(() => diary.GetDiaryInputsAsync(EmotionEnum.POSITIVE)).Select(entry => entry.Event)));
            Assert.Equal("bc", string.Concat(OnPhone(() => diary.GetDiaryInputsAsync(EmotionEnum.NEGATIVE)).Select(entry => entry.Event)));
        }

        [Fact]
        public void Notes_are_ordered_by_title_descending_in_polish()
        {
            var notes = new NotesViewModel();
            var titles = new[] { "Ala", "Łódź", "Zebra", "Ćma" };
            OnPhone(async () =>
            {
                await notes.GetNotesAsync();
                foreach (var title in titles)
                    await notes.CreateNoteInputAsync(new NoteInput { Id = Guid.NewGuid().ToString(), Title = title, Description = "d" });
                return 0;
            });
            Assert.Equal(new[] { "Zebra", "Łódź", "Ćma", "Ala" }, OnPhone(() => notes.GetNotesAsync()).Select(note => note.Title));
        }

        [Fact]
        public void Couple_result_groups_by_mood_and_person_and_unlocks_the_later_steps()
        {
            var couple = new CoupleExcerciseViewModel();
            Assert.False(couple.CheckIfElementsExist());
            var mine = new CoupleExcerciseElement { Id = "m", Type = CoupleExcerciseEnum.ME, Text = "m" };
            var yours = new CoupleExcerciseElement { Id = "y", Type = CoupleExcerciseEnum.YOU, Text = "y" };
            OnPhone(async () => { await couple.CreateElementAsync(mine); await couple.CreateElementAsync(yours); return 0; });
            Assert.True(couple.CheckIfElementsExist());
            Assert.False(couple.CheckIfLastResultExists());

            OnPhone(async () =>
            {
                var marked = new CoupleExcerciseTestElement(mine) { currentEmotion = EmotionEnum.POSITIVE };
                await couple.SaveResult(new[] { marked, new CoupleExcerciseTestElement(yours) });
                await couple.GetLastResult();
                return 0;
            });
            Assert.True(couple.CheckIfLastResultExists());
            Assert.Equal("m", OnPhone(() => couple.GetListFromResult(EmotionEnum.POSITIVE, CoupleExcerciseEnum.ME)).Single().Text);
            Assert.Empty(OnPhone(() => couple.GetListFromResult(EmotionEnum.POSITIVE, CoupleExcerciseEnum.YOU)));
            Assert.Equal("y", OnPhone(() => couple.GetListFromResult(EmotionEnum.NEUTRAL, CoupleExcerciseEnum.YOU)).Single().Text);
            Assert.Empty(OnPhone(() => couple.GetListFromResult(EmotionEnum.NEGATIVE, CoupleExcerciseEnum.ME)));
            Assert.Equal(2, OnPhone(() => couple.GetAllElementsDataAsync()).Count);

            couple.DeleteElement(mine);
            couple.DeleteElement(yours);
            Assert.False(couple.CheckIfElementsExist());
            File.WriteAllText(DataPath("CoupleExcercise", "CoupleExcerciseResult.txt"), "");
            Assert.False(couple.CheckIfLastResultExists());
        }

        [Fact]
        public void Forgotten_password_counts_down_across_visits_and_wipes_after_six()
        {
            Register();
            Phone.Tap("Moje notatki");
            Phone.Tap("Nowy wpis");
            Phone.Type("Tytuł", "Zakupy");
            Phone.Type("NoteDescription", "Mleko");
            Phone.Tap("Zapisz wpis");
            Phone.Tap("MyZoneButton");
            Phone.Tap("Wyloguj");
            Phone.Tap("Moja strefa");
            Phone.Tap("Zmień hasło");

            Phone.Tap("Resetuj hasło");
            Phone.Tap("Wróć");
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
            Phone.Tap("Dalej");
            Assert.Contains("Twoje dane zostaną usunięte.", Screen);
            Phone.Tap("Ok");
            Assert.IsType<RegisterPage>(Phone.Top);
            Assert.Null(OnPhone(() => SecureStorage.GetAsync("USER_PIN")));
            Assert.Empty(Directory.GetFiles(DataPath("Notes")));
        }
    }
}
