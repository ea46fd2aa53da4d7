using UnityEngine;

namespace Ricimi
{
	// This component performs a custom transition between scenes.
	public class SceneTransition : MonoBehaviour 
	{
		public string scene = "<Insert scene name>";
		public float duration = 1.0f;
		public Color color = Color.black;

		/// <summary>
		/// The three inspector fields are passed on unchanged.
		/// </summary>
		public void PerformTransition()
		{
			Transition.LoadLevel(scene, duration, color);
		}
	}
}
