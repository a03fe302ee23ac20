// Stands in for UnityEngine.Input, Event/EventType and GUILayout: input set by the host or a test, boxes kept for the frame.
namespace UnityEngine
{
    /// <summary>
    /// Reads mouse, button, key and touch state from StandIn's fields, which this class never
    /// changes; GUILayout.Box only records text during Repaint.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return StandIn.mousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return StandIn.buttonsDown.Contains(button);
        }

        public static bool anyKeyDown
        {
            get { return StandIn.keysDown.Count > 0 || StandIn.buttonsDown.Count > 0; }
        }

        public static int touchCount
        {
            get { return StandIn.touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return StandIn.touches[index];
        }
    }

    public enum EventType
    {
        KeyDown,
        Repaint,
        Layout
    }

    public sealed class Event
    {
        public static Event current { get; internal set; }

        public EventType type { get; internal set; }

        public KeyCode keyCode { get; internal set; }

        public bool isKey
        {
            get { return type == EventType.KeyDown; }
        }
    }

    public static class GUILayout
    {
        public static void Box(string text)
        {
            if (Event.current != null && Event.current.type == EventType.Repaint)
                StandIn.guiBoxes.Add(text);
        }
    }
}
