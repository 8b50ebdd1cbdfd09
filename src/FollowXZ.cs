using UnityEngine;

[System.Serializable]
public class FollowXZ : MonoBehaviour
{
    public GameObject FollowTarget;
    // Use this for initialization
    public void Start()
    {

    }

    // Update is called once per frame
    public void Update()
    {
        // Copies only X and Z, so this object keeps its own height while following.
        gameObject.transform.position = new Vector3(
           FollowTarget.transform.position.x,
           gameObject.transform.position.y,
           FollowTarget.transform.position.z
            );
    }
}
