// Stand-in for Unity's UI (UnityEngine.UI Text, Image): not the real thing. Nothing is drawn; they
// keep what the scripts show.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
