/*
 * Holds one bubble's grid cell, type code and state flags, and takes the bubble out of play.
 * Static helpers turn level text codes into Type values and pick random types. The list picker
 * keeps a rolling window of recent picks in static fields that every caller shares. Start finds
 * the BubbleManager on the "Controller" object, and the removal, finish and shooter methods use it
 * for effects and sounds, so Start must run before they do. Removal either returns a
 * "poolBall"-tagged object to the "poolBall" SpawnPool after stripping its physics components and
 * tweens, or destroys the object outright.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class Bubble : MonoBehaviour {
	/// <summary>
	/// Exclusive upper bound for GetRandomColor, so random colors span codes 1 to 7.
	/// </summary>
	static int maxNormalColorType = 8;
    /// <summary>
    /// Values are the numeric codes that CharToType produces. A gap is a code with no member, and
    /// casting that code still yields an unnamed Type value.
    /// </summary>
    public enum Type {
        None=0,
		Color1 = 1,
		Color2 = 2,
		Color3 = 3,
		Color4 = 4,
		Color5 = 5,
		Color6 = 6,
		Color7 = 7,
		Color8 = 8,
		Color11 = 11,
		Color12 = 12,
		Color13 = 13,
		Color14 = 14,
		Color15 = 15,
		Color21 = 21,
		Color22 = 22,
		Color23 = 23,
		Color24 = 24,
		Color25 = 25,
		Color26 = 26,
		Color27 = 27,
		Color28 = 28,
		Color30 = 30,
		Color31 = 31,
		Color32 = 32,
		Color33 = 33,
		Color34 = 34,
		Color35 = 35,
		Color36 = 36,
		Color37 = 37,
		Color38 = 38,
		Color39 = 39,
		Color40 = 40,
		Color41 = 41,
		Color42 = 42,
		Color43 = 43,
		Color44 = 44,
		Color45 = 45,
		Color46 = 46,
		Color47 = 47,
		Color48 = 48,
        Color206=206,
        Color207=207,
        Color208=208,
        Color201=201,
        Color202=202,
        Color203=203,
        Color204=204,
        Color205=205,

		Color49 = 49,
		Color50 = 50,
		Color51 = 51,
		Color52 = 52,
		Color53 = 53,
		Color54 = 54,
		Color55 = 55,
		Color56 = 56,
		Color57 = 57,
		Color58 = 58,
		Color59 = 59,
		Color60 = 60,
		Color61 = 61,
		Color62 = 62,
		Color63 = 63,
		Color64 = 64,
		Color65 = 65,
		Color66 = 66,
		Color67 = 67,
		Color68 = 68,
		Color69 = 69,
		Color70 = 70,
		Color71 = 71,
		Color72 = 72,
		Color73 = 73,
		Color74 = 74,
		Color75 = 75,
		Color76 = 76,
		Color77 = 77,
		Color78 = 78,
		
		
		Color80 = 80,
		Color81 = 81,
		Color82 = 82,
		Color83 = 83,
		Color84 = 84,
		Color85 = 85,
		Color86 = 86,
		Color87 = 87,
		Color88 = 88,

		Color91 = 91,
		Color92 = 92,
		Color93 = 93,
		Color94 = 94,
		Color95 = 95,
		Color96 = 96,
		Color97 = 97,
		Color98 = 98,
		Color99 = 99,
		Color210 = 210,

		// Lasers: the six codes of the "Ball_21_26" prefab.
		Laser1 = 21,
		Laser2 = 22,
		Laser3 = 23,
		Laser4 = 24,
		Laser5 = 25,
		Laser6 = 26,
		// Scheme bubbles, popped by ShcemeCollider: the codes before bounce 69-72 and energy 73-78.
		Type3 = 61,
		Type4 = 62,
		Type5 = 63,
		Type6 = 64,
		Type7 = 65,
		Type8 = 66,
		Type9 = 67,
		Type10 = 68,

    }

	/// <summary>
	/// Last two values returned by GetRandomColorFromList, used to stop a random index from giving
	/// the same type three times in a row.
	/// </summary>
	static private Type _lastOne = Type.None;
    static private Type _lastTwo = Type.None;
    [HideInInspector]
    public static List<Type> ballType=new List<Bubble.Type>();
     [HideInInspector]
    public static int indexType=0;
     [HideInInspector]
     public static bool TypeJudge = false;
	/// <summary>
	/// Parses the digit string. Codes 101 to 200 map to their last two digits, e.g. "137" → 37 →
	/// Color37, while "100" and "205" are kept as they are. Non-numeric text makes int.Parse throw
	/// FormatException.
	/// </summary>
	public static Type CharToType(string ch) 
    {
		int color = 0;
		if (int.Parse (ch) > 100 && int.Parse (ch) <= 200) {
			color = int.Parse (ch) % 100;
		} else {
			color = int.Parse (ch);
		}

		// The cast does not check membership: "90" gives a Type with value 90 that matches no
		// named member.
		return (Type)color;
	}
    GameObject controller;
    BubbleManager bullemanage;
    AudioClip boom;
	public int row;
	public int col;
    public AudioClip move_to_end;
    public int current_level;
    public bool isRanged;
    public bool isColliderRanged;
    public bool isCollision;
    public bool isEnergyCollision;
    public bool isShooter;
    public GameObject moveColudCh;
    public SpriteRenderer render;
    CircleCollider2D circle;
    Rigidbody2D rigid;
    void Start() {
        controller = GameObject.Find("Controller");
        bullemanage = controller.GetComponent<BubbleManager>();
        render = gameObject.GetComponent<SpriteRenderer>();
        isRanged = false;
        isColliderRanged = false;
        isCollision = false;
        isEnergyCollision = false;
        isShooter = false;
        initLevel();
    }
    /// <summary>
    /// Called from Start, so type must be set before the first frame, or the default None gives
    /// level 1. Color38 is the only type that starts at level 2.
    /// </summary>
    void initLevel() {
        if (type  == Type.Color37)
        {
            current_level = 1;
        }
        else if (type == Type.Color38)
        {
            current_level = 2;
        }
        else {
            current_level = 1;
        }
    }
    public void SetGrid(int rowTemp = 0, int colTemp = 0)
    {
        row = rowTemp;
        col = colTemp;
    }
    public Type type { get; set; }
    public static Type GetRandomColor() 
    {
		// Random.Range with int arguments excludes the maximum, so this returns Color1 to Color7.
		int color = Random.Range(1, maxNormalColorType);
        return (Type)color;
    }
    /// <summary>
    /// Redraws until the result differs from exclude. If exclude is outside 1 to 7, the first draw
    /// always returns.
    /// </summary>
    public static Type GetRandomColorOtherThan(Type exclude)
    {
        Type color = exclude;
        while (color == exclude)
        {
            color = GetRandomColor();
        }
        return color;
    }
    /// <summary>
    /// 从种类组中随机生成Type种类。
    /// </summary>
    /// <returns>返回的Type属性</returns>
    /// <param name="all">需要生成的Type属性数组</param>
    public static Type GetRandomColorFromList(List<Type> all)
    {
       
        bool inWindow = false;
         // An empty list returns None. A single entry is returned directly, without touching the
         // window or the last-two history.
         if (all.Count > 0)
        {
            if (all.Count == 1)
            {
                return all[0];
            }
            int index = Random.Range(0, all.Count);

            // If the random pick equals both of the last two results, step once to the next index,
            // wrapping 3 → 0 on a four-item list. Only one step is taken, so duplicate entries in
            // the list can still repeat.
            if (all[index] == _lastTwo && all[index] == _lastOne)
            {
                index++;
                if (index == all.Count)
                {
                    index = 0;
                }
            }
            // Warm-up: the first four calls only record their picks. The fourth call sets
            // TypeJudge and resets indexType to 0, so later calls overwrite the oldest slot.
            if (!TypeJudge && indexType < 4)
            {
                ballType.Add(all[index]);
                indexType++;
                if (indexType == 4)
                {
                    TypeJudge = true;
                    indexType = 0;
                }
                _lastTwo = _lastOne;
                _lastOne = all[index];
                return all[index];
            }
            // After warm-up, ballType holds exactly four entries, and this loop reads all of them.
            for (int i = 0; i < 4; i++)
            {
                if (all[index] == ballType[i])
                {
                    inWindow = true;
                }
            }
            // When the pick is already in the window, scan the list from the start for the first
            // type not in it, write that type into slot indexType and return it. Example: window
            // [Color1, Color2, Color3, Color4], list [Color1, Color2, Color3, Color5], pick Color1
            // → the scan finds Color5, stores it and returns it.
            if (inWindow)
            {
                for (int j = 0; j < all.Count; j++)
                {
                    inWindow = false;
                    for(int k=0;k<ballType.Count;k++)
                    {
                        if(all[j]==ballType[k])
                        {
                            inWindow=true;
                            break;
                        }
                    }
                    if(!inWindow)
                    {
                        
                        ballType[indexType] = all[j];
                        
                        indexType++;
                        if (indexType == 4)
                        {
                            indexType = 0;
                        }
                        _lastTwo = _lastOne;
                        _lastOne = all[j];
                        return all[j];
                    }
                }
            }
            
           
                // Reached when the pick is outside the window, or when every list type is inside
                // it. The pick is stored either way, and the slot advances, wrapping after 3.
                ballType[indexType] = all[index];
                indexType++;
                if (indexType == 4)
                {
                    indexType = 0;
                }
            _lastTwo = _lastOne;
            _lastOne = all[index];
                return all[index];
            
        }
        return Type.None;
    }
    /// <summary>
    /// Schedules RemoveSelf by name after time seconds. The clip is kept so that RemoveSelf plays
    /// the burst effect only when a clip was given.
    /// </summary>
    public void BeginRemove(float time, AudioClip bo) {
        boom = bo;
        Invoke("RemoveSelf", time);
        
    }

    /// <summary>
    /// Runs again each time the pool respawns the object, clearing the per-shot flags.
    /// isColliderRanged is reset only in Start.
    /// </summary>
    void OnEnable(){
        isRanged = false;
        isCollision = false;
        isEnergyCollision = false;
        isShooter = false;
        gameObject.layer = G.DefaultLayer;
    }
    void RemoveSelf() 
    {

        // The effect and sound fire before the pool check, using the manager found in Start.
        if (boom) {
            bullemanage.AddBullBoomEffect(type, gameObject.transform.position);
        Singleton<AudioManager>.Instance.PlaySound(boom);
    }
    
        if (gameObject.tag == "poolBall")
        {
            // An object already back in the pool is left alone, so it is not despawned twice.
            if (!gameObject.activeSelf) { return; }
            boom = null;
            // Collider and rigidbody are removed before despawn. ShooterBall adds them back when
            // it needs them.
            circle = gameObject.GetComponent<CircleCollider2D>();
            if (circle)
            {
                Destroy(circle);
            }
            rigid = gameObject.GetComponent<Rigidbody2D>();
            if (rigid)
            {
                Destroy(rigid);

            }
            // DOKill(false) stops running tweens without jumping them to their end values.
            transform.DOKill(false);
            SpawnPool p = PoolManager.Pools["poolBall"];
            render = null;
            // Despawn reparents the object under the pool's own transform.
            p.Despawn(transform, p.transform);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Immediate form of RemoveSelf. When play is true, it uses the manager's boom0 clip instead of
    /// a stored one.
    /// </summary>
    public void RemoveForDespawn(bool play = false)
    {
        if (play)
        {
                
            bullemanage.AddBullBoomEffect(type, gameObject.transform.position);
            Singleton<AudioManager>.Instance.PlaySound(bullemanage.boom0);
        }

        if (gameObject.tag == "poolBall")
        {
            if (!gameObject.activeSelf) { return; }
            boom = null;
            circle = gameObject.GetComponent<CircleCollider2D>();
            if (circle)
            {
                Destroy(circle);
            }
            rigid = gameObject.GetComponent<Rigidbody2D>();
            if (rigid)
            {
                Destroy(rigid);

            }
            transform.DOKill(false);
            render = null;
            SpawnPool p = PoolManager.Pools["poolBall"];
            p.Despawn(transform, p.transform);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Plays the finish clip, drops this bubble from the manager's ball_monster_list and destroys
    /// it, bypassing the pool.
    /// </summary>
    void BallComeplete() {
        Singleton<AudioManager>.Instance.PlaySound(move_to_end);

        bullemanage.ball_monster_list.Remove(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// Coroutine. After wait seconds it makes the bubble a dynamic body with gravityScale 60 and a
    /// random push: x from -20000 to 19999 and y from 35000 to 39999. Two seconds later it hands
    /// the bubble to BubbleDestroy.
    /// </summary>
    public IEnumerator ShooterBall(float wait) {
        yield return new WaitForSeconds(wait);
        Singleton<AudioManager>.Instance.PlaySound(bullemanage.bubble_hit3);
        Rigidbody2D rigid = gameObject.GetComponent<Rigidbody2D>();
        if (rigid == null) {
            rigid = gameObject.AddComponent<Rigidbody2D>();
        }
        rigid.isKinematic = false;
        rigid.gravityScale = 60;
        rigid.AddForce(new Vector2(Random.Range(-20000, 20000), Random.Range(35000, 40000)));

        // A collider is added only if one is absent, so repeated calls do not stack components.
        if (gameObject.GetComponent<CircleCollider2D>() == null) {
            gameObject.AddComponent<CircleCollider2D>();
        }
        Invoke("DelayDestroy", 2);
    }

    private void DelayDestroy() {
        BubbleDestroy.Instance.DestroyBubble(gameObject);
    }
}
