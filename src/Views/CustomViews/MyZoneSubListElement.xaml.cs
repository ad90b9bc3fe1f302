/*
 * Shows a text row in a given colour with an arrow image from an embedded resource, and pushes a
 * given page when tapped. Setup comes from the four-argument constructor, or from InitializeData
 * after the parameterless one.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyZoneSubListElement : ContentView
    {
        public Command TouchCommand { get; set; }

        public MyZoneSubListElement()
        {
            InitializeComponent();
        }

        public MyZoneSubListElement(Page pageToGo, string text, Color textColor, string arrowType)
        {
            InitializeComponent();

            InitializeData(pageToGo, text, textColor, arrowType);
        }


        public void InitializeData(Page pageToGo, string text, Color textColor, string arrowType)
        {
            // The lambda captures pageToGo, so every tap offers the same page instance for
            // pushing.
            TouchCommand = new Command(() => OnAreaTapped(pageToGo));

            BindingContext = this;

            SetData(text, textColor, arrowType);
        }

        private void SetData(string listElementText, Color textColor, string arrowType)
        {
            ListElementTitle.Text = listElementText;

            ListElementTitle.TextColor = textColor;

            ArrowImage.Source = ImageSource.FromResource(ReturnPath(arrowType));
        }

        private string ReturnPath(string arrow)
        {
            // For example, arrowType "GREEN" gives the embedded resource
            // MelbeRel.Images.Chapters.ARROW_GREEN.png.
            return "MelbeRel.Images.Chapters.ARROW_" + arrow + ".png";
        }

        private async void OnAreaTapped(Page pageToGo)
        {
            // Compares types rather than instances: if the top page already has pageToGo's type,
            // nothing is pushed, so repeated taps don't stack duplicates; an empty stack would
            // make the index -1 and throw.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != pageToGo.GetType())
            {
                await Navigation.PushAsync(pageToGo);
            }
        }
    }
}
