using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Level button on the map. It shows the stars, the lock, the type icon and the player's marker.
/// </summary>
public class butttonAnimation : MonoBehaviour {

	public GameObject thisButton;
	public GameObject Lock;
	public Image SmallIconImage; // this image is button's right-top label
	public GameObject LevelText; // this text is number logo on the button
	public GameObject[] stars;   // 0-1 1star;  2-3 2star;  4-5 3star;
	public Image ButtonImage; // The button's main body picture
	public int ButtonLevel; // level number control levelTarget

	int nextLevel=0;
	int star;
	GameObject dogBoard;  // this is the character's picture which follow with next step game
	int levelTarget;

	// Use this for initialization
	void Start () {
		dogBoard = MapBubbtonTextureChange.Instance.dogBoard;
		//不销毁状态，初始化为零，必须判断是否已经初始化
		nextLevel = 0;
		// nextLevel starts at 0, so the state is refreshed on Start unless level_number is 0.
		if (nextLevel != Commondata.level_number) {
			nextLevel = Commondata.level_number;
			LevelstateChange();
		}

		// typelist is indexed from 0 while ButtonLevel starts at 1. Each entry must parse as an
		// integer.
		int type=int.Parse(MapBubbtonTextureChange.Instance.typelist[ButtonLevel-1]);
		SetType(type);
	}

	/// <summary>
	/// Types 1 to 4 each pick their own icon. Type 5 and any other value share ButtonIcons[4].
	/// Nothing changes while the icon is hidden.
	/// </summary>
	void SetType(int type){
		
		if (!SmallIconImage.gameObject.activeSelf) {
			return;
		}
		if (type == 1) {
			SmallIconImage.sprite=MapBubbtonTextureChange.Instance.ButtonIcons[0];
		}else if (type == 2) {
			SmallIconImage.sprite=MapBubbtonTextureChange.Instance.ButtonIcons[1];
		}else if (type == 3) {
			SmallIconImage.sprite=MapBubbtonTextureChange.Instance.ButtonIcons[2];
		}else if (type == 4) {
			SmallIconImage.sprite=MapBubbtonTextureChange.Instance.ButtonIcons[3];
		}else if (type == 5) {
			SmallIconImage.sprite=MapBubbtonTextureChange.Instance.ButtonIcons[4];
		}else{
			SmallIconImage.sprite=MapBubbtonTextureChange.Instance.ButtonIcons[4];
		}
	}

	//level in battle time,the button will improve to next
	public void SetLevelChange(){//两种调用前提:游戏界面退出，该关卡最高,就是如果玩到10关在退，下次就会变到11 2如果是闯关退出保持不变
				// Refreshes only when level_number has changed since the last refresh.
				if (nextLevel != Commondata.level_number) {
					nextLevel = Commondata.level_number;
					LevelstateChange();
				}
	}

	void LevelstateChange(){
		//星级，锁，两个图标状态变化
		star=Singleton<GameDataManager>.Instance.getLevelStar(ButtonLevel);
		//设置星级
		if (star == 1) {
			stars[0].SetActive (true);
			stars[1].SetActive (false);
			stars[2].SetActive (false);
			stars[3].SetActive (false);
			stars[4].SetActive (true);
			stars[5].SetActive (true);
		} else if( star == 2){
			stars[0].SetActive (true);
			stars[1].SetActive (true);
			stars[2].SetActive (false);
			stars[3].SetActive (false);
			stars[4].SetActive (false);
			stars[5].SetActive (true);
		} else if(star == 3){
			stars[0].SetActive (true);
			stars[1].SetActive (true);
			stars[2].SetActive (true);
			stars[3].SetActive (false);
			stars[4].SetActive (false);
			stars[5].SetActive (false);
		}

		// Buttons past the saved progress + 1 keep their locked look. Unlocked buttons get the blue
		// sprite, except the current level, which gets the red sprite and the marker.
		if(Singleton<GameDataManager>.Instance.getLevelNumber()+1<ButtonLevel){

		}else{

			Lock.SetActive (false);
			SmallIconImage.gameObject.SetActive (false);
			LevelText.SetActive (true);
			if (nextLevel == ButtonLevel) {
				ButtonImage.sprite=MapBubbtonTextureChange.Instance.RedButton;
				dogBoard.transform.position=thisButton.transform.position;
			} else {
				ButtonImage.sprite=MapBubbtonTextureChange.Instance.BlueButton;
			}

		}
	}

	public void ButtonSendMessage(){
		Singleton<AudioManager>.Instance.PlaySound (MapBubbtonTextureChange.Instance.Button_Click);
		// Levels more than one past the highest cleared level cannot be opened.
		if (ButtonLevel > Singleton<GameDataManager>.Instance.getLevelNumber()+1) {
			return;
		}
		if (Singleton<GameDataManager>.Instance.getHeartNumber() < 1) {
			Singleton<GameDataManager>.Instance.SpawnPanel("LivesPopup");
			return;
		}else {
			// The level number is read from the GameObject name, so every button must be named
			// with its level number.
			int levelTemp = int.Parse (gameObject.name);
			Commondata.level_number = levelTemp;
			Commondata.game_is_pause = false;
			levelTarget=Singleton<Levels>.Instance.loadLevelTarget(levelTemp);
			Singleton<GameDataManager>.Instance.SpawnPanel("PlayGamePopup");
			dogBoard.transform.position=thisButton.transform.position;
		}
	}

}
