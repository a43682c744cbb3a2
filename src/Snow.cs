using UnityEngine;

public class Snow : MonoBehaviour
{
		
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}

		void OnCollisionEnter2D (Collision2D other)
		{
				// Removing the body stops physics, so the flake stays stuck to what it hit.
				Destroy (rigidbody2D);
				transform.parent = other.collider.transform;
				// A flake lasts 7 seconds after its first contact.
				Destroy (gameObject, 7);
		}
}
