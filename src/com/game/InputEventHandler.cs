/*
 * Forwards input to Lua. A left click that is not over NGUI and hits a collider under the main
 * camera sends the hit to InputEvent.LeftMouseDownNotUI. Key presses seen in OnGUI send their key
 * code to InputEvent.KeyboardDown.
 */
using UnityEngine;
using LuaFramework;

namespace com.game
{
    public class InputEventHandler : MonoBehaviour
    {
        void Update()
        {
            MouseEvent();
        }

        void MouseEvent()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (UICamera.isOverUI)
                {
                    return;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Without a main camera, no ray is cast.
                if (ReferenceEquals(Camera.main, null)) return;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    Util.CallMethod("InputEvent", "LeftMouseDownNotUI", hit);
                }
            }
        }

        void OnGUI()
        {
            // Event.current.isKey limits this to keyboard events among the several OnGUI calls per
            // frame.
            if (Input.anyKeyDown && Event.current.isKey && Event.current.keyCode != KeyCode.None)
            {
                Util.CallMethod("InputEvent", "KeyboardDown", Event.current.keyCode);
            }
        }
    }
}
