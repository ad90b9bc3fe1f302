/*
 * Shows the user's stored help question and checks the typed answer. A right answer opens
 * RegisterPage. Wrong answers are counted in the static tryingNumber, and the sixth one forces the
 * reset path. On that path, and when the reset button's alert is confirmed,
 * UserViewModel.HandleResetPassword runs before RegisterPage opens.
 */
using MelbeRel.Classes;
using MelbeRel.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPinPage : ContentPage
    {
        /// <summary>
        /// Static, so the count of wrong answers carries over when this page is closed and opened
        /// again while the app process lives; it starts again at 0 once the question is answered
        /// or the data is wiped, as both go on to RegisterPage.
        /// </summary>
        public static int tryingNumber = 0;
        private bool _goBack;
        /// <summary>
        /// goBack is only kept here and handed on to RegisterPage.
        /// </summary>
        public ForgotPinPage(bool goBack = false)
        {
            _goBack = goBack;
            InitializeComponent();
            SetButtonClickHandlers();
        }

        /// <summary>
        /// The question is fetched again each time the page appears, not once in the constructor.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await SetQuestionAsync();
        }

        private void SetButtonClickHandlers()
        {
            QuestionPopupButton.Clicked += async delegate 
            {
                await ShowPopupAsync("Pytanie pomocnicze", "Odpowiedz na pytanie pomocnicze, aby móc zmienić hasło, zachowując swoje dane.");
            };

            NextButton.Clicked += async delegate
            {   
                await CheckAnswerAsync();
                
            };

            ResetButton.Clicked += async delegate
            {
                await ShowInvalidPopupAsync(true);
            };

            ReturnButton.Clicked += async delegate
            {
                await Navigation.PopAsync();
            };
        }

        private async Task SetQuestionAsync()
        {               
            Question.Text = await UserManager.GetQuestion();                                     
        }

        private async Task CheckAnswerAsync()
        {
            if (!await UserViewModel.ValidateAnswerAsync(Answer.Text))
            {
                // The message is built before the count goes up. The first wrong answer shows 5
                // left and sets the count to 1; the sixth shows 0 left and sets it to 6.
                ErrorLabel.Text = $"Nieprawidłowa odpowiedź. Zostało {5 - tryingNumber} prób.";
                ErrorLabel.IsVisible = true;
                tryingNumber++;

                // Only true from the sixth wrong answer on, once the message has shown 0 tries
                // left.
                if (tryingNumber > 5)
                {
                    await ShowInvalidPopupAsync(false);
                }
            }
            else            
                 await SetNavigationAsync();            
        }

        private async Task SetNavigationAsync()
        {
            // Reset before leaving, so a later visit starts again from 5 tries.
            tryingNumber = 0;
            await Navigation.PushAsync(new RegisterPage(_goBack));
            // Removed only after the push, so going back from RegisterPage skips this page.
            Navigation.RemovePage(this);
        }

        private async Task ShowPopupAsync(string title, string text)
        {
            await DisplayAlert(title, text, "Ok");
        }

        private async Task ShowInvalidPopupAsync(bool waitForAnswer)
        {
            string title = "Usuwanie danych";
            string text = "Twoje dane zostaną usunięte. Aby korzystać dalej z aplikacji, utwórz nowe hasło.";
            bool result = false;

            // The button asks first, and only Ok goes on. The forced path after too many tries
            // shows a single Ok and always goes on.
            if (waitForAnswer)
            {
                result = await DisplayAlert(title, text, "Ok", "Wróć");
            }
            else            
            {
                await DisplayAlert(title, text, "Ok");
                result = true;
            }                       

            if (result)
            {
                UserViewModel.HandleResetPassword();
                await SetNavigationAsync();
            }
        }
    }
}
