/*
 * Shows a number next to eight image segments that stand for the share of time left. When another
 * script sets Commondata.time_model_show, Update resets the images and counts the number up from 0
 * to the target, one step every 0.03 seconds. It then switches to showing the target minus the
 * elapsed game time. Each time the number changes, it works out how many eighths are still filled
 * and scales images in or out. A coroutine started in Start wobbles the images one after another
 * every six seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TimeShowControl : MonoBehaviour
{
    int current_ban_num = 0;
    int last_ban_num = 0;
    int current_num = 0;
    int last_num = 0;
    bool time_start = false;
    bool time_countdown = false;
    float time;
    Vector3 SetPoint = new Vector3(0f, 0f, 0f);
    public Text text_num;
    public Image[] image_list;
    Vector3 setVec = new Vector3(0f, 0f, 0f);
    public Vector3[] setImagePosition;
	void Start ()
    {
        StartCoroutine(BanAnimation());
	}

	
	void Update ()
    {
        // The flag is cleared here so the reset runs once per request. Killing the tweens and
        // restoring setImagePosition keeps a running wobble from leaving images offset.
        // setImagePosition needs at least as many entries as image_list.
        if (Commondata.time_model_show)
        {
            current_num = 0;
            Commondata.time_model_show = false;
            time_start = true;
            time_countdown = false;
            for (int i = 0; i < image_list.Length; i++)
            {
                image_list[i].transform.DOKill(false);
                image_list[i].transform.localPosition = setImagePosition[i];
            }
        }
        if (time_start)
        {
            time += Time.deltaTime;
            // At most one step happens per tick, because time resets to 0. A target of 60
            // therefore takes about 1.8 seconds to count up.
            if (time >= 0.03f)
            {
                time = 0;
                current_num++;
                if (current_num == Commondata.current_target_quliity)
                {
                    time_start = false;
                    time_countdown = true;
                }
            }
        }
        if (time_countdown)
        {
            // In countdown mode the value follows game time on every frame and is floored at 0.
            current_num = Commondata.current_target_quliity - Commondata.current_game_time;
            if(current_num <= 0 )
            {
                current_num = 0;
            }
        }
        if (last_num != current_num)
        {
            last_num = current_num;
            text_num.text = current_num.ToString();
            // One eighth of the time as a float, e.g. a target of 60 gives 7.5.
            float ban_num = Commondata.current_target_quliity / 8f;
            // Finds which eighth current_num falls in. With a target of 60 each eighth is 7.5, so
            // 20 is above 15 and at most 22.5, which gives i = 2 and 3 lit images. A value of 0
            // lights none, and a value above the target matches no eighth and keeps 8.
            for (int i = 0; i < 8; i++)
            {
                if (current_num <= 0)
                {
                    current_ban_num = 0;
                }
                else
                {
                    if (current_num > (ban_num * i) && current_num <= (ban_num * (i + 1)))
                    {
                        current_ban_num = i + 1;
                        break;
                    }
                    else
                    {
                        current_ban_num = 8;
                    }      
                }       
            }
            if (last_ban_num != current_ban_num)
            {
                // changeBanVisible rescales every image from current_ban_num alone, so this runs
                // only when the lit count actually changes.
                changeBanVisible(last_ban_num - current_ban_num);
                last_ban_num = current_ban_num;

            }
        }
    }
    IEnumerator BanAnimation()
    {
        while (true)
        {
            // Every six seconds image i starts its wobble 0.2*i seconds later, so eight images
            // ripple over 1.4 seconds.
            yield return new WaitForSeconds(6f);
            for (int i = 0; i < image_list.Length; i++)
            {
                StartCoroutine(ImageAnimation(image_list[i].gameObject, i));
            }
        }
    }
    IEnumerator ImageAnimation(GameObject obj,int index)
    {

        yield return new WaitForSeconds(0.2f * index);
        Vector3 pos = obj.transform.position;
        float x = 0f;
        float y = 0f;
        // Each index gets a fixed 0.05-unit world offset, with images 0-3 moving left and 4-7
        // moving right. The move out lasts 0.4 s, and after a 0.42 s delay an OutBack tween brings
        // the image back. Both tweens set z to 0.
        if (index == 0)
        {
            x = -0.05f;
            y = 0.05f;
        }
        else if (index == 1)
        {
            x = -0.05f;
            y = 0f;
        }
        else if (index == 2)
        {
            x = -0.05f;
            y = 0f;
        }
        else if (index == 3)
        {
            x = -0.05f;
            y = -0.05f;
        }
        else if (index == 4)
        {
            x = 0.05f;
            y = -0.05f;
        }
        else if (index == 5)
        {
            x = 0.05f;
            y = 0f;
        }
        else if (index == 6)
        {
            x = 0.05f;
            y = 0f;
        }
        else if (index == 7)
        {
            x = 0.05f;
            y = 0.05f;
        }
        obj.transform.DOMove(new Vector3(pos.x + x, pos.y + y, 0f), 0.4f).SetEase(Ease.OutQuad);
        obj.transform.DOMove(new Vector3(pos.x, pos.y, 0f), 0.4f).SetEase(Ease.OutBack).SetDelay(0.42f);
    }
    void changeBanVisible(int change_num)
    {
        for (int i = 0; i < image_list.Length; i++)
        {
            // Images below current_ban_num are activated and grown to 1.6 times size; the others
            // shrink to zero scale but stay active.
            if (i < current_ban_num)
            {
                image_list[i].gameObject.SetActive(true);
                image_list[i].gameObject.transform.DOScale(Vector3.one * 1.6f, 0.4f).SetEase(Ease.InOutSine);  
            }
            else
            {
                image_list[i].gameObject.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InOutSine);          
            }
        }
    }
}
