using UnityEngine;

public class DrawImage : MonoBehaviour {

	public UITexture rawPicTexture;

	bool IsGetPic;
	bool IsFacePic; // check if have being download user'pic from fb
	bool IsGooglePic; // check if have being download user'pic from google

	Texture2D FBTexture;
	public Texture2D DogTexture;
	// Use this for initialization
	void Start () {
		IsGetPic = false;
		IsFacePic = false;
		IsGooglePic = false;

		rawPicTexture.mainTexture = DogTexture;

	}
	
	// Update is called once per frame
	void Update () {
	}
}
