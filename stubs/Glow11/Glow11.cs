// Stands in for the Glow11 glow-rendering plug-in: its glow component and the camera follower it adds.
namespace Glow11
{
    public class Glow11 : UnityEngine.MonoBehaviour
    {
    }

    public class SameCamera : UnityEngine.MonoBehaviour
    {
    }
}
