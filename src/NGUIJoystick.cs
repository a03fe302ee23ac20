/*
 * Runs an on-screen joystick from the first touch. A touch that starts or moves inside an allowed
 * area, and is not over another collider, claims the joystick by finger id. The base (rockerTr)
 * then jumps under the finger if it is farther than radius away, and this object, the knob,
 * follows the finger within a limited distance. The knob's direction from its rest point goes to
 * MeMoveControl and the static dir. Lifting the finger or losing all touches resets everything.
 */
using UnityEngine;

public class NGUIJoystick : MonoBehaviour
{ 
    #region 成员变量
    const float Space_Right = 300f;
    const float Space_Top = 110f;
    /// <summary>
    /// Sets the reference UI size; pixel distances are scaled by Size_UI.x / Screen.width to become
    /// UI units.
    /// </summary>
    Vector2 Size_UI = new Vector2(1136, 640);

    private int finger_id = -1;
    public Transform rockerTr;
    public float radius = 2f;

    public static bool IsPressed;
    public static Vector3 dir;

    private Vector3 cur_press_pos;
    private Vector3 rockerStartPos;
    private Vector3 center;
    private float spriteWidth;
    private Rect touchArea;
    private Rect anchorArea;     // 摇杆跟随在手指触摸位置的范围
    private bool isStarted;
    private bool isAnchor;
    private float thumbW;    // 摇杆的实际宽度
    private Camera uiCamera;
    #endregion


