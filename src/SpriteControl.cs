/*
 * Forwards this renderer's visibility changes to PanelParent's visible and invisible handlers.
 */
using UnityEngine;

public class SpriteControl : MonoBehaviour
{
    public buttonImageSet PanelParent; //父物体为buttonImage
    void OnBecameVisible()
    {
        
        PanelParent.OnChildsVisible();
    }
    void OnBecameInvisible()
    {
        PanelParent.OnChildsInVisible();
    }
}
