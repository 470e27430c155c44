/*
 * Click payload: arrows send true with their direction, and frames send false with their frame
 * number.
 */
using UnityEngine;

[System.Serializable]
public class ScrubberButtonHitInfo
{
	public bool isAdditive;
	public int value;
	
	public ScrubberButtonHitInfo(bool isAdd, int val)
	{
		isAdditive = isAdd;
		value = val;
	}
}
