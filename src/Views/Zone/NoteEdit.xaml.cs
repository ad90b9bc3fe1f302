/*
 * Creates or edits a note. The constructor fills the title and description from a passed note,
 * picks a header image and wires the two buttons. Saving builds a NoteInput from the fields and
 * validates it through the view model. A returned message is shown; otherwise the note is stored
 * and the page pops.
 */
using Newtonsoft.Json;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.Zone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoteEdit : ContentPage
    {
        public NoteInput EditData { get; set; }
        public NotesViewModel ViewModel { get; set; }
        /// <summary>
        /// isEditing only picks the header image; whether the saved note keeps an existing Id
        /// depends on note being non-null.
        /// </summary>
        public NoteEdit(bool isEditing, NoteInput note = null)
        {
            ViewModel = new NotesViewModel();
            // Must run before SetEditData and the later setup, which use controls created from
            // XAML.
            InitializeComponent();
            if(note != null)
            {
                EditData = note;
                SetEditData();
            }
            SetHeader(isEditing);
            SetButtonClickHandlers();
        }

        private void SetEditData()
        {
            TitleEntry.Text = EditData.Title;
            NoteDescription.SetText(EditData.Description);
        }

        private void SetButtonClickHandlers()
        {
            NotesButton.Clicked += async (object sender, EventArgs args) => await Navigation.PopAsync();
            SaveButton.Clicked += async (object sender, EventArgs args) => await SaveEntryAsync(sender, args);
        }

        private void SetHeader(bool isEditing)
        {
            string path = isEditing ? ReturnPath("EDYTUJWPISbanner") : ReturnPath("NOWYWPISbanner");
            HeaderImage.Source = ImageSource.FromResource(path);
        }


        private string ReturnPath(string fileName)
        {
            // Builds an embedded resource name, e.g. "NOWYWPISbanner" gives
            // "MelbeRel.Images.MyZone.NOWYWPISbanner.png".
            return $"MelbeRel.Images.MyZone.{fileName}.png";
        }

        private async Task SaveEntryAsync(object sender, EventArgs args)
        {
            var EntryData = new NoteInput
            {
                Id = Guid.NewGuid().ToString(),
                Title = TitleEntry.Text,
                Description = NoteDescription.Text
            };

            string error = ViewModel.ValidateNoteInput(EntryData);
            // Any non-null string counts as an error, so the page stays open and nothing is saved.
            if (error != null)
            {
                ErrorLabel.IsVisible = true;
                ErrorLabel.Text = error;
                return;
            }

            if(EditData != null)
            {
                // Replaces the fresh Guid so the saved entry carries the edited note's Id.
                EntryData.Id = EditData.Id;
            }

            await ViewModel.CreateNoteInputAsync(EntryData);
            // Pops only after the save task completes.
            await Navigation.PopAsync();
        }

    }
}
