/*
 * Hides its own GameObject when closeAnimationPanel is called while its Image is active. Start
 * must have run first to cache that Image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EndAnimationAction : MonoBehaviour {
	private Image parentImage;  //父物体选项卡
	private GameObject canvas; //光效
	public GameObject planbg;
	public GameObject planwin;
	public GameObject childrenAnimation;//子层级
	
	void Start()
	{
		parentImage = GetComponent<Image>();
	}
	
	public void closeAnimationPanel()
	{
		if (parentImage.IsActive())
		{
			gameObject.SetActive(false);
		}
	}
}