    #region 生命周期
    private void Start()
    {
        uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));

        // Knob travel is limited to (spriteWidth - thumbW) / 2 from center; for example, 200 and
        // 76 give 62.
        thumbW = this.transform.GetComponent<UISprite>().width - 24;
        center = this.transform.localPosition;
        spriteWidth = rockerTr.GetComponent<UISprite>().width;
        // The radius is in screen pixels: at 2272 pixels wide, a 200-unit base gives
        // 2272/1136*200/2 = 200 pixels.
        radius = Screen.width / Size_UI.x * spriteWidth / 2;
        rockerStartPos = rockerTr.localPosition;
        SetTouchArea();
        isStarted = true;
    }


    private void Update()
    {
        if (Input.touchCount >= 1)
        {
            // Only touch index 0 is read each frame.
            Touch touch = Input.GetTouch(0);
            Vector3 touch_pos = new Vector3(touch.position.x, touch.position.y, 0);

            if (touch.phase == TouchPhase.Began)
            {
                // Once the base is anchored, new touches cannot take over until Reset.
                if (!isAnchor)
                {
                    if (IsPress(touch_pos))
                    {
                        IsPressed = true;
                        cur_press_pos = touch_pos;
                        finger_id = touch.fingerId;
                    }
                }
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (touch.fingerId == finger_id)
                {
                    Reset();
                }
            }

            if (IsPressed)
            {
                if (touch.fingerId == finger_id)
                {
                    if (touch_pos != cur_press_pos)
                    {
                        cur_press_pos = touch_pos;
                        if (!isAnchor)
                        {
                            AnchorRocker();
                        }
                        // The knob offset is the touch's pixel distance from the base, scaled to
                        // UI units: 100 pixels at 2272 wide become 50.
                        Drag((cur_press_pos - uiCamera.WorldToScreenPoint(rockerTr.position)) * Size_UI.x / Screen.width);
                    }
                }
            }
            else
            {
                // A finger that slides into the area after touching elsewhere also claims the
                // joystick, anchoring and dragging in the same frame.
                if (touch.phase == TouchPhase.Moved)
                {
                    if (IsPress(touch_pos))
                    {
                        IsPressed = true;
                        cur_press_pos = touch_pos;
                        finger_id = touch.fingerId;
                        AnchorRocker();
                        Drag((cur_press_pos - uiCamera.WorldToScreenPoint(rockerTr.position)) * Size_UI.x / Screen.width);
                    }
                }
            }
        }
        else if (IsPressed)
        {
            Reset();
        }
    }

    public void Reset()
    {
        // Before Start runs, center and rockerStartPos are unset, so Reset does nothing.
        if (!isStarted)
        {
            return;
        }
        IsPressed = false;
        isAnchor = false;
        finger_id = -1;
        this.transform.localPosition = center;
        rockerTr.localPosition = rockerStartPos;

        MeMoveControl.direction = Vector3.zero;
    }
    #endregion


    #region 私有,保护方法
    /// <summary>
    /// 摇杆跟随手指行动
    /// </summary>
    private void AnchorRocker()
    {
        isAnchor = true;
        // The touch is turned into UI-camera local coordinates, the same space as touchArea and
        // anchorArea, and is then clamped to anchorArea.
        Vector3 camTouchPos = uiCamera.transform.InverseTransformPoint(uiCamera.ScreenToWorldPoint(cur_press_pos));
        Vector3 rockerTrPos = (Vector3)GetRealTouchPoint(camTouchPos);

        // The base moves only when the finger is farther than radius pixels from it, so small
        // moves near the base leave it still.
        if ((cur_press_pos - uiCamera.WorldToScreenPoint(rockerTr.position)).magnitude > radius)
        {
            rockerTr.position = uiCamera.transform.TransformPoint(rockerTrPos);
        }
    }


    private void Drag(Vector2 delta)
    {
        if (IsPressed && enabled && gameObject.activeInHierarchy)
        {
            Vector3 pos = (Vector3)delta;
            pos += center;
            pos.z = this.transform.localPosition.z;
            this.transform.localPosition = pos;
            SetPosition();
        }
    }

    private void SetPosition()
    {
        dir = (this.transform.localPosition - center).normalized;
        // Screen x and y map to movement x and z; a zero offset leaves the last MeMoveControl
        // direction in place.
        if (dir.x != 0 || dir.y != 0)
        {
            MeMoveControl.direction = new Vector3(dir.x, 0, dir.y);
            MeMoveControl.isCanMove = true;
        }
        float distance = (this.transform.localPosition - center).magnitude;
        if (distance > (spriteWidth - thumbW) / 2)
        {
            this.transform.localPosition = center + dir * (spriteWidth - thumbW) / 2;
        }
    }

    /// <summary>
    /// 计算最大足触发控制区域
    /// </summary>
    private void SetTouchArea()
    {
        // Computes the screen's scale against the reference for each axis; the smaller scale
        // decides which axis stays at reference size.
        float realScreenWidth = Screen.width / Size_UI.x;
        float realScreenHeight = Screen.height / Size_UI.y;

        Rect _area = new Rect();
        if (realScreenWidth < realScreenHeight)
        {
            _area.xMin = Size_UI.x / (-2);
            _area.xMax = Size_UI.x / 2;
            _area.yMin = realScreenHeight / realScreenWidth * Size_UI.y / (-2);
            _area.yMax = realScreenHeight / realScreenWidth * Size_UI.y / 2;
        }
        else
        {
            // For example, at 2272x1080 the scales are 2 and 1.6875, so x spans ±673 and y spans
            // ±320. Removing 300 on the right and 110 at the top leaves xMax 373 and yMax 210.
            _area.xMin = realScreenWidth / realScreenHeight * Size_UI.x / (-2);
            _area.xMax = realScreenWidth / realScreenHeight * Size_UI.x / 2;
            _area.yMin = Size_UI.y / (-2);
            _area.yMax = Size_UI.y / 2;
        }
        touchArea = _area;
        touchArea.xMax -= Space_Right;
        touchArea.yMax -= Space_Top;
        anchorArea = touchArea;
        // anchorArea is touchArea with each edge shifted by rockerStartPos's x or y.
        anchorArea.xMin += rockerStartPos.x;
        anchorArea.yMin += rockerStartPos.y;
        anchorArea.xMax -= rockerStartPos.x;
        anchorArea.yMax -= rockerStartPos.y;
    }

    /// <summary>
    /// 判断触摸位置是否在虚拟摇杆触发范围内
    /// </summary>
    private bool IsPress(Vector2 pos)
    {
        return IsPointInRect(uiCamera.transform.InverseTransformPoint(uiCamera.ScreenToWorldPoint(pos)), touchArea) && !IsHitUI(pos);
    }

    private Vector2 GetRealTouchPoint(Vector2 pos)
    {
        Vector3 rockerTrPos = (Vector3)pos;
        if (rockerTrPos.x < anchorArea.xMin)
        {
            rockerTrPos.x = anchorArea.xMin;
        }
        else if (rockerTrPos.x > anchorArea.xMax)
        {
            rockerTrPos.x = anchorArea.xMax;
        }
        if (rockerTrPos.y < anchorArea.yMin)
        {
            rockerTrPos.y = anchorArea.yMin;
        }
        else if (rockerTrPos.y > anchorArea.yMax)
        {
            rockerTrPos.y = anchorArea.yMax;
        }
        return rockerTrPos;
    }

    /// <summary>
    /// 判断点是否在矩形内
    /// </summary>
    private bool IsPointInRect(Vector2 point, Rect rect)
    {
        if (point.x >= rect.xMin && point.x <= rect.xMax && point.y >= rect.yMin && point.y <= rect.yMax)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断是否触摸在UI上
    /// </summary>
    private bool IsHitUI(Vector2 pos)
    {
        Vector3 forward = uiCamera.transform.forward;
        // The ray starts farClipPlane behind the touch point and runs twice that length, so it
        // meets colliders both in front of the point and behind it. Any hit other than this object
        // counts as UI and blocks a new press.
        Vector3 origin = uiCamera.ScreenToWorldPoint(pos) - uiCamera.farClipPlane * forward;
        Ray ray = new Ray(origin, forward);
        RaycastHit[] hits = Physics.RaycastAll(ray, uiCamera.farClipPlane * 2);
        if (hits != null)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.transform != this.transform)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
}
