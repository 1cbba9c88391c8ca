/*
 * Holds the shared navigation state: a scene-name list, the loading and initialize sequences, and
 * the notification properties that navigators raise and NavigationService exposes read-only. One
 * instance is passed to every navigator, so all of them publish through the same objects.
 */
using System.Collections.Generic;
using AlriLin.Event;
using AlriLin.Procedure;

namespace AlriLin.Procedure.Scene
{

    public class NavigationProperties
    {

        /// <summary>
        /// Readonly fixes only the reference; entries can still be added or removed.
        /// </summary>
        public readonly List<string> RegitedSceneNames = new List<string>();

        public readonly Sequence<INavigationArgument, INavigationArgument> SceneLoadingSequence = new Sequence<INavigationArgument, INavigationArgument>();
        public readonly Sequence<INavigationArgument, INavigationArgument> InitializeSequence = new Sequence<INavigationArgument, INavigationArgument>();

        public readonly SubjectProperty<INavigationArgument> NavigatedProperty = new SubjectProperty<INavigationArgument>();

        public readonly SubjectProperty<INavigationArgument> LoadBeforeProperty = new SubjectProperty<INavigationArgument>();
        public readonly SubjectProperty<INavigationArgument> LoadAfterProperty = new SubjectProperty<INavigationArgument>();

        public readonly SubjectProperty<INavigationArgument> MovedBeforeProperty = new SubjectProperty<INavigationArgument>();
        public readonly SubjectProperty<INavigationArgument> MovedAfterProperty = new SubjectProperty<INavigationArgument>();

    }

}
