/*
 * Moves a given object along one of two inspector-set waypoint paths over half a second, with type
 * 1 or 2 choosing the path and any other type doing nothing. The gizmo hook turns on DOTween path
 * drawing in the editor.
 */
using UnityEngine;
using DG.Tweening;
public class bullpath : MonoBehaviour {
	public Vector3[] path;
	public Vector3[] path_back;
	Vector3 setVec;
	
	void OnDrawGizmos()
	{
		DOTween.drawGizmos = true;        
	}
	
	public void  move(GameObject obj, int type)
	{
		if (type == 1) { //第一次移动
			
			obj.transform.DOPath(path , 0.5f , PathType.CatmullRom , PathMode.Ignore , 5).OnStepComplete(()=>complete(obj));
		}else if (type == 2) { //第二次移动
			obj.transform.DOPath(path_back , 0.5f , PathType.CatmullRom , PathMode.Ignore , 5);
		}
	}

	 void complete(GameObject obj)
	{

	}
}
