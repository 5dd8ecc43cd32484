// Stand-in for the engine's drawing parts: Renderer with its Material, Texture, GUIText, GUITexture,
// ParticleEmitter and ParticleSystem. Nothing is drawn; the values set are only held.
using System.Collections.Generic;

namespace UnityEngine {

	public class Renderer : Component {

		public bool enabled = true;
		Material ownMaterial;

		// Each renderer has its own material, made on first use.
		public Material material {
			get {
				if (ownMaterial == null) {
					ownMaterial = new Material();
				}
				return ownMaterial;
			}
		}

		internal override void CopyExtra (Component source) {
			Material m = ((Renderer)source).ownMaterial;
			ownMaterial = m == null ? null : m.Copy();
		}
	}

	public class Material : Object {

		public Color color = new Color(1, 1, 1, 1);
		public Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		public void SetColor (string propertyName, Color value) {
			if (propertyName == "_Color") {
				color = value;
			}
		}

		public void SetTexture (string propertyName, Texture value) {
		}

		public void SetTextureOffset (string propertyName, Vector2 value) {
			textureOffsets[propertyName] = value;
		}

		internal Material Copy () {
			Material m = new Material();
			m.name = name;
			m.color = color;
			m.textureOffsets = new Dictionary<string, Vector2>(textureOffsets);
			return m;
		}
	}

	public class Texture : Object {
	}

	public class GUIText : Behaviour {

		public string text = "";
	}

	public class GUITexture : Behaviour {

		public Rect pixelInset;
	}

	public class ParticleEmitter : Component {

		public void Emit () {
		}
	}

	public class ParticleSystem : Component {

		public bool enableEmission = true;
	}
}
