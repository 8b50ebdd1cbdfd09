/*
 * Tilts the object toward the ground slope beneath it. Starting after one second, a downward
 * raycast sets a target rotation every three seconds, and each frame the rotation is eased toward
 * it by the fixed slerp fraction in weight.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;
using System;



[System.Serializable]
public class aligntoslopeterrain : MonoBehaviour
{

		public float adjustSpeed = 2f;
		public Quaternion fromRotation;
        private Quaternion toRotation;
        private Vector3 targetNormal;
        private RaycastHit hit;
		public float weight;

    void Start()
    {
		targetNormal = transform.up;//surface normal
			InvokeRepeating ("Checkslope", 1, 3);
			weight = Time.deltaTime * adjustSpeed;
			toRotation = transform.rotation;
		}

		void Update()
		{
		 adjustSpeed = 200;
			fromRotation = transform.rotation;
			transform.rotation = Quaternion.Slerp (fromRotation, toRotation, weight);

		}
		
		
		
		public void Checkslope ()
		{
				Debug.Log ("ok chackiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiii");
				if (Physics.Raycast (transform.position, -Vector3.up, out hit)) {
						targetNormal = hit.normal;
						// The rotation that turns the current up vector onto the hit normal is
						// applied on top of the rotation last stored by Update, so only the tilt
						// changes.
						toRotation = Quaternion.FromToRotation (transform.up, hit.normal) * fromRotation;
				}
		}

}
