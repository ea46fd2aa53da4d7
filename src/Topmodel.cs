/*
 * Destroys its own game object when complete is called.
 */
using UnityEngine;
using DG.Tweening;

public class Topmodel : MonoBehaviour {

	void complete ()
	{ 
		Destroy (gameObject);
	}
}
