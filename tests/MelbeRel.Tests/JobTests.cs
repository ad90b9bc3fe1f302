using System;
using System.IO;
using System.Text.RegularExpressions;
using MelbeRel.Classes;
using MelbeRel.ViewModels;
using MelbeRel.Views;
using MelbeRel.Views.Zone;
using MelbeRel.Views.Zone.CoupleExcercise;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace MelbeRel.Tests
{
    /// <summary>One test a job of ../shared/JOBS.md, tapping through the app as a user does.</summary>
    public class JobTests : AppTest
    {
        /// <summary>
        /// The stored data key must be exactly 64 uppercase hex characters, so it is already
        /// created when the first page shows; "[1] STARTHERE" means the first tappable item on the
        /// menu is that chapter.
        /// </summary>
        [Fact]
        public void Start_shows_the_menu_with_the_key_and_bookmarks_ready()
        {
            Assert.IsType<NavigationPage>(Phone.App.MainPage);
            Assert.IsType<MainMenu>(Phone.Top);
            Assert.Contains("[1] STARTHERE", Screen);
            Assert.Matches("^[0-9A-F]{64}$", OnPhone(() => SecureStorage.GetAsync("XML_KEY")));
            Assert.Empty(BookmarkViewModel.BookmarksDictionary);
        }

        [Fact]
        public void Main_chapter_lists_its_subchapters_and_walks_the_cycle()
        {
            // NextButton and BackButton step through the main chapters in a cycle, so two
            // BackButton taps from the chapter after STARTHERE land on the chapter before it.
            Phone.Tap("STARTHERE");
            Assert.Contains("Ten rozdział pomoże Ci zacząć", Screen);
            Assert.Contains("Jak czytać rozdziały?", Screen);
            Phone.Tap("NextButton");
            Assert.Contains("Orientacja seksualna mówi o tym", Screen);
            Phone.Tap("BackButton");
            Phone.Tap("BackButton");
            Assert.Contains("Wsparcie bliskich osób", Screen);
            // The hardware back from the chapter reached by the buttons shows STARTHERE's
            // introduction again, and so does back after a single NextButton.
            Phone.Back();
            Assert.Contains("Ten rozdział pomoże Ci zacząć", Screen);
            Phone.Tap("NextButton");
            Phone.Back();
            Assert.Contains("Ten rozdział pomoże Ci zacząć", Screen);
            Phone.Tap("HomeButton");
            Assert.IsType<MainMenu>(Phone.Top);
        }

        /// <summary>
        /// RIGHTS has two subchapters, so NextButton on the last one and BackButton on the first
        /// both lead to the chapter page.
        /// </summary>
        [Fact]
        public void Subchapter_opens_and_closes_elements_and_walks_to_the_chapter_page_at_each_end()
        {
            Phone.Tap("RIGHTS");
            Phone.Tap("Jakie prawa przysługują każdej osobie?");
            var screen = Screen;
            Assert.Contains("Równe traktowanie", screen);
            Assert.Contains("Co warto zapamiętać\nKrótka lista rzeczy", screen.Replace("\r", ""));
            Assert.Contains("Zapisuj daty i opis zdarzeń.", screen);
            Assert.DoesNotContain("Zapisz, co się stało", screen);
            // "Arrows" toggles the first element: a second tap hides the text that the first tap
            // revealed.
            Phone.Tap("Arrows");
            Assert.Contains("Zapisz, co się stało", Screen);
            Phone.Tap("Arrows");
            Assert.DoesNotContain("Zapisz, co się stało", Screen);

            Phone.Tap("NextButton");
            Assert.Contains("Źródła wiedzy o prawach", Screen);
            Phone.Back();
            Phone.Tap("NextButton");
            Phone.Back();
            Assert.Contains("Równe traktowanie", Screen);
            Phone.Tap("BackButton");
            Assert.IsType<MainChapterPage>(Phone.Top);
            Phone.Tap("Gdzie szukać informacji o prawach?");
            Phone.Tap("NextButton");
            Assert.IsType<MainChapterPage>(Phone.Top);
            Assert.Contains("Każda osoba ma prawo do godnego traktowania", Screen);
        }

        [Fact]
        public void Links_open_a_chapter_at_its_element_the_browser_and_for_a_guest_registration()
        {
            Phone.Tap("STARTHERE");
            Phone.Tap("Co znajdę w aplikacji?");
            // DoubleTap taps the link twice before the new page shows; one back then returns to
            // the subchapter, which proves only one chapter page was pushed.
            DoubleTap("zacząć od orientacji");
            Assert.Contains("Orientacja nie jest wyborem", Screen);
            Phone.Back();
            Assert.Contains("Jak korzystać z przewodnika", Screen);

            // For a guest, the link inside the opened element leads to registration, not to the
            // private area.
            Phone.Tap("Arrows");
            Phone.Tap("Otwórz Moją strefę");
            Assert.IsType<RegisterPage>(Phone.Top);
            Phone.Back();

            Phone.Tap("HomeButton");
            Phone.Tap("HomeButton");
            Phone.Tap("RIGHTS");
            Phone.Tap("Gdzie szukać informacji o prawach?");
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Phone.Tap("na stronie z przepisami");
            }
            finally
            {
                // Restored in finally so a failing tap cannot leave the console redirected for
                // later tests.
                Console.SetOut(console);
            }
            Assert.Contains("https://example.org/zrodla", output.ToString());
        }

        [Fact]
        public void About_page_returns_to_the_menu()
        {
            Phone.Tap("O aplikacji");
            Assert.Contains("Aplikacja powstała w ramach projektu", Screen);
            Phone.Tap("MenuButton");
            Assert.IsType<MainMenu>(Phone.Top);
        }

        /// <summary>
        /// The topic opens its chapter at the chosen element: that element's text shows while the
        /// text of another element stays hidden.
        /// </summary>
        [Fact]
        public void Search_lists_the_topics_and_opens_one_at_its_element()
        {
            Phone.Tap("Wyszukaj");
            Assert.Contains("Znajdź interesujące Cię hasło:", Screen);
            Assert.Contains("Wspieranie bliskiej osoby", Screen);
            Phone.Tap("Związek i otoczenie");
            var screen = Screen;
            Assert.Contains("Ustalcie razem, co chcecie powiedzieć", screen);
            Assert.DoesNotContain("Możecie mówić tylko tym osobom", screen);
        }

        [Fact]
        public void Registration_shows_the_first_error_then_opens_the_private_area()
        {
            Phone.Tap("Moja strefa");
            // With an empty form only the first broken rule is shown, and a mismatched repeat is
            // reported after the password is given.
            Phone.Tap("Zapisz hasło");
            Assert.Contains("Hasło jest wymagane", Screen);
            Phone.Type("Hasło", "haslo1");
            Phone.Type("Powtórz hasło", "haslo2");
            Phone.Tap("Zapisz hasło");
            Assert.Contains("Hasła nie są takie same", Screen);
            Assert.IsType<RegisterPage>(Phone.Top);

            FillRegistration();
            Assert.IsType<MyZone>(Phone.Top);
            Assert.True(UserManager.IsUserLoggedIn);
            // The stored user PIN equals the password as typed.
            Assert.Equal("haslo1", OnPhone(() => SecureStorage.GetAsync("USER_PIN")));
            Phone.Tap("MenuButton");
            Assert.IsType<MainMenu>(Phone.Top);
        }

        [Fact]
        public void Login_refuses_a_wrong_password_shows_it_on_request_and_ends_with_the_session()
        {
            Register();
            Phone.Tap("Wyloguj");
            Phone.Tap("Moja strefa");
            Phone.Tap("Zaloguj się");
            // Tapping login with no password counts as a wrong password.
            Assert.Contains("Nieprawidłowe hasło", Screen);
            Phone.Type("Hasło", "haslo2");
            // "haslo2" has six characters, so the masked field shows six asterisks until
            // SeePasswordButton reveals it.
            Assert.Contains("Hasło: ******", Screen);
            Phone.Tap("SeePasswordButton");
            Assert.Contains("Hasło: haslo2", Screen);
            Phone.Tap("PINPopupButton");
            Assert.Contains("Użyj hasła podanego podczas pierwszego użycia aplikacji.", Screen);
            Phone.Tap("Ok");
            Phone.Tap("Zaloguj się");
            Assert.IsType<LoginPage>(Phone.Top);

            // A session of no minutes ends at once, so the next visit asks again.
            UserManager.timerMinutes = 0;
            Phone.Type("Hasło", "haslo1");
            Phone.Tap("Zaloguj się");
            Assert.IsType<MyZone>(Phone.Top);
            Phone.Tap("MenuButton");
            Phone.Tap("Moja strefa");
            Assert.IsType<LoginPage>(Phone.Top);
        }

        [Fact]
        public void Forgotten_password_asks_the_question_and_keeps_the_data()
        {
            RegisterWithANoteAndOpenForgottenPassword();
            // The registered question is shown; one wrong answer leaves five tries.
            Assert.Contains("Kolor?", Screen);
            Phone.Type("Odpowiedź", "niebieski");
            Phone.Tap("Dalej");
            Assert.Contains("Nieprawidłowa odpowiedź. Zostało 5 prób.", Screen);
            // The answer was registered as "Zielony", so the check accepts it in lowercase.
            Phone.Type("Odpowiedź", "zielony");
            Phone.Tap("Dalej");
            // The new registration replaces the PIN but keeps the note saved under the old one.
            FillRegistration("nowe22", "Miasto?", "Gdańsk");
            Phone.Tap("Moje notatki");
            Assert.Contains("Zakupy", Screen);
            Assert.Equal("nowe22", OnPhone(() => SecureStorage.GetAsync("USER_PIN")));
            Phone.Tap("MyZoneButton");
            Phone.Tap("Wyloguj");
            Phone.Tap("Moja strefa");
            Phone.Tap("Zmień hasło");
            // After a successful reset the try counter starts again at five.
            Phone.Tap("Dalej");
            Assert.Contains("Zostało 5 prób.", Screen);
        }

        [Fact]
        public void Private_area_links_its_info_and_five_sections_and_logs_out()
        {
            Register();
            Phone.Tap("Dowiedz się więcej o Mojej strefie");
            Assert.Contains("Moja strefa to prywatna część aplikacji", Screen);
            Phone.Back();
            // Each link opens its own page type, and back returns to the private area for the next
            // link.
            foreach (var (link, page) in new[] { ("Moje zakładki", typeof(Bookmarks)), ("Dziennik emocji", typeof(EmotionDiaryMenu)),
                ("Przed coming outem", typeof(ComingOutExcercise)), ("Ćwiczenie dla par", typeof(CoupleExcerciseMenu)), ("Moje notatki", typeof(Notes)) })
            {
                Phone.Tap(link);
                Assert.IsType(page, Phone.Top);
                Phone.Back();
            }
            Phone.Tap("Wyloguj");
            Assert.IsType<MainMenu>(Phone.Top);
            Assert.False(UserManager.IsUserLoggedIn);
        }

        [Fact]
        public void Bookmarks_send_a_guest_to_register_then_save_list_open_and_remove()
        {
            Phone.Tap("STARTHERE");
            Phone.Tap("Co znajdę w aplikacji?");
            // A guest asked to add a bookmark is sent to registration on yes, and after
            // registering returns to the subchapter, not to the private area.
            Phone.Tap("Bookmark");
            Assert.Contains("Czy chcesz dodać zakładkę?", Screen);
            Phone.Answer(true);
            FillRegistration();
            Assert.IsType<SubchapterPage>(Phone.Top);
            Phone.Tap("Bookmark");
            Phone.Answer(true);
            Phone.Tap("Arrows");
            // The second Bookmark icon is the one inside the element opened by "Arrows", so it
            // bookmarks that element rather than the subchapter.
            Phone.Tap("Bookmark", 2);
            Phone.Answer(true);

            Phone.Tap("NextButton");
            Phone.Tap("HomeButton");
            Phone.Tap("HomeButton");
            Phone.Tap("Moja strefa");
            Phone.Tap("Moje zakładki");
            Assert.Contains("Jak korzystać z przewodnika", Screen);
            Phone.Tap("Czym jest Moja strefa?");
            Assert.Contains("Moja strefa to prywatna część aplikacji", Screen);
            // Inside the element page the element's icon is again the second Bookmark; removing it
            // drops it from the list, while the subchapter stays bookmarked, as the remove prompt
            // on it shows.
            Phone.Tap("Bookmark", 2);
            Assert.Contains("Czy chcesz usunąć zakładkę?", Screen);
            Phone.Answer(true);
            Phone.Back();
            Assert.DoesNotContain("Czym jest Moja strefa?", Screen);
            Phone.Tap("Jak korzystać z przewodnika");
            Phone.Tap("Bookmark");
            Assert.Contains("Czy chcesz usunąć zakładkę?", Screen);
        }

        [Fact]
        public void Emotion_diary_saves_lists_newest_first_edits_deletes_and_filters_by_mood()
        {
            Register();
            Phone.Tap("Dziennik emocji");
            Phone.Tap("Mój dziennik emocji");
            Phone.Tap("Nowy wpis");
            Phone.Tap("Zapisz wpis");
            // Saving an empty entry reports the event description as missing first.
            Assert.Contains("Opis wydarzenia jest wymagany", Screen);
            AddDiaryEntry("Kłótnia z bratem", "2026-12-01", "EmotionButtons/NEGATIVE", "ThoughtsButtons/NEUTRAL");
            Phone.Tap("Nowy wpis");
            AddDiaryEntry("Spacer z psem", "2026-12-05", "EmotionButtons/NEUTRAL", "ThoughtsButtons/POSITIVE");
            // The entry dated 5 December is listed above the one dated 1 December, so the list is
            // newest first by date.
            Assert.Matches("Spacer z psem(.|\n)*Kłótnia z bratem", Screen);

            Phone.Tap("Kłótnia z bratem");
            // The date is shown day.month.year with no leading zero.
            Assert.Contains("1.12.2026", Screen);
            Phone.Tap("Edytuj wpis");
            Phone.Type("EventDescription", "Kłótnia z siostrą");
            Phone.Tap("Zapisz wpis");
            Assert.Contains("Kłótnia z siostrą", Screen);
            Phone.Tap("DeleteButton");
            // Answering no to the delete prompt keeps the entry.
            Phone.Answer(false);
            Phone.Tap("EmotionDiaryButton");
            Assert.Contains("Kłótnia z siostrą", Screen);

            Phone.Tap("EmotionDiaryMenuButton");
            Phone.Tap("negatywne");
            // An entry with neutral emotion and positive thoughts is listed under positive and not
            // under negative, so the mood filter does not go by the emotion alone.
            Assert.Matches("moje negatywne emocje, nastrój, myśli i co mogę z nimi zrobić(.|\n)*Kłótnia z siostrą", Screen);
            Assert.DoesNotContain("Spacer z psem", Screen);
            Phone.Back();
            Phone.Tap("pozytywne");
            Assert.Matches("moje pozytywne emocje, nastrój, myśli(.|\n)*Spacer z psem", Screen);
            Phone.Tap("Spacer z psem");
            Phone.Tap("DeleteButton");
            Phone.Answer(true);
            Assert.DoesNotContain("Spacer z psem", Screen);
            // After its last entry is deleted the filtered page still shows its heading once.
            Assert.Single(Regex.Matches(Screen, "moje pozytywne emocje, nastrój, myśli"));
        }

        /// <summary>
        /// Fills one diary entry and saves it; emotion and thoughts name a mood button as
        /// group/value.
        /// </summary>
        void AddDiaryEntry(string diaryEvent, string date, string emotion, string thoughts)
        {
            Phone.Type("EventDescription", diaryEvent);
            // The date is typed in ISO form into the date picker.
            Phone.Type("DatePick", date);
            Phone.Type("EmotionDescription", "Emocje");
            Phone.Tap(emotion);
            Phone.Type("ThoughtsDescription", "Myśli");
            Phone.Tap(thoughts);
            Phone.Tap("Zapisz wpis");
        }

        [Fact]
        public void Before_coming_out_saves_shows_edits_and_deletes_entries()
        {
            Register();
            Phone.Tap("Przed coming outem");
            Phone.Tap("Nowy wpis");
            Phone.Tap("Zapisz wpis");
            // Nothing filled reports the person field as missing first.
            Assert.Contains("Uzupełnij pierwsze pole", Screen);
            Phone.Type("Wybrana osoba", "Mama");
            Phone.Tap("ReadyForStep/Tak");
            Phone.Tap("W bezpośredniej rozmowie");
            // The second way chosen replaces the first, as the detail page shows only it.
            Phone.Tap("W rozmowie przez telefon/komunikator");
            Phone.Type("WhatToSay", "Że jestem biseksualny");
            Phone.Tap("Zapisz wpis");
            Assert.Contains("Z kim chcę porozmawiać | Mama", Screen);

            Phone.Tap("Z kim chcę porozmawiać | Mama");
            var detail = Screen.Replace("\r", "");
            Assert.Contains("Czuję się gotowy/a na ten krok?\nTak", detail);
            // The safety question was never answered, and the detail shows "Nie" for it.
            Assert.Contains("Czy mogę to zrobić bezpiecznie?\nNie", detail);
            Assert.Contains("W jaki sposób chcę to zrobić?\nW rozmowie przez telefon/komunikator", detail);
            Phone.Tap("Edytuj wpis");
            Phone.Type("Wybrana osoba", "");
            Phone.Tap("Zapisz wpis");
            Assert.Contains("Uzupełnij pierwsze pole", Screen);
            // Back from the failed edit discards it; reopening shows the saved choice marked
            // "(x)".
            Phone.Back();
            Phone.Tap("Edytuj wpis");
            Assert.Contains("(x) W rozmowie przez telefon/komunikator", Screen);
            Phone.Type("Wybrana osoba", "Tata");
            Phone.Tap("Zapisz wpis");
            Assert.Contains("Tata", Screen);
            Phone.Tap("DeleteButton");
            Phone.Answer(true);
            Assert.IsType<ComingOutExcercise>(Phone.Top);
            Assert.DoesNotContain("Tata", Screen);
            // Deleting the last entry leaves no file in its data folder.
            Assert.Empty(Directory.GetFiles(DataPath("ComingOutExcercise")));
        }

        [Fact]
        public void Couple_exercise_unlocks_its_steps_and_groups_the_result_by_mood_and_person()
        {
            Register();
            Phone.Tap("Ćwiczenie dla par");
            Phone.Tap("Dowiedz się więcej o ćwiczeniu");
            Assert.Contains("jak cieszyć się z otoczeniem waszym związkiem.", Screen);
            Phone.Tap("MenuButton");
            Phone.Tap("Wykonaj ćwiczenie z osobą partnerską");
            // With no entries the agreement step is dimmed, yet tapping it still opens
            // CoupleExcerciseTestMenu.
            Assert.Contains("Zgodności i rozbieżności (dimmed)", Screen);
            Phone.Tap("Zgodności i rozbieżności");
            Assert.IsType<CoupleExcerciseTestMenu>(Phone.Top);

            Phone.Tap("Nasze oczekiwania i ograniczenia");
            AddExpectation("Ja", "Nie mówimy sąsiadom");
            AddExpectation("Ty", "Mówimy rodzicom");
            AddExpectation("Ty", "Do usunięcia");
            // TapAfter picks the edit button under this entry, not the first one on the screen.
            TapAfter("Mówimy rodzicom", "Edytuj wpis");
            Phone.Type("EntryInput", "Mówimy rodzicom w święta");
            Phone.Tap("Zapisz wpis");
            // An entry made for "Ty" is headed "Twój wpis".
            Assert.Matches("Twój wpis\r?\nMówimy rodzicom w święta", Screen);
            TapAfter("Do usunięcia", "DeleteButton");
            Phone.Answer(true);
            Assert.DoesNotContain("Do usunięcia", Screen);
            // A double tap on "Przejdź dalej" pushes one page, so one back returns to the
            // expectations list.
            DoubleTap("Przejdź dalej");
            Phone.Back();
            Assert.IsType<CoupleExcerciseExpectations>(Phone.Top);

            Phone.Tap("CoupleExcerciseMenuButton");
            // Once entries exist, no step before "Zobacz wyniki" is dimmed.
            Assert.DoesNotContain("(dimmed)", Screen.Split("Zobacz wyniki")[0]);
            Phone.Tap("Zgodności i rozbieżności");
            // The entry marked POSITIVE lands under agreements and the one marked NEGATIVE under
            // disagreements, each in the column of its person; an empty group shows "Brak".
            TapAfter("Nie mówimy sąsiadom", "POSITIVE");
            TapAfter("Mówimy rodzicom w święta", "NEGATIVE");
            Phone.Tap("Przejdź do wyniku");
            Assert.IsType<CoupleExcerciseResults>(Phone.Top);
            var results = Screen.Replace("\r", "");
            Assert.Contains("Zgodności\nMoje wpisy\nNie mówimy sąsiadom\nTwoje wpisy\nBrak", results);
            Assert.Contains("Rozbieżności\nMoje wpisy\nBrak\nTwoje wpisy\nMówimy rodzicom w święta", results);
            Assert.Contains("Neutralne\nMoje wpisy\nBrak\nTwoje wpisy\nBrak", results);
            Phone.Tap("ExcerciseButton");
            // After a result is saved, the results step is no longer dimmed either.
            Assert.DoesNotContain("(dimmed)", Screen);
        }

        /// <summary>
        /// Adds one expectation for the person button "Ja" or "Ty".
        /// </summary>
        void AddExpectation(string person, string text)
        {
            Phone.Tap("Nowy wpis");
            Phone.Tap(person);
            Phone.Type("EntryInput", text);
            Phone.Tap("Zapisz wpis");
        }

        [Fact]
        public void Notes_are_listed_by_title_descending_and_edited_and_deleted()
        {
            Register();
            Phone.Tap("Moje notatki");
            // A double tap on "Nowy wpis" pushes one form, so one back returns to the list.
            DoubleTap("Nowy wpis");
            Phone.Back();
            Assert.IsType<Notes>(Phone.Top);
            Phone.Tap("Nowy wpis");
            Phone.Type("Tytuł", "Album");
            Phone.Tap("Zapisz wpis");
            // A note with a title and no description is refused.
            Assert.Contains("Notatka jest wymagana", Screen);
            Phone.Type("NoteDescription", "Zdjęcia");
            Phone.Tap("Zapisz wpis");
            Phone.Tap("Nowy wpis");
            Phone.Type("Tytuł", "Zakupy");
            Phone.Type("NoteDescription", "Mleko");
            Phone.Tap("Zapisz wpis");
            // Notes are listed by title descending, so "Zakupy" comes before "Album".
            Assert.Matches("Zakupy(.|\n)*Album", Screen);

            // Index 2 picks Album's edit button and index 1 Zakupy's delete button, in list order.
            Phone.Tap("Edytuj wpis", 2);
            Phone.Type("NoteDescription", "Zdjęcia z wakacji");
            Phone.Tap("Zapisz wpis");
            Assert.Contains("Zdjęcia z wakacji", Screen);
            Phone.Tap("DeleteButton", 1);
            Phone.Answer(true);
            Assert.DoesNotContain("Zakupy", Screen);

            // Stored as 123 bytes of JSON, whose length prefix is the byte of '{'.
            Phone.Tap("Nowy wpis");
            Phone.Type("Tytuł", "Wakacje");
            Phone.Type("NoteDescription", "Bilety, paszport i krem do opalania na lato");
            Phone.Tap("Zapisz wpis");
            Assert.Contains("Bilety, paszport i krem do opalania na lato", Screen);
        }

        [Fact]
        public void Logout_closes_the_private_area_and_forgets_the_bookmarks()
        {
            Register();
            Phone.Tap("MenuButton");
            Phone.Tap("STARTHERE");
            Phone.Tap("Co znajdę w aplikacji?");
            Phone.Tap("Bookmark");
            Phone.Answer(true);
            Phone.Tap("HomeButton");
            Phone.Tap("HomeButton");
            Phone.Tap("Moja strefa");
            Phone.Tap("Wyloguj");
            // Logging out clears the in-memory bookmarks.
            Assert.Empty(BookmarkViewModel.BookmarksDictionary);
            Phone.Tap("Moja strefa");
            // A registered user who logged out gets the login page, also via the search page's
            // link.
            Assert.IsType<LoginPage>(Phone.Top);
            Phone.Back();
            Phone.Tap("Wyszukaj");
            Phone.Tap("Moja strefa");
            Phone.Tap("Otwórz Moją strefę");
            Assert.IsType<LoginPage>(Phone.Top);
        }
    }
}
