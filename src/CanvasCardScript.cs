/*
 * At Start, resizes this object's BoxCollider2D so it covers only the upper half of its UI panel,
 * full width.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasCardScript : MonoBehaviour
{
    private BoxCollider2D boxTrigger;
    private RectTransform rect;
    // Start is called before the first frame update

    /// <summary>
    /// At start, sets size and position of canvas collider to bounds of hand-holder area by getting
    /// Rect width and height of the ui panel, which will bind the collider for this object.
    /// Side note: Rect is used because the width and height properties are not anchor-specific
    /// (normally false for ui panels; either top centered or something else generally).
    /// </summary>
    void Start()
    {
        boxTrigger = this.gameObject.GetComponent<BoxCollider2D>();
        rect = this.gameObject.GetComponent<RectTransform>();

        // Example: a 1000×400 panel gives a 1000×200 box offset up by 100, so it spans from the
        // panel's centre line to its top edge, relative to the object's pivot.
        boxTrigger.size = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y/2);
        boxTrigger.offset = new Vector2(0,rect.sizeDelta.y/4);

    }

}
