// Stand-in for Unity's UnityEngine.EventSystems: the components and handler interfaces AlriLin names; no
// raycasting or input processing (the host calls the handlers with a PointerEventData it makes).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    [RequireComponent(typeof(EventSystem))]
    public class StandaloneInputModule : MonoBehaviour
    {
    }

    public class Physics2DRaycaster : MonoBehaviour
    {
        [SerializeField] private LayerMask m_EventMask = -1;

        public LayerMask eventMask
        {
            get { return m_EventMask; }
            set { m_EventMask = value; }
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public bool useDragThreshold { get; set; } = true;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IInitializePotentialDragHandler : IEventSystemHandler
    {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }
}
