/*
 * Removes hit bubbles. Plain balls award a random score, show a pooled score popup and fall
 * effect, and are then despawned or destroyed. Monster balls are swapped one frame later for a
 * loaded moving prefab, which tweens to TargetPoint and is destroyed on arrival. DestroyBubble
 * picks the path by name and the coroutines finish the work, while onMoveToPoint reads the
 * scaleSet field that each monster path sets just before calling it. Start must run first, because
 * it fills the singleton, the BubbleManager on the same object and the "poolBall" pool.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections;
using UnityEngine;

public class BubbleDestroy : MonoBehaviour
{
  /// <summary>
  /// Set in Start; a later instance destroys the earlier component and replaces it.
  /// </summary>
  public static BubbleDestroy Instance;
  public Transform TargetPoint;
  public GameObject ScorePopPerfab;
  public GameObject ballFallEffect;
  public GameObject monsterPoint;
  /// <summary>
  /// Holds the last drawn score; the monster branches pass it on unchanged, so it is zero until a
  /// plain ball has been scored.
  /// </summary>
  private int score;
  private int[] scoreList = new int[5]
  {
    300,
    400,
    500,
    600,
    800
  };
  /// <summary>
  /// These are cached waits: popups are despawned after 0.5 s and fall effects after 1 s.
  /// </summary>
  private WaitForSeconds secondFra = new WaitForSeconds(0.5f);
  private WaitForSeconds seconds = new WaitForSeconds(1f);
  private WaitForSeconds secondsMove = new WaitForSeconds(0.2f);
  private SpawnPool ballPool;
  private BubbleManager bullemanage;
  /// <summary>
  /// Target scale for the monster tween, written by jumpTOTarget or jumpTOTargetTwo right before
  /// onMoveToPoint reads it.
  /// </summary>
  private Vector3 scaleSet;
  private Vector3 moveSet;

  private void Start()
  {
    if (BubbleDestroy.Instance != null)
      Object.Destroy(BubbleDestroy.Instance);
    BubbleDestroy.Instance = this;
    this.bullemanage = this.GetComponent<BubbleManager>();
    this.ballPool = PoolManager.Pools["poolBall"];
  }

  public void DestroyBubble(GameObject BubbleObj)
  {
    if (BubbleObj.name.Contains("ball") || BubbleObj.name.Contains("Ball_21_26") || BubbleObj.name.Contains("BounceBall"))
    {
      // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to 4; for
      // example, index 2 gives 500.
      int index = Random.Range(0, this.scoreList.Length);
      this.score = this.scoreList[index];
      this.bullemanage.ChangeFraction(this.score);
      Rigidbody2D body = BubbleObj.GetComponent<Rigidbody2D>();
      Collider2D bubbleCollider = BubbleObj.GetComponent<Collider2D>();
      FallEffect fallEffect = BubbleObj.GetComponent<FallEffect>();
      // Physics and fall components are removed so the ball stops moving and colliding before it
      // is despawned.
      if (body)
      {
        body.isKinematic = true;
        Object.Destroy(body);
      }
      if (bubbleCollider)
      {
        bubbleCollider.enabled = false;
        Object.Destroy(bubbleCollider);
      }
      if (fallEffect)
        Object.Destroy(fallEffect);
      Transform scorePopup = this.ballPool.Spawn(this.ScorePopPerfab);
      scorePopup.position = BubbleObj.transform.position;
      scorePopup.rotation = this.ScorePopPerfab.transform.rotation;
      scorePopup.GetComponent<FractionScript>().setNumber(this.score);
      this.StartCoroutine(this.FractionEffectHide(scorePopup));
      Transform fallEffectInstance = this.ballPool.Spawn(this.ballFallEffect);
      fallEffectInstance.position = BubbleObj.transform.position;
      fallEffectInstance.rotation = this.ballFallEffect.transform.rotation;
      this.StartCoroutine(this.BallFallEffectHide(fallEffectInstance));
      // Pooled balls return to the pool under its transform; any other ball is destroyed.
      if (BubbleObj.tag == "poolBall")
        this.ballPool.Despawn(BubbleObj.transform, this.ballPool.transform);
      else
        Object.Destroy(BubbleObj);
    }
    else if (BubbleObj.name.Contains("Ball53"))
    {
      BubbleObj.GetComponent<Bubble>().isColliderRanged = true;
      this.bullemanage.ChangeFraction(this.score);
      this.StartCoroutine(this.jumpTOTargetTwo(BubbleObj));
    }
    else
    {
      if (!BubbleObj.name.Contains("Ball54") && !BubbleObj.name.Contains("Ball59") && !BubbleObj.name.Contains("Ball60"))
        return;
      Debug.Log("Remove Ball54");
      int monsterKind = 0;
      if (BubbleObj.name.Contains("Ball54"))
        monsterKind = 1;
      else if (BubbleObj.name.Contains("Ball59"))
        monsterKind = 2;
      else if (BubbleObj.name.Contains("Ball60"))
        monsterKind = 3;
      // Kind values are 1 for Ball54, 2 for Ball59 and 3 for Ball60.
      if (monsterKind == 0)
        return;
      BubbleObj.GetComponent<Bubble>().isColliderRanged = true;
      this.bullemanage.ChangeFraction(this.score);
      this.StartCoroutine(this.jumpTOTarget(BubbleObj, monsterKind));
    }
  }

  private IEnumerator jumpTOTargetTwo(GameObject bubble)
  {
    // After waiting one frame the object may already be gone, and the Unity null check then skips
    // the swap.
    yield return null;
    if (bubble)
    {
      bubble.GetComponent<Rigidbody2D>().isKinematic = true;
      bubble.transform.Find("monsterAC").GetComponent<Collider2D>().enabled = false;
      GameObject monster = Object.Instantiate(Resources.Load("Monsters/Ball53_move"), bubble.transform.position, bubble.transform.rotation) as GameObject;
      Object.Destroy(bubble);
      this.scaleSet.Set(25f, 25f, 40f);
      this.onMoveToPoint(monster);
    }
  }

  private IEnumerator jumpTOTarget(GameObject bubble, int monsterKind)
  {
    yield return null;
    if (bubble)
    {
      bubble.GetComponent<Rigidbody2D>().isKinematic = true;
      bubble.transform.Find("monsterAC").GetComponent<Collider2D>().enabled = false;
      GameObject monster = null;
      switch (monsterKind)
      {
        case 1:
          monster = Object.Instantiate(Resources.Load("Monsters/Ball54_move"), bubble.transform.position, bubble.transform.rotation) as GameObject;
          this.scaleSet.Set(25f, 25f, 40f);
          break;
        case 2:
          monster = Object.Instantiate(Resources.Load("Monsters/Ball59_move"), bubble.transform.position, bubble.transform.rotation) as GameObject;
          this.scaleSet.Set(6f, 6f, 6f);
          break;
        case 3:
          monster = Object.Instantiate(Resources.Load("Monsters/Ball60_move"), bubble.transform.position, bubble.transform.rotation) as GameObject;
          this.scaleSet.Set(7f, 7f, 7f);
          break;
      }
      // A kind other than 1 to 3 leaves monster null, so the bubble is kept.
      if (monster)
      {
        Object.Destroy(bubble);
        this.onMoveToPoint(monster);
      }
    }
  }

  private void onMoveToPoint(GameObject obj)
  {
    GameObject pointEffect = Object.Instantiate(this.monsterPoint, obj.transform.position, this.monsterPoint.transform.rotation);
    pointEffect.SetActive(true);
    Object.Destroy(pointEffect, 1f);
    // Z is forced to 0 so the monster ends on the 2D plane whatever the depth of TargetPoint.
    this.moveSet.Set(this.TargetPoint.position.x, this.TargetPoint.position.y, 0.0f);
    // The move and scale start after 0.3 s and last 1 s, while the rotation to zero starts at once
    // and ends after 0.8 s; the move snaps to whole-number positions, and its completion destroys
    // the monster.
    obj.transform.DOMove(this.moveSet, 1f, true).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(() => this.onEnd(obj));
    obj.transform.DOScale(this.scaleSet, 1f).SetEase(Ease.InOutSine).SetDelay(0.3f);
    obj.transform.DORotate(Vector3.zero, 0.8f, RotateMode.Fast).SetEase(Ease.InOutSine);
  }

  private void onEnd(GameObject obj) => Object.Destroy(obj);

  private IEnumerator BallFallEffectHide(Transform effect)
  {
    yield return this.seconds;
    this.ballPool.Despawn(effect);
  }

  private IEnumerator FractionEffectHide(Transform effect)
  {
    yield return this.secondFra;
    this.ballPool.Despawn(effect);
  }
}
