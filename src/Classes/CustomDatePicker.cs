/*
 * Subclasses the Xamarin.Forms DatePicker with no added members, giving it a distinct type.
 */
using Xamarin.Forms;

namespace MelbeRel.Classes
{
    public class CustomDatePicker : DatePicker
    {
    }
}
