/*
 * Copies coin and heart counts and the heart refill countdown from GameDataManager into three Text
 * fields, polling every 0.2 s. Counts are cached and their texts rewritten only when they change;
 * the -1 start values force the first write. When the count changes to 5, the timer shows 00:00.
 * Otherwise getSurplusTime seconds are formatted as two two-digit fields joined by a colon.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainmenuTopNUmber : MonoBehaviour {
	int number;

	//金币血量文字
	public Text coinCountText;
	public Text heartCountText;
	public Text heartFillTimeText;

	private int numberCoin = -1;
	private int numberHeart = -1;

	private string heart_time_fen = "00";
	private string heart_time_miao = "00";
	string GameName;
	// Use this for initialization
	float timeSet = 0;
	void Start () {
		number = 0;
		if (Singleton<GameDataManager>.Instance.getHeartNumber () == 5) {
			heartCountText.text = "5";
			heartFillTimeText.text = "00:00";
		}
	}

	void Update () {
		// Frame time builds up and the rest of Update runs only once 0.2 s has passed, then the
		// timer resets.
		timeSet += Time.deltaTime;
		if (timeSet < 0.2f) {
			return;
		}
		timeSet = 0;
		//设置金币数量
		if (numberCoin != Singleton<GameDataManager>.Instance.getCoinCountNumber ()) {
			numberCoin = Singleton<GameDataManager>.Instance.getCoinCountNumber ();
			coinCountText.text = numberCoin.ToString ();
		}
		if (numberHeart != Singleton<GameDataManager>.Instance.getHeartNumber ()) {
			numberHeart = Singleton<GameDataManager>.Instance.getHeartNumber ();
			heartCountText.text = numberHeart.ToString ();
			// This return happens only on the tick the count becomes 5. Later ticks with 5 hearts
			// still reach the countdown code.
			if(numberHeart==5){
				heartFillTimeText.text="00:00";
				return;
			}
		}

		//不停的获取时间
		//设置生命值时间
		number = Singleton<GameDataManager>.Instance.getSurplusTime ();
		// Zero seconds left leaves the last shown text unchanged.
		if (number == 0) {
			return;
		}
		// Example values: 3725 s falls in the hour range, giving 01 and 02 for "01:02". 125 s
		// shows "02:05". 90000 s uses the day range and shows "01:01". 172800 s or more matches no
		// range and reuses the previous fields.
		if (number >= 86400 && number < 86400 * 2) {
			if (number / (24 * 3600) >= 10) {
				heart_time_fen = ((number / (24 * 3600)) / 10).ToString () + ((number / (24 * 3600)) % 10).ToString ();
			} else {
				heart_time_fen = "0" + (number / (24 * 3600)).ToString ();
			}

			number = number % (24 * 3600);
			number = number / 3600;
			if (number >= 10) {
				heart_time_miao = (number / 10).ToString () + (number % 10).ToString ();
			} else {
				heart_time_miao = "0" + (number).ToString ();
			}

		} else if (number >= 3600 && number < 86400) {
			if (number / 3600 >= 10) {
				heart_time_fen = ((number / 3600) / 10).ToString () + ((number / 3600) % 10).ToString ();
			} else {
				heart_time_fen = "0" + (number / 3600).ToString ();
			}

			number = number % 3600;
			number = number / 60;
			if (number >= 10) {
				heart_time_miao = (number / 10).ToString () + (number % 10).ToString ();
			} else {
				heart_time_miao = "0" + (number).ToString ();
			}
		} else if (number >= 60 && number < 3600) {
			if (number / 60 >= 10) {
				heart_time_fen = ((number / 60) / 10).ToString () + ((number / 60) % 10).ToString ();
			} else {
				heart_time_fen = "0" + (number / 60).ToString ();
			}
			number = number % 60;
			if (number >= 10) {
				heart_time_miao = (number / 10).ToString () + (number % 10).ToString ();
			} else {
				heart_time_miao = "0" + (number % 60).ToString ();
			}
		} else if (number >= 0 && number < 60) {
			heart_time_fen = "00";
			if (number >= 10) {
				heart_time_miao = (number / 10).ToString () + (number % 10).ToString ();
			} else {
				heart_time_miao = "0" + (number).ToString ();
			}
		}

		heartFillTimeText.text = heart_time_fen + ":" + heart_time_miao;
	}
}
