/*
 * Stores the player's star count in PlayerPrefs under one fixed key.
 */
using UnityEngine;
using PandoraEngine;

namespace VELVADOR
{
	public class StarManager : MonoBehaviour
	{
		private static StarManager instance;
		public int MaxStars = 1;
		
		private readonly string PREFIX = "STARS_PREFIX";
		
		/// <summary>
		/// When the key has never been set, the getter returns 0. "Stars += n" reads and then
		/// writes the stored value.
		/// </summary>
		public int Stars
		{
			set
			{
				PlayerPrefs.SetInt(PREFIX, value);
			}
			
			get
			{ return PlayerPrefs.GetInt(PREFIX, 0); }
		}
		
		private void Awake()
		{
			instance = this;
		}
		
		public static StarManager GetInstance()
		{
			return instance;
		}
	}
}
