using UnityEngine;
using System.Collections;

namespace Ricimi
{
	// This component control the spinning wheel in the Bar Frame at the bottom of the level screen
	// This component is attached to that Wheel
	public class SpinWheel : MonoBehaviour 
	{
		public AnimationCurve AnimationCurve;

		private bool m_spinning;

		/// <summary>
		/// Calls made while a spin is running are ignored.
		/// </summary>
		public void Spin()
		{
			if(!m_spinning)
			{
				StartCoroutine(DoSpin());
			}
		}

		/// <summary>
		/// Turns the wheel from its current angle by the curve over normalized time 0 to 1, times
		/// 270 degrees.
		/// </summary>
		private IEnumerator DoSpin()
		{
			m_spinning = true;

			float timer = 0;
			float startAngle = transform.eulerAngles.z;
			float time = 3; // in seconds
			float maxAngle = 270;

			while(timer < time)
			{
				float angle = AnimationCurve.Evaluate(timer / time) * maxAngle;
				transform.eulerAngles = new Vector3(0, 0, angle + startAngle);
				timer += Time.deltaTime;

				yield return new WaitForEndOfFrame();
			}

			// Snaps to the exact end so frame timing cannot leave it short. For example, a start
			// of 30 degrees ends at 300.
			transform.eulerAngles = new Vector3(0, 0, maxAngle + startAngle);
			m_spinning = false;

		}
	}
}
