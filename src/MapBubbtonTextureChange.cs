using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Map-wide sprites, type list and marker, reached through the static Instance set in Awake.
/// </summary>
public class MapBubbtonTextureChange : MonoBehaviour {

	public Sprite[] ButtonIcons; // this is icon of button's type,there are candy,cake,heart icons

	public Sprite BlueButton; // button's main body color,not complete finish
	public Sprite GrayButton; // button's main body color,not complete finish
	public Sprite RedButton; // button's main body color,not complete finish

	public GameObject dogBoard; // The character's picture controller

	[HideInInspector]
	public List<string> typelist=new List<string>();  // this is list of button's type

	public static MapBubbtonTextureChange Instance;
	[HideInInspector]
	public int nextLevel;

	public AudioClip Button_Click;


	/// <summary>
	/// Scale given to each panel image loaded by buttonImageSet.
	/// </summary>
	public Vector3 SetImageVec=new Vector3(100,100,0);
	void Awake ()
	{
		Instance = this;

		// Only on the first map load, the selected level starts at the highest cleared level plus
		// one.
		if (Commondata.button_is_first_loading) {
			Commondata.level_number = Singleton<GameDataManager>.Instance.getLevelNumber () + 1;
			Commondata.button_is_first_loading = false;
		}
		nextLevel = Singleton<GameDataManager>.Instance.getLevelNumber () + 1;

		typelist = Singleton<Levels>.Instance.getLevelTypeList ();
	}

}
