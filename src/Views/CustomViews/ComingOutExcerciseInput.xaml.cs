/*
 * Shows one coming-out exercise element as a tappable view labelled with the person to tell; a tap
 * opens a detail page for that element.
 */
using MelbeRel.Models;
using MelbeRel.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComingOutExcerciseInput : ContentView
    {
        public ComingOutExcerciseElement Data
        {
            get;
            set;
        }

        public Command TouchCommand { get; set; }

        public ComingOutExcerciseInput(ComingOutExcerciseElement input)
        {
            this.Data = input;
            this.InitializeComponent();

            this.TouchCommand = new Command(async () => await OnAreaTappedAsync());

            // The view is its own binding context, so the XAML can bind to TouchCommand.
            this.BindingContext = this;

            this.SetData();
        }

        private void SetData()
        {
            this.WhoLabel.Text = Data.PersonToTell;
        }

        private async Task OnAreaTappedAsync()
        {
            Page p = new ComingOutElementDetail(this.Data);
            // Only page types are compared, so any detail page already on top, even one for
            // another element, blocks the push.
            if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count - 1].GetType() != p.GetType())
            {
                await Navigation.PushAsync(p);
            }
      
        }
    }
}
