// Stand-in for the Xamarin Community Toolkit's TouchEffect, which NuGet does not serve here.
// It holds the attached properties that the app's XAML sets. There is no touch screen: the
// phone stand-in (stubs/Host) runs Command when it touches the view. The animation and colour
// properties are kept only, as nothing draws them.
using System.Windows.Input;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]

namespace Xamarin.CommunityToolkit.Effects
{
    public static class TouchEffect
    {
        /// <summary>
        /// Setting Command only stores it; unlike the toolkit, nothing in this stub runs the
        /// command on touch.
        /// </summary>
        public static readonly BindableProperty CommandProperty = Create<ICommand>("Command", null);
        public static readonly BindableProperty AnimationEasingProperty = Create<Easing>("AnimationEasing", null);
        public static readonly BindableProperty PressedAnimationEasingProperty = Create<Easing>("PressedAnimationEasing", null);
        public static readonly BindableProperty PressedAnimationDurationProperty = Create("PressedAnimationDuration", 0);
        public static readonly BindableProperty NormalBackgroundColorProperty = Create("NormalBackgroundColor", Color.Default);
        public static readonly BindableProperty PressedBackgroundColorProperty = Create("PressedBackgroundColor", Color.Default);
        /// <summary>
        /// Opacity, scale, colour and animation values are only stored; unlike the toolkit, they
        /// never change how the view looks when pressed.
        /// </summary>
        public static readonly BindableProperty NormalOpacityProperty = Create("NormalOpacity", 1.0);
        public static readonly BindableProperty PressedOpacityProperty = Create("PressedOpacity", 1.0);
        public static readonly BindableProperty PressedScaleProperty = Create("PressedScale", 1.0);

        /// <summary>
        /// These are plain attached properties with no change handler, so setting them adds no
        /// effect to the view, unlike the toolkit's TouchEffect, which attaches its touch effect
        /// when they are set.
        /// </summary>
        static BindableProperty Create<T>(string name, T defaultValue) =>
            BindableProperty.CreateAttached(name, typeof(T), typeof(TouchEffect), defaultValue);

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);
        public static void SetCommand(BindableObject view, ICommand value) => view.SetValue(CommandProperty, value);

        public static Easing GetAnimationEasing(BindableObject view) => (Easing)view.GetValue(AnimationEasingProperty);
        public static void SetAnimationEasing(BindableObject view, Easing value) => view.SetValue(AnimationEasingProperty, value);

        public static Easing GetPressedAnimationEasing(BindableObject view) => (Easing)view.GetValue(PressedAnimationEasingProperty);
        public static void SetPressedAnimationEasing(BindableObject view, Easing value) => view.SetValue(PressedAnimationEasingProperty, value);

        public static int GetPressedAnimationDuration(BindableObject view) => (int)view.GetValue(PressedAnimationDurationProperty);
        public static void SetPressedAnimationDuration(BindableObject view, int value) => view.SetValue(PressedAnimationDurationProperty, value);

        public static Color GetNormalBackgroundColor(BindableObject view) => (Color)view.GetValue(NormalBackgroundColorProperty);
        public static void SetNormalBackgroundColor(BindableObject view, Color value) => view.SetValue(NormalBackgroundColorProperty, value);

        public static Color GetPressedBackgroundColor(BindableObject view) => (Color)view.GetValue(PressedBackgroundColorProperty);
        public static void SetPressedBackgroundColor(BindableObject view, Color value) => view.SetValue(PressedBackgroundColorProperty, value);

        public static double GetNormalOpacity(BindableObject view) => (double)view.GetValue(NormalOpacityProperty);
        public static void SetNormalOpacity(BindableObject view, double value) => view.SetValue(NormalOpacityProperty, value);

        public static double GetPressedOpacity(BindableObject view) => (double)view.GetValue(PressedOpacityProperty);
        public static void SetPressedOpacity(BindableObject view, double value) => view.SetValue(PressedOpacityProperty, value);

        public static double GetPressedScale(BindableObject view) => (double)view.GetValue(PressedScaleProperty);
        public static void SetPressedScale(BindableObject view, double value) => view.SetValue(PressedScaleProperty, value);
    }
}
