/*
 * A Range with a used flag: IsMeetFor returns itself only for unused, inclusive in-range values.
 */
using UnityEngine;
using System;

[Serializable]
public class Condition : Range
{
	public bool used;

	public virtual Condition IsMeetFor(int value)
	{
		if (value >= min && value <= max && !used)
			return this;
		return null;
	}
	
	public virtual void Reset()
	{
		used = false;
	}
}
