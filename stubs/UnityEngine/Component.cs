// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour.
namespace UnityEngine
{
    public class Component : Object
    {
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
