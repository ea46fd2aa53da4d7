/*
 * A serializable per-source settings record with trim, pad size and style, optional custom pivot
 * and border, and a lifecycle flag. New instances start as JustCreated and Dirty, with a centered
 * pivot.
 */
using System;
using UnityEngine;

public enum SpPadStyle  {
	Transparent,
	Clamp,
	Repeat
}

[Serializable] public class SpSource {
	
	public string Identifier;
	public bool Trim;
	public int PadSize;
	public SpPadStyle PadStyle;

	public bool UseCustomPivot;
	public bool UseCustomBorder;

	public SpFlag Flag = SpFlag.JustCreated;
	public bool Dirty = true;

	public Vector4 CustomBorder;
	public Vector2 CustomPivot = new Vector2(0.5f, 0.5f);
	
}

public enum SpFlag {
	None,
	JustCreated,
	MarkedForDestruction
}
