/*
 * Sizes a credits content panel to its text's preferred height at start, then scrolls it upward by
 * one unit each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsUIController : UIViewController {

    public RectTransform contentView;
    public Text creditsText;

	// Use this for initialization
	public override void Start () {

        base.Start();

        RectTransform creditsTextTransform = creditsText.GetComponent<RectTransform>();

        Rect contentViewRect = contentView.rect;

        float preferedTextHeight = LayoutUtility.GetPreferredHeight(creditsTextTransform);

        contentViewRect.height = preferedTextHeight;

        // A width delta of 0 keeps the panel at its anchors' width; the height becomes the
        // preferred text height minus the text rect's y offset.
        contentView.sizeDelta = new Vector2(0f, contentViewRect.height - creditsTextTransform.rect.y);
	}
	
	// Update is called once per frame
	void Update () {
        Rect contentViewRect = contentView.rect;
        contentViewRect.y += 2;

        Vector3 pos = contentView.anchoredPosition;
        // The panel moves one unit per frame, so the scroll speed follows the frame rate.
        pos.y += 1;
        contentView.anchoredPosition = pos;

	}
}
