/*
 * Swings every listed tree once per frame.
 */
using UnityEngine;

public class Trees : MonoBehaviour
{
	public Tree[] trees;
	int i, treeCount;
	
	void Start ()
	{
		// Cached once, so trees added to the array later are not run.
		treeCount = trees.Length;		
	}
	
	void Update ()
	{
		for(i = 0; i < treeCount; i++)
		{
			trees[i].Run();
		}
	}
}
