// Stand-in for Unity's UnityEngine.EventSystems.EventSystem and UIBehaviour: the event system a PointerEventData
// is made for (no input module runs: hosts call the handlers), and the base of the UI components.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
