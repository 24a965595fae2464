using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using RacingGameKit;

namespace VELVADOR
{
	/// <summary>
	/// Places pickups at waypoint positions once CopyWaypoints supplies them, and applies their
	/// effects on collection.
	/// </summary>
	public class PickupManager : MonoBehaviour
	{
		public Race_Camera RaceCamera;
		public ScoreManager ScoreManager;
		public RGKCar_Nitro CarNitro;
		public MessageSystem MssSystem;
		
		// The prefab of the pickup
		public GameObject[] PickupsPrefabs;
			
		// Parent of pickup prefab
		public Transform CanvasForPickups;
		private Transform[] SpawnPoints;
		
		private int maxSpawnpoints;
		private GameObject[] Pickups;
		
		// SCORE
		public int ScoreToAdd;
		
		// NITRO
		public float NitroToAdd;
		
		// A list of types with number of amount!
		private static Dictionary<string, int> bg;
		
		// Use this for initialization
		private void Start ()
		{		
		}
		
		private void Setup ()
		{
			// If there are no spawnpoints, return!
			if (SpawnPoints == null)
				return;
			
			Debug.Log("PickupsManager Setup!");
			
			// One slot per spawn point. A slot stays null when no pickup is placed there.
			maxSpawnpoints = SpawnPoints.Length;
			
			// Spawn all objects a movement later, previous will cause a break of the game (it's waiting you know).
			StartCoroutine(CreatePickups());
		}
		
		private IEnumerator CreatePickups ()
		{
			int counter = 0;
			
			int choosedPickup = 0;
			bool b = false;
			
			Pickups = new GameObject[maxSpawnpoints];
			
			// The fixed seed repeats the same layout every race. It also sets the shared Random
			// state for later callers.
			Random.seed = 42;
			while (counter < maxSpawnpoints)
			{
				// A type is drawn even when no pickup is placed, so each step consumes the same
				// draws.
				choosedPickup = ChoosePickupRandom();
				
				Pickup p = null;
				
				// This is chaotic man... To get something like a pathway for you, we use bools (every second pickup, to make the choosing not TOO random).
				b = ChooseIfPickup();
				// Each spawn point gets a pickup with a chance of one in two.
				if (b == true)
				{
					// Instantiate Prefab object
					Pickups[counter] = Instantiate(PickupsPrefabs[choosedPickup]) as GameObject;
					// The x offset comes from RandomPos, between -10 and 10. The pickup is raised
					// 1 unit.
					Pickups[counter].transform.position = SpawnPoints[counter].position + new Vector3(RandomPos(), 1F, 0F);
					Pickups[counter].name = PickupsPrefabs[choosedPickup].name + counter;
					// Parent it to canvas
					Pickups[counter].transform.SetParent(CanvasForPickups);
					// Tell the pickups to only follow the camera being used!
					p = Pickups[counter].GetComponent<Pickup>();
					p.CameraUsed = RaceCamera.camera;
					// The prefab name is the type and must match a case in HandlePickup.
					p.PickupType = PickupsPrefabs[choosedPickup].name;
					p.Manager = this;
				}
				counter++;
				// One spawn point per frame, so spawning spans as many frames as there are points.
				yield return null;
			}
		}
		
		private int ChoosePickupRandom ()
		{
			return Random.Range(0, PickupsPrefabs.Length);
		}
		
		private float RandomPos ()
		{
			float f = 0;
			
			bool b = Random.Range(0, 2) > 0 ? true : false;
			if (b == true)
			{
				f = Random.value * 10F;
			}
			else
			{
				f = Random.value * (-10F);
			}
			
			return f;
		}
		
		private bool ChooseIfPickup ()
		{
			return Random.Range(0, 2) > 0 ? true : false;
		}
	
		public void CopyWaypoints (Transform parent)
		{
			// GetComponentsInChildren includes the parent's own Transform, so index 0 is the
			// parent's position.
			SpawnPoints = parent.GetComponentsInChildren<Transform>();
			
			Setup();
		}
		
		public void HandlePickup (string type)
		{
		    // Types without a matching case are ignored.
		    switch (type)
			{
				// When we picked up a score pickup -> go add some score, like a boss.
				case "Pickup_Score":
					ScoreManager.AddScoreWithMessage(ScoreToAdd, "+" + ScoreToAdd);
					ScoreManager.AmountScorePickups++;
					break;
					
				// When we picked up a nitro pickup -> go to have some more nitro (DUDE).
				case "Pickup_Nitro":
					CarNitro.NitroLeft += NitroToAdd;
					MssSystem.ShowMessage("Picked up Nitro!");
					ScoreManager.AmountNitroPickups++;
					break;
			}
		}
	}
}
