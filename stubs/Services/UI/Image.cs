// Stand-in for UnityEngine.UI.Image (no Unity here): a UI picture; nothing is drawn, it keeps its colour (Graphic).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
    }
}
