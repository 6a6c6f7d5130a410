// Stand-in for the engine's UI module (Unity's UnityEngine.UI) and for the namespaces that the
// scripts only name in `using` lines; each of those holds one placeholder type.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.UI.Extensions { class Placeholder { } }
namespace UnityEngine.EventSystems { class Placeholder { } }
namespace UnityEngine.Events { class Placeholder { } }
namespace UnityEngine.SceneManagement { class Placeholder { } }
