/*
 * Holds banner variants, which are this object's children, and shows one of them at random. The
 * chosen banner is moved to the top, middle or bottom of its parent according to a TextAnchor.
 * Awake fills the child array, so it must run before ShowBanner.
 */
using UnityEngine;

public class BannerAd : MonoBehaviour {

	private GameObject[] items;
  
	
  /// <summary>
  /// The children are captured once, so children added after Awake are never picked.
  /// </summary>
  void Awake()
  {
	 items = new GameObject[transform.childCount];
	for (int i = 0; i < transform.childCount;  i++)
	{
	   items[i] = transform.GetChild(i).gameObject;
	}
  }
    private bool _ShowOnLoad = true ;
	public void ShowBanner(TextAnchor anchor)
	{
		foreach (var item in items)
		{
			item.SetActive(false);
		}
		
		// Random.Range with int bounds excludes the upper bound, so with 3 children the index is
		// 0, 1 or 2. With no children, index 0 is out of range and the call throws.
		var banner = items[Random.Range(0, items.Length)];
		banner.SetActive(true);
		SetBannerPostion(banner,anchor);

    }

    private void SetBannerPostion(GameObject banner, TextAnchor anchor)
    {
        // Only the anchor's row matters. Lower puts the banner 340 units below the parent's
        // origin, Upper puts it 400 units above, and Middle or any other value puts it at the
        // origin. The horizontal part of the anchor is ignored.
        switch (anchor)
        {
            case TextAnchor.LowerLeft:
            case TextAnchor.LowerCenter:
            case TextAnchor.LowerRight:
                banner.transform.localPosition = Vector3.down * 340;
                break;
            case TextAnchor.MiddleLeft:
            case TextAnchor.MiddleCenter:
            case TextAnchor.MiddleRight:
                banner.transform.localPosition = Vector3.zero;
                break;
            case TextAnchor.UpperLeft:
            case TextAnchor.UpperCenter:
            case TextAnchor.UpperRight:
                banner.transform.localPosition = Vector3.up * 400;
                break;
            default:
                banner.transform.localPosition = Vector3.zero;
                break;

        }
    }
    private void SetBannerPostion(GameObject banner, int x,int y)
    {
        banner.transform.localPosition = new Vector3(x, y, 0);
    }
    public bool ShowOnLoad
    {
        get
        {
            return _ShowOnLoad;
        }
        set
        {
            _ShowOnLoad = value;
        }
    }
}
