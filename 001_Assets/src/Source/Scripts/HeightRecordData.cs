/*
 * Holds a height, a name and a texture, set together by the constructor.
 */
using UnityEngine;

public class HeightRecordData {
	public int height;
	public string name;
	public Texture texture;
	
	public HeightRecordData(int height, string name, Texture texture)
	{
		this.height = height;
		this.name = name;
		this.texture = texture;
	}
}
