/*
 * Fits the camera viewport to the screen aspect once, at Start. It letterboxes or pillarboxes the
 * camera rect and sets how the NGUI UIRoot fits.
 */
using UnityEngine;

public class CameraAdaptation : MonoBehaviour 
{

    float _screenHeight = 0f;
    float _screenWidth = 0f;

    void Start()
    {
        UpdateCamera();
    }

    void Update () {
	}

    void UpdateCamera()
    {
        GameObject uiRoot = GameObject.Find("UIRoot");
        if (uiRoot == null)
            return;
        UIRoot _root = uiRoot.GetComponent<UIRoot>();

        _screenHeight = Screen.height;
        _screenWidth = Screen.width;

        Rect rect = new Rect();

        // The ratio is height over width. For example, 1000x750 gives 0.75, so rect.height =
        // 1000*0.5625/750 = 0.75 and y = 0.125, leaving bars at the top and bottom.
        if (_screenHeight /_screenWidth > 0.5625f)
        {
            rect.width = 1f;
            rect.height = _screenWidth * 0.5625f / _screenHeight;
            rect.x = 0f;
            rect.y = (1 - rect.height) / 2;

            _root.fitHeight = true;
            _root.fitWidth = false;
        }
        else if (_screenHeight / _screenWidth < 0.46182266f)
        {
            // For example, 2000x800 gives 0.4, so width = 800/0.46182266/2000 ≈ 0.866, centred
            // with x ≈ 0.067.
            rect.width = _screenHeight / 0.46182266f / _screenWidth;
            rect.height = 1f;
            rect.x = (1 - rect.width) / 2;
            rect.y = 0f;

            _root.fitHeight = true;
            _root.fitWidth = false;
        }
        else
        {
            rect.width = 1f;
            rect.height = 1f;
            rect.x = 0f;
            rect.y = 0f;

            _root.fitHeight = true;
            _root.fitWidth = true;
        }

        GetComponent<Camera>().rect = rect;
    }
}
