/*
 * A text editor view that caps input at MaxNumber characters and shows a "length/max" counter
 * beneath it. Edits go through SetText, which truncates the text, stores it in Text, writes it
 * back to the editor and refreshes the counter label.
 */
using MelbeRel.Classes;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelbeRel.Views._CustomViews.MyZone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComplexInput : ContentView
    {
        public static readonly BindableProperty maxNumberProperty =
            BindableProperty.Create("MaxNumber", typeof(int), typeof(ComplexInput), null, BindingMode.OneWay);

        public string Text { get; set; }

        public int MaxNumber
        {
            get { return (int)GetValue(maxNumberProperty); }
            set { SetValue(maxNumberProperty, value); }
        }

        public ComplexInput()
        {
            InitializeComponent();
            InitializeText();
        }

        private void InitializeText()
        {
            if (TextEditor.Text == null)
                return;

            EditorLabel.Text = TextEditor.Text.Length + "/" + MaxNumber;
        }
        private void OnTextChange(object sender, TextChangedEventArgs e)
        {
            SetText(TextEditor.Text);
        }

        public void SetText(string text)
        {
            // A null input becomes an empty string, so the counter shows "0/" followed by
            // MaxNumber.
            if(text == null)
            {
                Text = String.Empty;
            }
            else
            {
                // For example, with MaxNumber 5, "abcdefg" is cut to "abcde" and the label reads
                // "5/5".
                if(text.Length > MaxNumber)
                {
                    text = text.Substring(0, MaxNumber);
                }
                Text = text;
            }
            // Writing back replaces any over-long editor content with the truncated copy.
            TextEditor.Text = Text;
            EditorLabel.Text = TextEditor.Text.Length + "/" + MaxNumber;
        }
    }
}
