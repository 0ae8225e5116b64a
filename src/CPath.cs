/*
 * Holds waypoint transforms, records the leftmost and rightmost by local x in Awake, and hands out
 * an endless enumerator walking the points back and forth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CPath : MonoBehaviour {

	public Transform[] Points;

	public Transform first { get; private set; }
	public Transform end { get; private set; }

	// Use this for initialization
	void Awake () {
		for(int i = 0; i < Points.Length;i++) {
			if(first == null || end == null) {
				first = Points[i];
				end = Points[i];
			} else {
				float x = Points[i].localPosition.x;
				if(x < first.localPosition.x) {
					first = Points[i];
				} else if(x > end.localPosition.x) {
					end = Points[i];
				}
			}

		}
	}

	public virtual IEnumerator<Transform> GetPathEnumerator() {

		if (Points == null || Points.Length < 1) {
						yield break;
				}

		int direction = 1;
		int index = 0;
		
		// With three points the indices run 0, 1, 2, 1, 0, 1, ...; one point is yielded forever,
		// and none ends at once.
		while (true) {
						yield return Points [index];
						
						if (Points.Length == 1) {
								continue;
						}
			
						if (index <= 0) {
								direction = 1;
						} else if (index >= Points.Length - 1) {
								direction = -1;
						}
			
						index += direction;
				}

	}
}
