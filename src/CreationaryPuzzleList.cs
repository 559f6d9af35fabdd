/*
 * Data for one puzzle pack; new packs start enabled.
 */
using UnityEngine;
using System.Collections;

public class CreationaryPuzzleList
{
	public int id;
	public string name;
	public string filename;
	public Hashtable lists = new Hashtable();
	public bool enabled = true;
}
