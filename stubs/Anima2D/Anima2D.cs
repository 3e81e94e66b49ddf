// Stand-in for the Anima2D rigging package: bones with a colour, sprite meshes and the instances
// that show them, as plain state.
using UnityEngine;

namespace Anima2D
{
	public class Bone2D : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class SpriteMesh : Object
	{
	}

	public class SpriteMeshInstance : MonoBehaviour
	{
		public SpriteMesh spriteMesh;
		public string sortingLayerName = "Default";

		public override string Describe()
		{
			return "SpriteMesh " + (spriteMesh != null ? spriteMesh.name : "none") + " layer=" + sortingLayerName;
		}
	}
}
