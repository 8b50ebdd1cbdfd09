/*
 * Drives thunder audio and sky lighting. After 6 to 14 seconds, Update starts one thunder
 * coroutine and a second one two seconds later, and each plays two clips from the object's
 * AudioSource. The sky component "Sky" and the camera's "Grayscale" and "SunShafts" components are
 * looked up by name in Start and changed through late-bound property calls. NightMode and DayMode
 * set the sky's time of day. LightChange fades the sun or moon intensity up or down and reverses
 * direction on each run. Eclair spawns a prefab on the terrain ahead of target.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections.Generic;

[Serializable]
public class thundereffect : MonoBehaviour
{
	public int timeto;
	public int timenext;
	public UnityEngine.Component skyp;
	public AudioClip[] sounds;
	public GameObject weapcam;
	Camera camerafirst;
	UnityEngine.Component effectcamgray;
	UnityEngine.Component effectcamshaft;
	bool lightcompt;
	bool alter;
	bool isday = true;
	public Transform target;
	public Transform eclair;

	public virtual void Start()
	{
		// The int Random.Range excludes its maximum, giving 6 to 14 seconds.
		timeto = UnityEngine.Random.Range(6, 15);
		timenext = (int)(Time.time + timeto);
		skyp = GetComponent("Sky");
		camerafirst = (Camera)weapcam.GetComponent(typeof(Camera));
		effectcamgray = camerafirst.GetComponent("Grayscale");
		effectcamshaft = camerafirst.GetComponent("SunShafts");
		// Sun shafts start disabled.
		RuntimeServices.SetProperty(effectcamshaft, "enabled", false);
		Debug.Log(effectcamshaft.transform.name);
	}

	public virtual void Update()
	{
		// Thunder resets timenext before its first yield, which happens in this same frame, so
		// this branch fires once per period and not every frame.
		if (Time.time > timenext)
		{
			StartCoroutine_Auto(Thunder(0.5f));
			StartCoroutine_Auto(DoubleThunder());
		}
	}

	public virtual void NightMode()
	{
		isday = false;
		// Cycle is read, changed, and then written back through PropagateValueTypeChanges, so the
		// change still reaches skyp if Cycle is a value type.
		object cycle = UnityRuntimeServices.GetProperty(skyp, "Cycle");
		RuntimeServices.SetProperty(cycle, "TimeOfDay", 3.8f);
		UnityRuntimeServices.PropagateValueTypeChanges(
			new UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityRuntimeServices.MemberValueTypeChange(skyp, "Cycle", cycle),
				});
		// Night and day both use an ambient intensity of 0.35; only the time of day differs.
		RenderSettings.ambientIntensity = 0.35f;
	}

	public virtual void DayMode()
	{
		isday = true;
		object cycle = UnityRuntimeServices.GetProperty(skyp, "Cycle");
		RuntimeServices.SetProperty(cycle, "TimeOfDay", 17.55f);
		UnityRuntimeServices.PropagateValueTypeChanges(
			new UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityRuntimeServices.MemberValueTypeChange(skyp, "Cycle", cycle),
				});
		RenderSettings.ambientIntensity = 0.35f;
	}

	/// <summary>
	/// volume is typed object so both 0.5f and the int 1 can be passed; UnboxSingle turns it into
	/// the float volume for the first clip.
	/// </summary>
	public virtual System.Collections.IEnumerator Thunder(object volume)
	{
		// Sets the next period to 60 to 299 seconds at once, so Update starts no more thunders in
		// the meantime.
		timeto = UnityEngine.Random.Range(60, 300);
		timenext = (int)(Time.time + timeto);
		yield return new WaitForSeconds(0.2f);
		((AudioSource)gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(sounds[0], RuntimeServices.UnboxSingle(volume));
		// The second clip follows ten seconds after the first, at default volume.
		yield return new WaitForSeconds(10);
		((AudioSource)gameObject.GetComponent(typeof(AudioSource))).PlayOneShot(sounds[1]);
	}

	public virtual System.Collections.IEnumerator DoubleThunder()
	{
		// The later strike plays at volume 1, against 0.5 for the first.
		yield return new WaitForSeconds(2);
		StartCoroutine_Auto(Thunder(1));
	}

	/// <summary>
	/// lightcompt is true while a fade runs. alter picks the direction and flips at the end, so
	/// successive runs alternate between brightening and dimming.
	/// </summary>
	public virtual System.Collections.IEnumerator LightChange()
	{
		lightcompt = true;
		// v grows by a tenth of the frame time each frame, so a fade takes about ten seconds. At
		// day with alter false, v at 0.5 gives a sun intensity of 2.4.
		for (float v = 0; v < 1; v += Time.deltaTime * 0.1f)
		{
			if (isday == true)
			{
				if (!alter)
				{
					object sun = UnityRuntimeServices.GetProperty(skyp, "Sun");
					RuntimeServices.SetProperty(sun, "LightIntensity", Mathf.Lerp(2.2f, 2.6f, v));
					UnityRuntimeServices.PropagateValueTypeChanges(
						new UnityRuntimeServices.ValueTypeChange[]
							{
								new UnityRuntimeServices.MemberValueTypeChange(skyp, "Sun", sun),
							});
				}
				else
				{
					object sun = UnityRuntimeServices.GetProperty(skyp, "Sun");
					RuntimeServices.SetProperty(sun, "LightIntensity", Mathf.Lerp(2.6f, 2.2f, v));
					UnityRuntimeServices.PropagateValueTypeChanges(
						new UnityRuntimeServices.ValueTypeChange[]
							{
								new UnityRuntimeServices.MemberValueTypeChange(skyp, "Sun", sun),
							});
				}
			}
			else
			{
				// At night the moon fades between 0.12 and 0.17 instead of the sun.
				if (!alter)
				{
					object moon = UnityRuntimeServices.GetProperty(skyp, "Moon");
					RuntimeServices.SetProperty(moon, "LightIntensity", Mathf.Lerp(0.12f, 0.17f, v));
					UnityRuntimeServices.PropagateValueTypeChanges(
						new UnityRuntimeServices.ValueTypeChange[]
							{
								new UnityRuntimeServices.MemberValueTypeChange(skyp, "Moon", moon),
							});
				}
				else
				{
					object moon = UnityRuntimeServices.GetProperty(skyp, "Moon");
					RuntimeServices.SetProperty(moon, "LightIntensity", Mathf.Lerp(0.17f, 0.12f, v));
					UnityRuntimeServices.PropagateValueTypeChanges(
						new UnityRuntimeServices.ValueTypeChange[]
							{
								new UnityRuntimeServices.MemberValueTypeChange(skyp, "Moon", moon),
							});
				}
			}
			yield return null;
		}
		alter = !alter;
		lightcompt = false;
	}

	public virtual void Eclair(float d, float noise)
	{
		// Places the point d units ahead of target, jitters it by up to noise on x and z, sets it
		// to the terrain height, and turns it to face target.
		Vector3 position = target.position + target.forward * d;
		Vector3 randomnoise = new Vector3(UnityEngine.Random.Range(-noise, noise), 0, UnityEngine.Random.Range(-noise, noise));
		position += randomnoise;
		position.y = Terrain.activeTerrain.SampleHeight(position);
		UnityEngine.Object.Instantiate(eclair, position, Quaternion.LookRotation(target.position - position));
	}

	public virtual void Main()
	{
	}
}
