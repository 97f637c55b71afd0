/*
 * Inventory entry pairing an object index with its texture and GameObject.
 */
using UnityEngine;

public class InvObj
{
	public GameObject go;
	public int index;
	public Texture2D texture;
	
}
