/*
 * Owns one NavigationProperties instance and a Navigator built from it, and exposes the sequences
 * and notification properties only through read-only interfaces. Callers subscribe here, while the
 * navigators, which share the same properties object, execute the sequences and raise the
 * notifications.
 */
using AlriLin.Event;
using AlriLin.Procedure;

namespace AlriLin.Procedure.Scene
{

    public class NavigationService : INavigationService, IPropertyNavigationService
    {

        public NavigationProperties NavigationProperties { get; } = new NavigationProperties();

        public NavigationService()
        {
            // The navigator must receive this same instance; otherwise the events it raises would
            // never reach subscribers of this service.
            Navigator = new Navigator(NavigationProperties);
        }

        public Navigator Navigator { get; }

        /// <summary>
        /// These read static members of NavigationArgument, not state held by this service
        /// instance.
        /// </summary>
        public string OldScene { get => NavigationArgument.OldScene; }
        public string LatestScene { get => NavigationArgument.LatestScene; }
        public object LatestArgument { get => NavigationArgument.LatestArgument; }

        public IReadOnlySequence<INavigationArgument, INavigationArgument> SceneLoadingSequence => NavigationProperties.SceneLoadingSequence;
        public IReadOnlySequence<INavigationArgument, INavigationArgument> InitializeSequence => NavigationProperties.InitializeSequence;

        public IReadOnlySubjectProperty<INavigationArgument> Navigated => NavigationProperties.NavigatedProperty;

        public IReadOnlySubjectProperty<INavigationArgument> LoadBefore => NavigationProperties.LoadBeforeProperty;
        public IReadOnlySubjectProperty<INavigationArgument> LoadAfter => NavigationProperties.LoadAfterProperty;

        public IReadOnlySubjectProperty<INavigationArgument> MovedBefore => NavigationProperties.MovedBeforeProperty;
        public IReadOnlySubjectProperty<INavigationArgument> MovedAfter => NavigationProperties.MovedAfterProperty;

    }

}
