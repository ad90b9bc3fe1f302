using MelbeRel.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.MyZone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoupleExcerciseResultHeader : ContentView
    {
        public CoupleExcerciseResultHeader(EmotionEnum type, string text)
        {
            // InitializeComponent must run first; it creates TextLabel and HeartImage, which
            // SetData overwrites, replacing the XAML default caption and neutral heart.
            InitializeComponent();
            SetData(type, text);
        }

        private void SetData(EmotionEnum type, string text)
        {
            TextLabel.Text = text;
            // The enum member name is spliced into an embedded resource name, so every EmotionEnum
            // value needs a matching HEART_<NAME>_ACTIVE.png embedded under
            // MelbeRel.Images.MyZone.
            HeartImage.Source = ImageSource.FromResource(ReturnPath(type.ToString()));
        }

        private string ReturnPath(string fileName)
        {
            return $"MelbeRel.Images.MyZone.HEART_{fileName}_ACTIVE.png";
        }
    }
}
