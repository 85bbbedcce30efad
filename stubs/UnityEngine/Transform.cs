// Stand-in for the Unity engine: Transform, the tree of the scene.
namespace UnityEngine
{
    public class Transform : Component
    {
    }
}
