/*
 * The views of a NavigationArgument. Scene gives the scene names, Object the argument, Hook what a
 * replace hook needs (the argument, and ReplaceArgument to change it without publishing again),
 * and INavigationArgument what navigation listeners read: the scenes and the argument.
 */
namespace AlriLin.Procedure.Scene
{
    public interface INavigationArgumentScene
    {
        bool IsMultiScene { get; }

        bool IsBeforeSceneAnonymous { get; }

        string BeforeScene { get; }

        string AfterScene { get; }
    }

    public interface INavigationArgumentObject
    {
        object Argument { get; }
    }

    public interface INavigationArgumentHook
    {
        object Argument { get; set; }

        object ReplaceArgument(object obj);
    }

    public interface INavigationArgument : INavigationArgumentScene, INavigationArgumentObject
    {
    }
}
