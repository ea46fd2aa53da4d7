/*
 * Keeps a scrolling panel's local y between -421 and 290, checking every frame. Whenever it
 * clamps, it stops the ScrollRect's inertia so the panel cannot keep pushing past an end.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelMoveControl : MonoBehaviour
{
	RectTransform trans;
	ScrollRect rect;
	// Use this for initialization
	void Start ()
	{
        rect = gameObject.GetComponent<ScrollRect>();
	}
	
	// Update is called once per frame
	void Update ()
	{
        MobileUpdate();
	}

    private void MobileUpdate()
    {
        // For example, a fling that leaves y at 300 is reset to 290 and loses the rest of its
        // speed.
        if (gameObject.transform.localPosition.y > 290)
        {
            rect.StopMovement();
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 290, gameObject.transform.localPosition.z);
        }
        if (gameObject.transform.localPosition.y < -421)
        {
            rect.StopMovement();
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, -421, gameObject.transform.localPosition.z);
        }
    }
}
