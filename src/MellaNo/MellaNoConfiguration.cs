/*
 * Loads the configuration asset from Resources/Configuration on first Instance access, calls Init
 * and caches it; if missing it logs an error and returns null, retrying on the next access.
 */
using UnityEngine;

namespace MellaNo
{
	public class MellaNoConfiguration : ScriptableObject
	{
		static MellaNoConfiguration _instance = null;

		public static MellaNoConfiguration Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load<MellaNoConfiguration>("Configuration/MellaNoConfiguration");
					if (_instance != null)
					{
						_instance.Init();
					}
					else
					{
						Debug.LogError("The MellaNoConfiguration don't exists. You need to create it before usage");

					}
				}

				return _instance;
			}
		}
		public Color baseScreenColor;

		public void Init()
		{
		}


	}
}
