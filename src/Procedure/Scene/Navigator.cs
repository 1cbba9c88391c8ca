/*
 * Groups three navigation strategies, each constructed with the same NavigationProperties so they
 * drive the same sequences and notifications.
 */
namespace AlriLin.Procedure.Scene
{

    public class Navigator
    {

        public readonly MoveNavigate MoveNavigate;
        public readonly NoDiscardReloadNavigate NoDiscardReloadNavigate;
        public readonly MultiMoveNavigate MultiMoveNavigate;

        public Navigator(NavigationProperties properties)
        {
            MoveNavigate = new MoveNavigate(properties);
            NoDiscardReloadNavigate = new NoDiscardReloadNavigate(properties);
            MultiMoveNavigate = new MultiMoveNavigate(properties);
        }

    }

}
