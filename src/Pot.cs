/*
 * Scores balls and monster bubbles that land in a pocket, and plays the matching feedback.
 * OnCollisionEnter2D does nothing unless the BubbleManager found in Start has costCoin set. When
 * it is set, it sorts the hit object by name. Plain balls are scored and stripped of physics, then
 * handed back to the shared pool or destroyed; a pooled score popup and fall effect replace them,
 * and coroutines despawn both later. Monster bubbles are marked and scored, and after a short wait
 * they are swapped for a _move prefab. onMoveToPoint flies that prefab to the position transform
 * while it scales to scaleSet, and onEnd destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class Pot : MonoBehaviour {

	public int score;
	public GameObject ScorePopPerfab;
	public Transform position;
	private WaitForSeconds secondFra = new WaitForSeconds(0.5f);
	private WaitForSeconds seconds = new WaitForSeconds(1f);
	private WaitForSeconds secondsMove = new WaitForSeconds(0.2f);
	private BubbleManager bullemanage;
	private GameObject controller;
	public GameObject ballFallEffect;
	public AudioClip collider_pen;
	public AudioClip moveToPoint;
	public GameObject monsterPoint;
	
	// Use this for initialization
	private void Start () {
		// OnCollisionEnter2D relies on bullemanage and ballPool set here, so a collision before
		// Start would find them null.
		controller = GameObject.Find("Controller");
		bullemanage=controller.GetComponent<BubbleManager>();
		scaleSet.Set( 25f, 25f, 40f);
		ballPool = PoolManager.Pools["poolBall"];
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		if(!bullemanage.costCoin)
		{
			return;
		}
		
		if(col.gameObject.name.Contains("ball")||col.gameObject.name.Contains("Ball_21_26")) {
			bullemanage.ChangeFraction(score);
			Singleton<AudioManager>.Instance.PlaySound(collider_pen);
			
			Rigidbody2D rig = col.gameObject.GetComponent<Rigidbody2D>();
			Collider2D collid=col.gameObject.GetComponent<Collider2D>();
			FallEffect fallEffect = col.gameObject.GetComponent<FallEffect>();
			// Physics is removed before the object is pooled or destroyed, so a despawned ball
			// comes back without its Rigidbody2D, Collider2D or FallEffect.
			if(rig)
			{
				rig.isKinematic=true;
			Destroy(rig);
			}
			
			if(collid)
			{
			collid.enabled=false;
			Destroy(collid);
			}
			if(fallEffect)
			{
				Destroy(fallEffect);
			}
			
			// Objects tagged poolBall are handed back to ballPool; any other object is destroyed
			// outright.
			if(col.gameObject.tag == "poolBall") {
				ballPool.Despawn(col.transform, ballPool.transform);
			}
			else {
				Destroy(col.gameObject);				
			}
			
			// The popup and the fall effect come from the same pool, and the coroutines below
			// despawn them after 0.5 s and 1 s.
			Transform ScorePop = ballPool.Spawn(ScorePopPerfab);
			ScorePop.position = this.transform.position;
			ScorePop.rotation = ScorePopPerfab.transform.rotation;
			FractionScript fractionScript = ScorePop.GetComponent<FractionScript>();
			fractionScript.setNumber(score);
			StartCoroutine(FractionEffectHide(ScorePop));
			
			Transform Eff = ballPool.Spawn(ballFallEffect);
			Eff.position = col.transform.position;
			Eff.rotation = ballFallEffect.transform.rotation;
			StartCoroutine(BallFallEffectHide(Eff));
		}
		else
		{
			if(col.gameObject.name.Contains("BounceBall"))
			{
				Destroy(col.gameObject,.4f);
			}
			else
			{
				// isColliderRanged makes each monster bubble score once: a second contact during
				// the 0.2 s wait finds it true and is ignored.
				if(col.gameObject.name.Contains("Ball53") && col.gameObject.GetComponent<Bubble>().isColliderRanged==false)
				{
					col.gameObject.GetComponent<Bubble>().isColliderRanged=true;
					bullemanage.ChangeFraction(score);
					Singleton<AudioManager>.Instance.PlaySound(collider_pen);
					StartCoroutine(jumpTOTargetTwo(col.gameObject));
				}
				else
				{
					if(col.gameObject.GetComponent<Bubble>().isColliderRanged==false)
					{
						// monsterKind picks the _move prefab: 1 is Ball54, 2 is Ball59, 3 is Ball60. At 0
						// nothing happens and the ball is not marked.
						int monsterKind=0;
						if(col.gameObject.name.Contains("Ball54"))
						{
							monsterKind=1;
						}
						else if(col.gameObject.name.Contains("Ball59"))
						{
							monsterKind=2;
						}
						else if(col.gameObject.name.Contains("Ball60"))
						{
							monsterKind=3;
						}
						
						if(monsterKind!=0)
						{
							col.gameObject.GetComponent<Bubble>().isColliderRanged=true;
							bullemanage.ChangeFraction(score);
							Singleton<AudioManager>.Instance.PlaySound(collider_pen);
							StartCoroutine(jumpTOTarget(col.gameObject,monsterKind));
						}
						
					}
				}
				
				
			}
		}
	}
	
	IEnumerator BallFallEffectHide(Transform effect)
	{
		yield return seconds;
		ballPool.Despawn(effect);
	}
	IEnumerator FractionEffectHide(Transform effect)
	{
		yield return secondFra;
		ballPool.Despawn(effect);
	}
	
	
	/// <summary>
	/// Waits secondsMove (0.2 s), then swaps the bubble for the _move prefab of its kind; if the
	/// bubble was destroyed meanwhile, nothing is spawned. scaleSet is set just before
	/// onMoveToPoint, which passes it by value to DOScale, so each flight keeps its own target,
	/// e.g. Ball54 ends at 25,25,40 and Ball59 at 6,6,6.
	/// </summary>
	private IEnumerator jumpTOTarget(GameObject bubble,int monsterKind)
	{
		
		yield return secondsMove;
		if(bubble)
		{
			bubble.GetComponent<Rigidbody2D>().isKinematic=true;
			bubble.transform.Find("monsterAC").GetComponent<Collider2D>().enabled=false;
		GameObject monster =null;
		if(monsterKind==1)
		{
			monster = Instantiate(Resources.Load("Monsters/Ball54_move"),
							bubble.transform.position,bubble.transform.rotation) as GameObject;
							
							scaleSet.Set( 25f, 25f, 40f);
		}
		else if(monsterKind==2)
		{
			monster = Instantiate(Resources.Load("Monsters/Ball59_move"),
							bubble.transform.position,bubble.transform.rotation) as GameObject;
			scaleSet.Set( 6f, 6f, 6f);
		}
		else if(monsterKind==3)
		{
			monster = Instantiate(Resources.Load("Monsters/Ball60_move"),
							bubble.transform.position,bubble.transform.rotation) as GameObject;
			scaleSet.Set( 7f, 7f, 7f);
		}
							
							
		// With an unknown kind, monster stays null and the bubble is left in place, kinematic and
		// with monsterAC disabled.
		if(monster)
		{
			Destroy(bubble);
			onMoveToPoint(monster);
		}
		}
		
	}
	
	/// <summary>
	/// Sets the Ball53 scale 25,25,40 before the flight, as BubbleDestroy does.
	/// </summary>
	private IEnumerator jumpTOTargetTwo(GameObject bubble)
	{
		
		yield return secondsMove;
		
		if(bubble)
		{
		bubble.GetComponent<Rigidbody2D>().isKinematic=true;
		bubble.transform.Find("monsterAC").GetComponent<Collider2D>().enabled=false;
		GameObject monster = Instantiate(Resources.Load("Monsters/Ball53_move"),
							bubble.transform.position,bubble.transform.rotation) as GameObject;
							
			Destroy(bubble);
			scaleSet.Set( 25f, 25f, 40f);
			onMoveToPoint(monster);
		}
		
	}
	
	
	
	
	// 执行到点飞行
	private Vector3 moveSet;
	private Vector3 scaleSet;
	
	/// <summary>
	/// The move tween starts after a 0.3 s delay, runs for 1 s and ends in onEnd. The scale tween
	/// shares that timing, while the rotation back to zero starts at once and takes 0.8 s. Only the
	/// x and y of position are used; z is forced to 0.
	/// </summary>
	private void onMoveToPoint(GameObject obj) {
		// 在怪物身上的发射点播放
		var _monsterPoint = Instantiate (monsterPoint, obj.transform.position, monsterPoint.transform.rotation);
		_monsterPoint.SetActive(true);
		Destroy(_monsterPoint, 1.0f);
		
		// 飞行
		moveSet.Set(position.position.x, position.position.y, 0);
		
		obj.transform.DOMove(moveSet, 1f, true).SetDelay(.3f).SetEase(Ease.Linear).OnComplete(()=>{onEnd(obj);});
		obj.transform.DOScale(scaleSet, 1f).SetDelay(.3f).SetEase(Ease.InOutSine);
		obj.transform.DORotate(Vector3.zero, 0.8f).SetEase(Ease.InOutSine);
	}
	
	// 飞行到点后销毁
	private void onEnd(GameObject obj) {
		
		// 播放声音
		Singleton<AudioManager>.Instance.PlaySound(moveToPoint);
		
		Destroy(obj);
	}
	
	
	/// <summary>
	/// Shared pool for balls, score popups and fall effects, looked up once in Start.
	/// </summary>
	SpawnPool ballPool;
}
