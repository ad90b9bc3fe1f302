/*
 * Turns the Source string into an ImageSource loaded from an embedded resource, looked up only in
 * the assembly that contains this class. A null Source yields null, and ContentProperty lets
 * Source be given as the extension's unnamed value.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Classes
{
    //You exclude the 'Extension' suffix when using in Xaml markup
    [ContentProperty("Source")]
    internal class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
                return null;

            return ImageSource.FromResource(Source, typeof(ImageResourceExtension).GetTypeInfo().Assembly);
        }
    }
}
