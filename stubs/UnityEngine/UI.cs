// Stand-in for the Unity engine: the two UnityEngine.UI components the scripts use; nothing is drawn.
namespace UnityEngine.UI {

    public class Text : MonoBehaviour {
        public string text = "";
    }

    public class Image : MonoBehaviour {
        public Sprite sprite;
    }
}
