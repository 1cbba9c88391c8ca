/*
 * Helper that a WindowPresenterBase makes for itself in Awake.
 */
namespace AlriLin.URP.Window
{
    public class PresenterHelper
    {
        private readonly WindowPresenterBase _presenter;

        public PresenterHelper(WindowPresenterBase presenter)
        {
            _presenter = presenter;
        }
    }
}
