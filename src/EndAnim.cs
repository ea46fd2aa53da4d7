/*
 * Closes the level-target panel and decides whether the level's tutorial guide opens.
 * closeAnimation acts only while GameTargetPanel is active and only on the manager's first touch,
 * which it uses up. It maps Commondata.level_number to a guide key and shows panel_guide while
 * that key still reads G.close. In every other case it clears manager.isGuide.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class endanim : MonoBehaviour {
	public AudioClip dialog_show;
	public GameObject GameTargetPanel; //关闭目标面板
	public GameObject panel_guide;
	public BubbleManager manager;
	
	public void closeAnimation(){
		// Once the target panel is hidden, further calls do nothing, so isGuide stays as the first
		// call left it.
		if( GameTargetPanel.activeSelf ) {
			GameTargetPanel.SetActive(false);
			if( manager.isFirstTouch ) 
			{
				// The flag is cleared before the switch, so only the first close runs the guide
				// check. Later closes take the else branch and clear isGuide.
				manager.isFirstTouch = false;
				// The key is chosen per level and is only read here. This code never writes it,
				// even when panel_guide is shown.
				switch(Commondata.level_number){
				case 1:
					// Take level 1 with guide_1 never saved: GetInt returns G.close, so
					// panel_guide opens and manager.isGuide keeps its current value. Once a
					// non-zero value is stored, isGuide becomes false instead.
					if(PlayerPrefs.GetInt(G.guide_1,G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 2:
					if (PlayerPrefs.GetInt(G.guide_2, G.close) == G.close)  //第二关的引导
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 3://开始讲解东西了
					if (PlayerPrefs.GetInt(G.guide_8, G.close) == G.close) //第三关引导
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 4://4级
					if (PlayerPrefs.GetInt(G.guide_4, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 5://5级
					if (PlayerPrefs.GetInt(G.guide_6, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
					
				// Levels 6, 7 and 11 have no case and reach the default branch.
				case 8://8级
					if (PlayerPrefs.GetInt(G.guide_7, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 9://9级
					if (PlayerPrefs.GetInt(G.guide_9, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 10://10级
					if (PlayerPrefs.GetInt(G.guide_13, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 18:
					if (PlayerPrefs.GetInt(G.guide_12, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 20:
					if (PlayerPrefs.GetInt(G.guide_32, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 24:
					if (PlayerPrefs.GetInt(G.guide_11, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 29:
					if (PlayerPrefs.GetInt(G.guide_14, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 38:
					if (PlayerPrefs.GetInt(G.guide_15, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				// Case order does not affect matching, so placing 79 before 48 and 50 changes
				// nothing.
				case 79:
					if (PlayerPrefs.GetInt(G.guide_16, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 48:
					if (PlayerPrefs.GetInt(G.guide_17, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 50:
					if (PlayerPrefs.GetInt(G.guide_18, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 84:
					if (PlayerPrefs.GetInt(G.guide_19, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 90:
					if (PlayerPrefs.GetInt(G.guide_20, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				// Cases above G.GameMaxLevel (11), such as 201 through 561, are reached only if
				// level_number goes past that maximum.
				case 201:
					if (PlayerPrefs.GetInt(G.guide_21, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 214:
					if (PlayerPrefs.GetInt(G.guide_22, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 241:
					if (PlayerPrefs.GetInt(G.guide_23, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 263:
					if (PlayerPrefs.GetInt(G.guide_24, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 281:
					if (PlayerPrefs.GetInt(G.guide_25, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 301:
					if (PlayerPrefs.GetInt(G.guide_26, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 315:
					if (PlayerPrefs.GetInt(G.guide_28, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 324:
					if (PlayerPrefs.GetInt(G.guide_29, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 352:
					if (PlayerPrefs.GetInt(G.guide_30, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 401:
					if (PlayerPrefs.GetInt(G.guide_31, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 501:
					if (PlayerPrefs.GetInt(G.guide_33, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 531:
					if (PlayerPrefs.GetInt(G.guide_34, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				case 561:
					if (PlayerPrefs.GetInt(G.guide_35, G.close) == G.close)
						panel_guide.SetActive(true);
					else
						manager.isGuide = false;
					break;
				// Any level without a mapped key, including 0 or negative numbers, skips the
				// guide.
				default:
					manager.isGuide = false;
					break;
				}			
			}else {
				// Later first-touch checks land here, so the guide stays off for the rest of the
				// level.
				manager.isGuide = false;
			}
		}
	}

	/// <summary>
	/// Plays the dialog_show clip through the shared AudioManager.
	/// </summary>
	public void playDialogShow(){
		Singleton<AudioManager>.Instance.PlaySound(dialog_show);
	}
}
