/*
 * Serializable record pairing a color's id, name, value, tag and sprite.
 */
using UnityEngine;

[System.Serializable]
public class Colors
{
	public int ID;
	public string Color_Name;
	public Color Color_Value;
	public string Color_Tag;
	public Sprite Color_Sprite;
}
