/*
 * Each physics step measures the ray distance from this rigidbody to the target collider's
 * surface; each frame it shows that distance, faces the target, and sits two units offset in x and
 * y from a followed transform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Distance : MonoBehaviour
{
	[HideInInspector]
	public Transform Target_to_look_at;
	public Transform Object_to_follow;
	private float distance;
	public Text textObject;
	
	public virtual void FixedUpdate()
	{
		var origin = GetComponent<Rigidbody>().position;
		var Ray_to_target = new Ray(origin, Target_to_look_at.position - origin);
		RaycastHit Hit_at_target;
		// If the ray misses, the previous distance stays shown.
		if (Target_to_look_at.GetComponent<Collider>().Raycast(Ray_to_target,out Hit_at_target, Mathf.Infinity))
		{
			distance = Hit_at_target.distance;
		}
	}
	
	public virtual void Update()
	{
		// F1 keeps one decimal, so 3.456 shows as 3.5.
		textObject.text = distance.ToString("F1");
		transform.LookAt(Target_to_look_at);
		transform.position = new Vector3(Object_to_follow.position.x+2, Object_to_follow.position.y+2, Object_to_follow.position.z);
	}
	
	public virtual void Main()
	{
	}
}
