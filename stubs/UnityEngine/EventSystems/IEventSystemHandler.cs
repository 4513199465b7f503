// Stands in for UnityEngine.EventSystems.IEventSystemHandler: the mark of a component that takes UI events.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
