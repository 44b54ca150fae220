/*
 * Singleton list of unit transforms, emptied on enable and on disable; GetFirstUnit returns the
 * unit with the greatest x.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCheck : MonoSingleton<PlayerCheck>{

	public List<Transform>	listUnits = new List<Transform>();
	
	void OnEnable()
	{
		listUnits.Clear();
	}
	
	public void AddUnit(Transform trans)
	{
		listUnits.Add(trans);
	}
	
	public void DeleteUnit(Transform trans)
	{
		listUnits.Remove(trans);
	}
	
	public Transform GetFirstUnit()
	{
		// Only units right of x = -100 count; if there are none, maxIdx stays -1 and the indexer
		// throws ArgumentOutOfRangeException.
		float maxPosX = -100;
		int maxIdx = -1;
		for(int i = 0; i < listUnits.Count; ++i)
		{
			if(maxPosX < listUnits[i].position.x)
			{
				maxPosX = listUnits[i].position.x;
				maxIdx = i;
			}
		}			
		return listUnits[maxIdx];
	}
	
	void OnDisable()
	{
		listUnits.Clear();
	}
}
