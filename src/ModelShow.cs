/*
 * After 0.3 s, shows the timed object for ClassicMode_ALL, nothing for type 6, and the other
 * object for any other type.
 */
using UnityEngine;

public class ModelShow : MonoBehaviour {

	public GameObject time_gameobj;
	public GameObject other_gamobj;

	// Use this for initialization
	void Start () {
		Invoke ("changeModel",0.3f);
	}

	void changeModel(){
		if (Commondata.current_game_type == GameType.ClassicMode_ALL) {
			
			time_gameobj.SetActive (true);
		
		} else if( Commondata.current_game_type == 6) {

		} else {
			other_gamobj.SetActive (true);
		}
	}

}
