namespace MelbeRel.Views
{
    using System;
    using MelbeRel.Models;
    using MelbeRel.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmotionDescription : ContentPage
    {
        /// <summary>
        /// Construct the page.
        /// </summary>
        /// <param name="diary">Model to create page from.</param>
        public EmotionDescription(DiaryInput diary)
        {
            ViewModel = new EmotionDiaryViewModel();

            Data = diary;

            // Handlers are attached after InitializeComponent, because the named buttons are only
            // assigned there.
            this.InitializeComponent();

            SetButtonClickHandlers();
        }

        /// <summary>
        /// The model to create the page from.
        /// </summary>
        public DiaryInput Data { get; set; }

        public EmotionDiaryViewModel ViewModel { get; set; }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Reloads the entry on every appearance, so changes saved on the edit page show up
            // after returning here.
            await this.RetakeDataAsync();
        }

        /// <summary>
        /// Setup button click handlers.
        /// </summary>
        private void SetButtonClickHandlers()
        {
            this.EmotionDiaryButton.Clicked += async (sender, args) =>
            {
                await this.Navigation.PopAsync();
            };

            this.EditDescriptionButton.Clicked += async (sender, args) =>
            {
                await this.Navigation.PushAsync(new EmotionInputEdit(true, this.Data));
            };

            this.DeleteButton.Clicked += async (sender, args) =>
            {
                await this.DeleteDiaryInputAsync();
            };
        }

        /// <summary>
        /// Sets data from the model to the UI.
        /// </summary>
        private void SetData()
        {
            // Only the date part is shown, formatted with the current culture's short date
            // pattern.
            this.DateLabel.Text = this.Data.Date.Date.ToShortDateString();

            this.EventLabel.Text = this.Data.Event;

            // The resource name is built from the enum's name, so renaming an Emotion value needs
            // a matching EMOTION_<name>_MINI.png embedded resource or the image will not load.
            this.EmotionImage.Source = ImageSource.FromResource(this.ReturnPath(this.Data.Emotion.ToString()));

            this.EmotionLabel.Text = this.Data.EmotionDescription;

            this.ThoughtsImage.Source = ImageSource.FromResource(this.ReturnPath(this.Data.Thoughts.ToString()));

            this.ThoughtsLabel.Text = this.Data.ThoughtsDescription;

            // Null and empty notes both fall back to the placeholder text; whitespace-only notes
            // are shown as they are.
            if (this.Data.Notes == null || this.Data.Notes == string.Empty)
            {
                this.NotesLabel.Text = "Brak notatek";
            }
            else
            {
                this.NotesLabel.Text = this.Data.Notes;
            }
        }

        /// <summary>
        /// Returns path to an emotion image.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Path to the file.</returns>
        private string ReturnPath(string fileName)
        {
            return "MelbeRel.Images.MyZone." + "EMOTION_" + fileName + "_MINI" + ".png";
        }

        /// <summary>
        /// Retakes the model data.
        /// </summary>
        /// <returns>Task.</returns>
        private async System.Threading.Tasks.Task RetakeDataAsync()
        {
            // Data is replaced before SetData runs, so the labels always show the reloaded model
            // rather than the one passed to the constructor.
            this.Data = await this.ViewModel.RetakeDiaryDataAsync(this.Data);
            this.SetData();
        }

        /// <summary>
        /// Asks for confirmation and deletes the entry.
        /// </summary>
        /// <returns>Task.</returns>
        private async System.Threading.Tasks.Task DeleteDiaryInputAsync()
        {
            var result = await this.DisplayAlert("Usuwanie", "Czy na pewno chcesz usunąć ten wpis?", "Tak", "Nie");

            if (result)
            {
                // Deletion happens only after the user confirms; the page then pops back to the
                // diary.
                this.ViewModel.DeleteDiaryInput(this.Data);
                await this.Navigation.PopAsync();
            }
        }
    }
}
