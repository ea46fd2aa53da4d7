using UnityEngine;

/// <summary>
/// Receives the shooter's animation calls. The three shoot methods fire through BubbleManager,
/// clear its ball_is_fire flag and play their own sound, but return at once while _begin is set.
/// Shoot_begin loads the first shooter bubble and clears _begin. Shoot_win and Shoot_faild also
/// clear it.
/// </summary>
public class Sprite_Animation : MonoBehaviour
{
	/// <summary>
	/// Starts true, so shots are ignored until Shoot_begin, Shoot_win or Shoot_faild has run.
	/// </summary>
	[SerializeField] bool _begin = true;

	public AudioClip clip_left;
	public AudioClip clip_middle;
	public AudioClip clip_right;
	public AudioClip clip_idle1;
	public AudioClip clip_win;
	public AudioClip clip_faild;

	BubbleManager bullemanage;

	void Start ()
	{
		bullemanage = FindObjectOfType<BubbleManager> ();
	}
	public void Shoot_left ()
	{
		if (_begin) {
			return;
		}
		bullemanage.StartFire ();
		bullemanage.ball_is_fire = false;
		Singleton<AudioManager>.Instance.PlaySound (clip_left); 
	}

	public void Shoot_middle ()
	{
		if (_begin) {
			return;
		}
		bullemanage.StartFire ();
		bullemanage.ball_is_fire = false;
		Singleton<AudioManager>.Instance.PlaySound (clip_middle); 
	}

	public void Shoot_right ()
	{
		if (_begin) {
			return;
		}
		bullemanage.StartFire ();
		bullemanage.ball_is_fire = false;
		Singleton<AudioManager>.Instance.PlaySound (clip_right); 
	}

	public void Shoot_Five ()
	{ 
	}

	public void Shoot_begin ()
	{ 
		// Looked up again here because this may be called before Start has set it.
		if (bullemanage == null) {
			bullemanage = FindObjectOfType<BubbleManager> ();
		}
		bullemanage.LoadShooterBubble ();
		bullemanage.ball_is_fire = false;
		_begin = false;
	}

	public void Shoot_win ()
	{
		_begin = false;
	}

	public void Shoot_faild ()
	{
		_begin = false;
		Singleton<AudioManager>.Instance.PlaySound (clip_faild);
	}

}
