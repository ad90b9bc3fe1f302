/*
 * Subclasses the Xamarin.Forms Editor with no added members, giving it a distinct type.
 */
using Xamarin.Forms;

namespace MelbeRel.Classes
{
    public class CustomEditor : Editor
    {
    }
}
