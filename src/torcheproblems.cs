/*
 * Turns the attached Light dark for three seconds at random intervals, then restores the intensity
 * read in Start. Update starts MakeBlack once the timer passes. The start flag blocks a second
 * start while one runs, and MakeBlack draws a new wait of 3 to 19 seconds when it finishes.
 */
using UnityEngine;
using System;
using Boo.Lang;
using System.Collections.Generic;

[Serializable]
public class torcheproblems : MonoBehaviour
{
	int timetobreak;
	int nexttimebreak;
	float l;
	float refer;
	bool start;

	public virtual void Start()
	{
		nexttimebreak = UnityEngine.Random.Range(3, 20);
		// The sum is cast to int, so the break time is truncated to whole seconds.
		timetobreak = (int)(Time.time + nexttimebreak);
		refer = ((Light)GetComponent(typeof(Light))).intensity;
	}

	public virtual void Update()
	{
		if (Time.time > timetobreak)
		{
			if (!start)
			{
				StartCoroutine_Auto(MakeBlack());
			}
		}
	}

	public virtual System.Collections.IEnumerator MakeBlack()
	{
		// start is set before the first yield, so Update sees it on the next frame and starts no
		// duplicate coroutine.
		start = true;
		((Light)GetComponent(typeof(Light))).intensity = 0;
		yield return new WaitForSeconds(3);
		((Light)GetComponent(typeof(Light))).intensity = refer;
		nexttimebreak = UnityEngine.Random.Range(3, 20);
		timetobreak = (int)(Time.time + nexttimebreak);
		start = false;
	}

	public virtual void Main()
	{
	}
}
