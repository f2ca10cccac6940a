// Stand-in for UnityEngine.UI.Button (no Unity here): a UI button (Selectable); the game's own NoButtonEvents takes its pointer events.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
