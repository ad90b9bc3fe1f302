/*
 * A list row that shows a title and, when tapped, pushes a given page unless the row is disabled
 * or a page of the same type is already on top. Its XAML reaches TouchCommand through the
 * BindingContext set to the row itself.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelbeRel.Classes;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyZoneMainListElement : ContentView
    {
        private bool _isEnabled = true;

        public Command TouchCommand { get; set; }

        public MyZoneMainListElement(Page pageToGo, string text)
        {
            InitializeComponent();

            TouchCommand = new Command(async () => await OnAreaTappedAsync(pageToGo));
            BindingContext = this;

            SetData(text);
        }

        private void SetData(string listElementText)
        {
            ListElementTitle.Text = listElementText;
        }

        private async Task OnAreaTappedAsync(Page pageToGo)
        {
            if (!_isEnabled)
            {
                return;
            }
            // Compares types rather than instances, so repeated taps while the target page is
            // showing push nothing; needs at least one page on the stack.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != pageToGo.GetType())
            {
                await Navigation.PushAsync(pageToGo);
            }
        }

        /// <summary>
        /// A disabled row stays visible at half opacity but ignores taps.
        /// </summary>
        public void SetEnabled(bool enable)
        {
            if (enable)
            {
                MainGrid.Opacity = 1;
                _isEnabled = true;
            }
            else
            {
                MainGrid.Opacity = 0.5;
                _isEnabled = false;
            }
        }
    }
}
