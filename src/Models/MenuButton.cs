/*
 * Pairs an image source with a chapter enum value for a menu button.
 */
using MelbeRel.Enums;
using Xamarin.Forms;

namespace MelbeRel.Models
{
    public class MenuButton
    {
        public ImageSource ImageSource { get; set; }   
        public ChapterNamesEnum Chapter { get; set; }

    }
}
