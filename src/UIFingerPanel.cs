/*
 * Shows a pulsing finger hint until the pointer is over the touch area. Each frame it casts a ray
 * from the "CanvasCamera" camera through the mouse position. Hitting a collider tagged "touchzone"
 * turns touch on in BubbleManager and destroys this panel. Until then, a child named "Sprite" is
 * scaled between 0.8 and 1 every 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIFingerPanel : MonoBehaviour {

    GameObject fingerTouch;
    BubbleManager manager;
    public GameObject touch_obj;
    private Camera UseCamera;
    float dl;
    bool isSmall;
    Vector3 start1 = new Vector3(0.8f,0.8f,1);
    Vector3 end1 = new Vector3(1, 1, 1);
    // Use this for initialization
    void Start () {
        // The camera object, the "Sprite" child and a BubbleManager must all exist; each is looked
        // up once here.
        UseCamera = GameObject.Find("CanvasCamera").GetComponent<Camera>();
        fingerTouch = gameObject.transform.Find("Sprite").gameObject;
        manager = GameObject.FindObjectOfType<BubbleManager>();
    }
	
	// Update is called once per frame
	void Update () {

        Ray ray = UseCamera.ScreenPointToRay(Input.mousePosition);
          RaycastHit hit;
          // Physics.Raycast hits only 3D colliders, so the touch zone needs one.
          if (Physics.Raycast(ray, out hit))
          {
              Debug.DrawLine(ray.origin, hit.point);//注意画条线，在scene窗口才能看到  
                //判断射线射到的对象是否为触摸区域
                GameObject hitObject = hit.collider.gameObject;
              if (hitObject.tag=="touchzone")
              {
                manager.isCanTouch = true;
                Destroy(gameObject);
              }
              
          }

        // dl adds up frame time, and once it passes 0.3 s it resets and starts the opposite 0.3 s
        // tween. Each pulse therefore begins about when the last one ends.
        if (dl <= 0.3f)
        {
            dl += Time.deltaTime;
            return;
        }
        else
        {
            dl = 0f;
            if (!isSmall)
            {
                fingerTouch.transform.DOScale(start1, 0.3f).SetEase(Ease.InOutSine);
                isSmall = true;
            }
            else
            {
                fingerTouch.transform.DOScale(end1, 0.3f).SetEase(Ease.InOutSine);
                isSmall = false;
            }
            
        }
	}
}
