/*
 * A pickup that keeps facing the race camera and reports its type to a PickupManager when the
 * player drives through it. It does nothing until a camera is assigned. After one catch, its
 * image, its Update and its collider are switched off, so it cannot fire again.
 */
using UnityEngine;

namespace VELVADOR
{
	public class Pickup : MonoBehaviour
	{
		private PickupManager manager;
		
		private bool isEnabled;
		
		private Camera camera;
		public Camera CameraUsed
		{
			get { return camera; }
			set
			{
				camera = value;
				// Only a non-null camera turns on Update. Assigning null leaves the flag as it is.
				if (camera != null)
					isEnabled = true;
			}
		}
		
		private string type;
		public string PickupType
		{
			get { return type; }
			set { type = value; }
		}
		
		public UnityEngine.UI.Image image;
		
		public PickupManager Manager
		{
			get { return manager; }
			set { manager = value; }
		}
		
		private void Awake ()
		{
		}
		
		// Update is called once per frame
		private void Update ()
		{
			if (!isEnabled)
				return;

			// The pickup looks at a point one unit along the camera's forward from the image, with
			// the camera's up. As a result it faces the same way the camera does.
			transform.LookAt(image.transform.position + camera.transform.rotation * Vector3.forward,
				             camera.transform.rotation * Vector3.up);

		}
		
		private void OnTriggerEnter (Collider other)
		{
			// Check if we've been caught by the player
			if (other.transform.parent != null && other.transform.parent.parent != null && other.transform.parent.parent.tag.Contains("Player"))
			{
				this.HandlePickup();
				this.image.enabled = false;
				this.isEnabled = false;
				GetComponent<Collider>().enabled = false;
			}
		}
		
		private void HandlePickup ()
		{
			manager.HandlePickup(type);
		}
	}
}
