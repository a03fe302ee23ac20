// Stands in for UnityEngine's enums Space, RuntimePlatform, KeyCode, TouchPhase and the Touch struct.
namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public enum KeyCode
    {
        None,
        Space
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
}
