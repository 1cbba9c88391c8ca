/*
 * The public side of NavigationService: the navigator, the latest scene names and argument, the
 * two hook sequences and the navigation events.
 */
using AlriLin.Event;

namespace AlriLin.Procedure.Scene
{
    public interface INavigationService
    {
        Navigator Navigator { get; }

        string OldScene { get; }
        string LatestScene { get; }
        object LatestArgument { get; }

        IReadOnlySequence<INavigationArgument, INavigationArgument> SceneLoadingSequence { get; }
        IReadOnlySequence<INavigationArgument, INavigationArgument> InitializeSequence { get; }

        IReadOnlySubjectProperty<INavigationArgument> Navigated { get; }

        IReadOnlySubjectProperty<INavigationArgument> LoadBefore { get; }
        IReadOnlySubjectProperty<INavigationArgument> LoadAfter { get; }

        IReadOnlySubjectProperty<INavigationArgument> MovedBefore { get; }
        IReadOnlySubjectProperty<INavigationArgument> MovedAfter { get; }
    }
}
