using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.Chapters
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChapterImage : ContentView
	{
		public ChapterImage(string imageName)
		{
			InitializeComponent();
			// The name is used bare: "map" becomes MelbeRel.Images.TextImages.map.png, so it
			// must be an embedded PNG.
			ImageElement.Source = ImageSource.FromResource(@"MelbeRel.Images.TextImages." + imageName + ".png");
		}
	}
}
