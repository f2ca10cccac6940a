// Stand-in for UnityEngine.MeshRenderer (no Unity here): the Renderer of a MeshFilter's mesh; nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
