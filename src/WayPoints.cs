/*
 * Draws an editor path through this object's descendant transforms. Each repaint rebuilds
 * paht_objs in hierarchy order, links consecutive points with lines, and marks every point after
 * the first with a 0.3 sphere.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPoints : MonoBehaviour 
{
	Transform[] thaArray;
	public Color rayColor = Color.red;
    public List<Transform> paht_objs = new List<Transform>(); 

	void OnDrawGizmos()
	{
		Gizmos.color = rayColor;
		
		// This includes the object's own Transform, which the loop below skips.
		thaArray = this.GetComponentsInChildren<Transform>(); 
		
		paht_objs.Clear();
		
		foreach (Transform path_obj in thaArray)
		{
			if(path_obj != this.transform)
			{
				paht_objs.Add(path_obj);
			}
		}
		
		for (int i = 0; i < paht_objs.Count; i++)
		{
			Vector3 position = paht_objs[i].position;
			
			if (i > 0) 
			{
				Vector3 previous = paht_objs[i-1].position;
				Gizmos.DrawLine(previous, position);
				Gizmos.DrawWireSphere(position, 0.3f);
			}
		}
	}
}
