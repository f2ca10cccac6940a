// Stand-in for UnityEngine.UI.Graphic (no Unity here): the base of the UI's drawn parts; nothing is drawn, it keeps its colour.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Color mColor = Color.white;

        public Color color
        {
            get { return mColor; }
            set { mColor = value; }
        }
    }
}
