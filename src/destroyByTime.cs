using UnityEngine;
/// <summary>
/// The lifetime is read only in Start, so changing DeatroyTime after that has no effect.
/// </summary>
public class destroyByTime : MonoBehaviour {
	public float DeatroyTime = 2.0f;
	// Use this for initialization
	void Start()
	{
		// 实现延时销毁
		Destroy(gameObject, DeatroyTime);	
	}

}
