/*
 * Turns the gun toward the target each frame and picks one of 36 animation frames from the gun's z
 * angle, with 10 degrees per frame.
 */
using UnityEngine;

public class TowerTest : MonoBehaviour
{
	tk2dSpriteAnimator anim;

	public Transform		target;
	public Transform		gun;

	void Awake()
	{
		anim = GetComponent<tk2dSpriteAnimator>();
	}


	// Update is called once per frame
	void Update ()
	{
		if(target != null)
		{	// bi xoay nguoc tom nho
			Quaternion lookRotation = Quaternion.LookRotation (gun.position - target.transform.position, Vector3.forward);
			lookRotation.x = 0f;
			lookRotation.y = 0f;
			gun.rotation = Quaternion.Slerp (gun.rotation, lookRotation, Time.deltaTime * 30f);
			float rotation;

			Debug.Log (gun.localEulerAngles.z);

			// z 90 gives 36 - 9 = 27; z 0 gives 36 - 0 = 36, so frames run from 1 to 36.
			rotation = 36 - (int) Mathf.Round(gun.localEulerAngles.z / 10f) % 36;
			
			anim.SetFrame( (int)rotation );
		}
	
	}
}
