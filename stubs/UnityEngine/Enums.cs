// Stands in for UnityEngine's enums Space, RuntimePlatform, KeyCode, TouchPhase and the Touch struct (Unity's values).
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxEditor = 16
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
}
