using UnityEngine;

public class Trees : MonoBehaviour
{
	public Tree[] trees;
	int i, t;
	
	void Start ()
	{
		t = trees.Length;		
	}
	
	void Update ()
	{
		for(i = 0; i < t; i++)
		{
			trees[i].Run();
		}
	}
}
