/*
 * Slides this object's local position in a straight line, from where it stood when StartMove ran
 * to the target's current local position, over the given time, then disables itself.
 */
using UnityEngine;

public class MoveToTarget : MonoBehaviour {
	private Transform target;
	private Vector3 from;
	private float stime;
	private float effectTime = 0.8f; 

	public void StartMove(Transform t,float time)
	{
		from = transform.localPosition;
		target = t;
		stime = 0;
		effectTime = time;

		enabled = true;
	}

	// Update is called once per frame
	void Update () {
		if (target == null) {
			enabled = false;
			return;
		}
		transform.localPosition = Vector3.MoveTowards (transform.localPosition, target.localPosition, 1);
		stime += Time.deltaTime;
		if (stime > effectTime)
			stime = effectTime;
		
		// With a time of 0.8 and 0.4 seconds elapsed, deltaD is 0.5, which puts the object halfway
		// along; the clamp above keeps it at most 1.
		float deltaD = stime / effectTime;
		transform.localPosition = from * (1f - deltaD) + target.localPosition * deltaD;
		
		if (stime >= effectTime) {
			stime = effectTime;
			enabled = false;
		}
	}
}
