/*
 * On devices where MacroDefinition.IsIPX() is true, shifts a UIWidget's left and right anchors by
 * offset each time the object is enabled.
 */
using UnityEngine;

public class IPXAdaptation : MonoBehaviour 
{
	public enum AnchorType
	{
		LEFT = 1,
		RIGHT = 2,
	};

    bool isInit = false;
    int leftVal;
    int rightVal;

	public AnchorType anchorType = AnchorType.LEFT;
	public int offset = 70;

    public void OnEnable()
    {
        if (MacroDefinition.IsIPX())
        {
            UIWidget widget = gameObject.GetComponent<UIWidget>();
            if (widget != null)
            {
                if (!isInit)
                {
                    Init(widget);
                }

                // The values come from the anchors captured on the first enable, so repeated
                // enables do not add up. With left 10, right -10 and offset 70, LEFT gives 80 and
                // 60, and RIGHT gives -60 and -80.
                widget.leftAnchor.absolute = anchorType == AnchorType.LEFT ? leftVal + offset : leftVal - offset;
                widget.rightAnchor.absolute = anchorType == AnchorType.LEFT ? rightVal + offset : rightVal - offset;
            }
        }
    }

    void Init(UIWidget widget)
    {
        leftVal = widget.leftAnchor.absolute;
        rightVal = widget.rightAnchor.absolute;
        isInit = true;
    }
	// Use this for initialization
	void Start () {

	}
}
