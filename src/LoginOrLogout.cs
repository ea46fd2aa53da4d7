using UnityEngine;

/// <summary>
/// Component with no behaviour; Start is empty.
/// </summary>
public class LoginOrLogout : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
}
