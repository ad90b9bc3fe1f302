/*
 * When its trigger fires, this action paints a Grid with the configured BackgroundColor and leaves
 * any other visual element untouched.
 */
using Xamarin.Forms;

namespace MelbeRel.Classes
{
    internal class GridTriggerAction : TriggerAction<VisualElement>
    {
        public Color BackgroundColor { get; set; }

        protected override void Invoke(VisualElement visual)
        {
            if (!(visual is Grid grid))
            {
                return;
            }

            grid.BackgroundColor = BackgroundColor;
        }
    }
}
