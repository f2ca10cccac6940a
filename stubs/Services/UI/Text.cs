// Stand-in for UnityEngine.UI.Text (no Unity here): a UI label; it keeps its text and colour.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        string mText = string.Empty;

        /// <summary>The label's text; null is kept as empty.</summary>
        public string text
        {
            get { return mText; }
            set { mText = value ?? string.Empty; }
        }
    }
}
