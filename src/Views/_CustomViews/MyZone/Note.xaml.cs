/*
 * Shows one note's title and description and wires its delete and edit buttons. Deleting asks for
 * confirmation through the hosting Notes page, removes the note via the shared view model, then
 * calls the page's SetDataAsync; editing pushes a NoteEdit page for the same note.
 */
using System.Threading.Tasks;
using MelbeRel.Models;
using MelbeRel.ViewModels;
using MelbeRel.Views.Zone;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.MyZone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Note : ContentView
    {
        public NoteInput Data { get; set; }
        public Notes CurrentPage { get; set; }
        public NotesViewModel ViewModel { get; set; }

        public Note(NoteInput note, Notes currentPage, NotesViewModel viewModel)
        {
            Data        = note;
            CurrentPage = currentPage;
            ViewModel   = viewModel;
            
            InitializeComponent();

            BindingContext = this;
            
            // Must follow InitializeComponent, which creates the labels; the text is set once
            // here, so later changes to Data do not reach the labels.
            SetData();
            SetButtonClickHandlers();
        }

        private void SetData()
        {
            TitleLabel.Text = Data.Title;
            DescriptionLabel.Text = Data.Description;
        }

        private void SetButtonClickHandlers()
        {
            DeleteButton.Clicked += async (sender, args) => { await DeletNoteAsync(); };
            EditDescriptionButton.Clicked += async (sender, args) =>
            {
                await Navigation.PushAsync(new NoteEdit(true, Data));
            };
        }

        private async Task DeletNoteAsync()
        {
            var userOption = await CurrentPage.DisplayAlert("Usuwanie", "Czy na pewno chcesz usunąć ten wpis?", "Tak", "Nie");
            // Choosing "Nie" leaves the note and the page untouched.
            if (!userOption) return;
            
            ViewModel.DeleteNote(Data);
            // The page's SetDataAsync is called only after DeleteNote has run.
            await CurrentPage.SetDataAsync();
        }
    }
}
