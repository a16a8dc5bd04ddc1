// Stand-in for Unity's SkinnedMeshRenderer: the runner's mesh.
namespace UnityEngine {
	public class SkinnedMeshRenderer : Renderer {
	}
}
