/*
 * A Shell subclass whose constructor loads the layout declared in its paired XAML.
 */
using MelbeRel.Views;
using Xamarin.Forms;

namespace MelbeRel
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
