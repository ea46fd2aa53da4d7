/*
 * Scrolls the level map on start so the button for the current level comes into view. The level
 * comes from saved progress on the game's first load and from Commondata.level_number afterwards,
 * and is raised to at least 1. The matching butttonAnimation child is found by ButtonLevel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMapMove : MonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;

    [SerializeField]
    private GameObject scrollView;

    [SerializeField]
    private GameObject avatarPrefab;

    private butttonAnimation currentButton = null;

    private int currentLevel = 1;

    void Start()
    {
        // The first-load flag is cleared here, so later visits to the map use
        // Commondata.level_number.
        if (Commondata.game_is_first_loading)
        {
            Commondata.game_is_first_loading = false;
            currentLevel = Singleton<GameDataManager>.Instance.getLevelNumber();
        }
        else
        {
            currentLevel = Commondata.level_number;
        }

        if (currentLevel <= 0)
        {
            currentLevel = 1;
        }

        butttonAnimation move_button = null;
        var children = scrollView.GetComponentsInChildren<butttonAnimation>();
        foreach (var child in children)
        {
            if (child.ButtonLevel == currentLevel)
            {
                move_button = child;
                break;
            }
        }

        if (move_button == null)
        {
            return;
        }

        var scrollPosition = scrollView.GetComponent<RectTransform>().anchoredPosition;
        // The offset is the content origin's y minus the button's y, both measured in the
        // ScrollRect's local space. For example, content at 100 and a button at 400 give -300.
        scrollPosition.y = scrollRect.transform.InverseTransformPoint(scrollView.GetComponent<RectTransform>().position).y - scrollRect.transform.InverseTransformPoint(move_button.transform.position).y;
        // Only a smaller value is applied: with a current y of 0, -300 is set, but 200 would be
        // ignored.
        if (scrollPosition.y < scrollView.GetComponent<RectTransform>().anchoredPosition.y)
        {
            scrollView.GetComponent<RectTransform>().anchoredPosition = scrollPosition;
        }

        var avatarPosition = move_button.transform.position + new Vector3(0, 0.75f, 0);
    }
}
