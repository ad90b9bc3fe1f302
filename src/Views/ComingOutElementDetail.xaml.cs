/*
 * Shows one saved coming-out exercise entry as a read-only list of answers, with buttons to go
 * back, edit it or delete it. The constructor keeps the entry it is given and wires the buttons.
 * OnAppearing replaces Data with what the view model's RetakeComingOutExcerciseDataAsync returns
 * for it, then rebuilds the answer list from that value. Edit and delete both read Data when they
 * are clicked, so they act on the entry as it was last reloaded.
 */
using MelbeRel.Models;
using MelbeRel.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComingOutElementDetail : ContentPage
    {
        public ComingOutExcerciseElement Data { get; set; }
        public ComingOutExcerciseViewModel ViewModel { get; set; }

        public ComingOutElementDetail(ComingOutExcerciseElement element)
        {
            ViewModel = new ComingOutExcerciseViewModel();
            Data = element;
            InitializeComponent();
            // The button fields are set by InitializeComponent, so the handlers can only be
            // attached after it; attaching them earlier would hit null fields.
            SetButtonClickHandlers();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Reloaded on every appearance, so changes saved on the edit page show on return.
            Data = await ViewModel.RetakeComingOutExcerciseDataAsync(Data);
            SetData();
        }

        private void SetButtonClickHandlers()
        {
            BackButton.Clicked += async (sender, args) => await Navigation.PopAsync();
            // ComingOutExcercise opens this same edit page with false for a new entry; here true
            // is passed along with the current Data.
            EditDescriptionButton.Clicked += async (sender, args) => await Navigation.PushAsync(new ComingOutExcerciseEdit(true, Data));
            DeleteButton.Clicked += async (sender, args) => await DeleteInputAsync();
        }

        /// <summary>
        /// Each answer under the question that the edit form asks for it.
        /// </summary>
        private void SetData()
        {
            // SetData runs on every appearance, so without clearing, each return from the edit
            // page would append a second copy of all answers.
            AnswersStackLayout.Children.Clear();
            AddAnswer("Z kim chcę porozmawiać?", Data.PersonToTell);
            // The bool answers are shown as "Tak" or "Nie" through YesNo.
            AddAnswer("Czuję się gotowy/a na ten krok?", YesNo(Data.IsReady));
            AddAnswer("Czy mogę to zrobić spokojnie, w komfortowych warunkach i na własnych zasadach?", YesNo(Data.HasComfort));
            AddAnswer("Czy mogę to zrobić bezpiecznie?", YesNo(Data.IsSafe));
            AddAnswer("Co konkretnie chcę powiedzieć?", Data.WhatToSay);
            AddAnswer("W jaki sposób chcę to zrobić?", Data.HowToDoIt);
            AddAnswer("Czy mam dobre miejsce, żeby porozmawiać lub napisać wiadomość w spokoju?", YesNo(Data.HasGoodPlace));
            // The description is added with no separator or question, so it reads as part of the
            // answer to the choice above it.
            AddAnswer(null, Data.HasGoodPlaceDescription);
            AddAnswer("Czy osoba, z którą chce porozmawiać może się spodziewać mojego coming outu, czy raczej będzie zaskoczona?", Data.DoesKnow);
            AddAnswer("Czy mam w sobie gotowość, żeby dać jej czas na oswojenie się z moim coming outem?", Data.TimeForThinking);
            AddAnswer("O co poproszę tę osobę?", Data.Request);
            AddAnswer(null, Data.RequestDescription);
            AddAnswer("Co zrobię, jeśli pojawią się dodatkowe pytania?", Data.AdditionalQuestions);
            AddAnswer("Jakiego wsparcia oczekuję od tej osoby?", Data.WhatKindOfHelp);
            AddAnswer("Co zrobię, jeśli ktoś zareaguje nie tak jak sobie życzę, np. nie otrzymam wystarczającego wsparcia?", Data.SurprisingReaction);
            AddAnswer("Co zrobię, jeśli okaże się, że osoba z którą rozmawiam nie będzie wiedziała jak zareagować?", Data.NoReaction);
            AddAnswer("Co zrobię, jeśli osoba, z którą rozmawiam zareaguje w sposób negatywny?", Data.BadReaction);
        }

        /// <summary>
        /// A null question adds only the answer, for the description that follows a choice.
        /// </summary>
        private void AddAnswer(string question, string answer)
        {
            if (question != null)
            {
                // Each question gets a 1-unit grey line above it, with 10 units of margin above
                // and below and none at the sides.
                AnswersStackLayout.Children.Add(new BoxView { HeightRequest = 1, Color = Color.LightGray, Margin = new Thickness(0, 10) });
                AnswersStackLayout.Children.Add(new Label { Text = question, FontFamily = "RobotoBold", FontSize = 17 });
            }
            // A null or empty answer still adds a label, which then shows no text.
            AnswersStackLayout.Children.Add(new Label { Text = answer, FontFamily = "Roboto", FontSize = 15 });
        }

        private string YesNo(bool answer) => answer ? "Tak" : "Nie";

        private async Task DeleteInputAsync()
        {
            // DisplayAlert gives true for "Tak" and false for "Nie", so the entry is kept unless
            // the user confirms.
            if (await DisplayAlert("Usuwanie", "Czy na pewno chcesz usunąć ten wpis?", "Tak", "Nie"))
            {
                ViewModel.DeleteComingOutExcerciseInput(Data);
                // The page is popped only after the delete call returns, so it never leaves with
                // the entry still shown.
                await Navigation.PopAsync();
            }
        }
    }
}
