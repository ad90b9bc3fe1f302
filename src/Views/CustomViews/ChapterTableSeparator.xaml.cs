/*
 * Only loads its XAML layout; the view has no state or logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChapterTableSeparator : ContentView
    {
        public ChapterTableSeparator()
        {
            InitializeComponent();
        }
    }
}
