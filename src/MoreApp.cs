/*
 * Builds a list of apps under an NGUI grid from images whose names encode an app name and a
 * package id. It can also slide its panel in and out or hide it. The static main field points to
 * the last instance that woke, and RunScript reaches the list through it, so this object must be
 * awake before images arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreApp : MonoBehaviour {	
	public  static MoreApp  main ;
    public  string loadpath;
	public 	GameObject itemPrefab;
	public UIGrid listview;
	Sprite[] sprites;
	/// <summary>
	/// Names are split on commas and the last two parts are used. For example,
	/// "a,Maze,com.demo.maze" gives the app name "Maze" and the package "com.demo.maze". A name
	/// with no comma has one part, and info[len - 2] is then out of range.
	/// </summary>
	char[] splitchar = { ',' };
    List<ListItem> items = new List<ListItem>();
    Vector3 showPos = new Vector3(0f,0f);
    Vector3 closePos = new Vector3(0f,-800f);
	void Awake()
    {
        main = this;

    }
	public void initList()
	{
		
			// Loads every Sprite under the Resources path at once and builds all rows before a
			// single Reposition.
			sprites = Resources.LoadAll<Sprite>(loadpath);
			for (int i = 0; i < sprites.Length; i++) {
				var sprite = sprites [i];
				var item =NGUITools.AddChild(listview.gameObject,itemPrefab);
				Debug.Log("sprite.name = " + sprite.name);
				var filename = sprite.name;
				var info = filename.Split (splitchar);
				var len = info.Length;
				var appname = info [len - 2];
				var packagename = info [len - 1];
				var listitem = item.GetComponent<ListItem> ();
				listitem.iconSprite = sprite;
				listitem.appname = appname;
				listitem.packagename = packagename;
				items.Add (listitem);
			}
			listview.Reposition ();


	}

    /// <summary>
    /// Yielding after each row spreads the work over frames, and Reposition runs once all rows
    /// exist.
    /// </summary>
    public IEnumerator initList(Texture[] images)
    {
        for (int i = 0; i < images.Length; i++)
        {
            var image = images[i];
            var item = NGUITools.AddChild(listview.gameObject, itemPrefab);
            var filename = image.name;
            var info = filename.Split(splitchar);
            var len = info.Length;
            var appname = info[len - 2];
            var packagename = info[len - 1];
            var listitem = item.GetComponent<ListItem>();
            // The rect covers the whole texture and the pivot is centred. The cast requires each
            // image to be a Texture2D.
            listitem.iconSprite = Sprite.Create((Texture2D)image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
            listitem.appname = appname;
            listitem.packagename = packagename;
            items.Add(listitem);
      
            yield return 0;
        }
        listview.Reposition();
      
    }
    public void showMoreAppPanel()
    {
        // Both tweens move this object over 0.5 seconds; closePos is 800 units below showPos.
        TweenPosition.Begin(this.gameObject,0.5f,showPos);
    }
    public void closeMoreAppPanel()
    {
        TweenPosition.Begin(this.gameObject, 0.5f, closePos);
    }
	public void CloseButton()
	{
		this.gameObject.SetActive(false);
	}
}
