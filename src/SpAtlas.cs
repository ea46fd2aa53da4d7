#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Collections.Generic;

public class SpAtlas : ScriptableObject
{
	public bool                 Dirty = true;
	public bool                 AutoUpdate;
	public bool                 ForceSquare;
	public bool                 DefaultTrim = true;
	public int                  DefaultPadSize = 1;
	public string               Identifier;
	public SpPadStyle  			DefaultPadStyle;
	public int                  Width;
	public int                  Height;
	public Texture2D            Texture;
	public List<SpSource>       Sources = new List<SpSource>();
	public List<Sprite>         Sprites = new List<Sprite>();

}
