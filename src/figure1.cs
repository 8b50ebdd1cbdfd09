/*
 * Turns the object smoothly toward a target each frame. With onlyPlayer set, the target is the
 * Player-tagged object found once in Awake. Otherwise every frame rescans the objects tagged
 * targettag and takes the nearest live one. The look point is one unit ahead of the target along
 * its forward axis. Slerp by frame time closes only part of the angle each frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class figure1 : MonoBehaviour
{
	private Transform target;

	public bool onlyPlayer;

	public string targettag;

	public virtual void Awake()
	{
		if (onlyPlayer)
		{
			target = GameObject.FindWithTag("Player").transform;
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		// When no tagged objects exist, the target chosen last is kept and still followed.
		if (GameObject.FindGameObjectsWithTag(targettag).Length > 0 && !onlyPlayer)
		{
			UnityScript.Lang.Array targets = GameObject.FindGameObjectsWithTag(targettag);
			// Starts at int.MaxValue so the first live object always wins.
			float nearest = int.MaxValue;
			int i = 0;
			while (i < targets.length)
			{
				if (RuntimeServices.ToBool(targets[i]))
				{
					float distance = Vector3.Distance((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(targets[i], "transform"), "position"), base.transform.position);
					if (distance < nearest)
					{
						nearest = distance;
						target = (Transform)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(targets[i], "transform"), typeof(Transform));
					}
				}
				i++;
			}
		}
		if ((bool)target)
		{
			Vector3 position = target.position + target.forward * 1f;
			Quaternion rotation = Quaternion.LookRotation(position - base.transform.position);
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, rotation, Time.deltaTime);
		}
	}

	public virtual void Main()
	{
	}
}
