// Stand-in for the AutoCompleteBox of DotNetProjects.Input.Toolkit, which the NuGet registry here
// does not serve. An editable ComboBox offers the ItemsSource entries that begin with the typed
// text; closing its list raises DropDownClosed.
namespace System.Windows.Controls
{
    public class AutoCompleteBox : ComboBox
    {
        public new event RoutedPropertyChangedEventHandler<bool> DropDownClosed;

        public AutoCompleteBox()
        {
            IsEditable = true;
            IsTextSearchEnabled = true;
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            DropDownClosed?.Invoke(this, new RoutedPropertyChangedEventArgs<bool>(true, false));
        }
    }
}
