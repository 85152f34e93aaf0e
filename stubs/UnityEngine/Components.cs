// Stand-in for the Unity engine: camera, renderers, audio and UI components. Nothing is drawn or
// heard here: they keep their state, and a sound that plays is printed.
using System;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

		// The scripts only ask for the centre of the view.
		public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
	}

	public class Shader : Object {
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object {
		public Shader shader;
	}

	public class Renderer : Behaviour {
		Material ownMaterial;

		public Material material => ownMaterial ??= new Material { shader = Shader.Find("Standard") };
	}

	public class MeshRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[0];

		public int positionCount => positions.Length;

		public void SetVertexCount(int count) {
			Array.Resize(ref positions, count);
		}

		public void SetPosition(int index, Vector3 position) {
			positions[index] = position;
		}

		public Vector3 GetPosition(int index) => positions[index];
	}

	public class Animator : Behaviour {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
			Console.WriteLine(name + " plays " + (clip ? clip.name : "nothing"));
		}
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
	}

	public class Image : Behaviour {
	}

	public class Slider : Behaviour {
	}
}
