/*
 * Stack layout with no code-behind logic beyond loading its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputFieldView : StackLayout
    {
        public InputFieldView()
        {
            InitializeComponent();
        }

    }
}
