/*
 * Declares the handler signature for dialog events, taking SytadorDialogEventArgs.
 */
namespace RalreLia.Controls
{
    public delegate void SytadorDialogDelegate(object o, SytadorDialogEventArgs e);
}
