/*
 * Scopes a document navigation command can name. None is 0, the default value.
 */
namespace Bank.Online.Documents.Commands
{
    public enum NavigationScope
    {
        None,

        RootPage,

        Page,

        Modal,

        Replace,

        Append,
    }
}
