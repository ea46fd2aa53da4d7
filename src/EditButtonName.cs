using UnityEngine;

[ExecuteInEditMode]
public class EditButtonName : MonoBehaviour {
	public GameObject ButtonParent;
	public int MinNumber;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (ButtonParent!=null) {
			int index = 0;
			foreach (Transform child in ButtonParent.transform) {
				// Runs every frame, also in edit mode. MinNumber 11 names the children 11, 12, 13
				// in order. Each child needs Button/Label with a UILabel.
				child.name = (MinNumber + index).ToString();
				index++;
				Transform t = child.Find("Button/Label");
				t.GetComponent<UILabel>().text = child.name;
			}
		}
	}
}
