// Stands in for NGUI's widgets, root, panel, progress bar and alpha tween.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    const float manualWidth = 1136f;
    const float manualHeight = 640f;

    public bool fitWidth;
    public bool fitHeight;

    // The root is scaled so that the UI camera (orthographic size 1) shows the design size fitted as the flags ask:
    // width only, height only, both (the whole design is visible) or neither (the screen is filled).
    void Update()
    {
        float aspect = (float)Screen.width / Screen.height;
        bool byWidth = fitWidth && fitHeight ? aspect < manualWidth / manualHeight : fitWidth || (!fitHeight && aspect > manualWidth / manualHeight);
        float height = byWidth ? manualWidth / aspect : manualHeight;
        transform.localScale = new Vector3(2f / height, 2f / height, 2f / height);
    }
}

public class UIWidget : MonoBehaviour
{
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public int width = 100;
    public int height = 100;

    // Each edge sits at the same edge of the parent's widget (or of the screen) plus its absolute offset;
    // the widget is centred on its local position.
    public void ResetAndUpdateAnchors()
    {
        Transform parent = transform.parent;
        UIWidget pw = parent != null ? parent.GetComponent<UIWidget>() : null;
        float pwidth = pw != null ? pw.width : Screen.width;
        float pheight = pw != null ? pw.height : Screen.height;
        float left = -pwidth / 2 + leftAnchor.absolute;
        float right = pwidth / 2 + rightAnchor.absolute;
        float bottom = -pheight / 2 + bottomAnchor.absolute;
        float top = pheight / 2 + topAnchor.absolute;
        width = (int)(right - left);
        height = (int)(top - bottom);
        transform.localPosition = new Vector3((left + right) / 2, (bottom + top) / 2, transform.localPosition.z);
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    public string text = "";
}

public class UIPanel : MonoBehaviour
{
    public int sortingOrder;
}

public class UIProgressBar : MonoBehaviour
{
    float current = 1f;

    public float value
    {
        get { return current; }
        set { current = Mathf.Clamp01(value); }
    }
}

public class UISlider : UIProgressBar
{
}

// Plays only when asked (ResetToBeginning, PlayForward) for `duration` seconds of scaled time, then disables itself;
// the fade is drawing, which nothing here does.
public class TweenAlpha : MonoBehaviour
{
    public float duration;

    float factor;
    bool playing;

    public void ResetToBeginning()
    {
        factor = 0f;
        playing = false;
    }

    public void PlayForward()
    {
        playing = true;
        enabled = true;
    }

    void Update()
    {
        if (!playing)
            return;
        factor = duration > 0f ? Mathf.Min(1f, factor + Time.deltaTime / duration) : 1f;
        if (factor >= 1f)
        {
            playing = false;
            enabled = false;
        }
    }
}
