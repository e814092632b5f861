/*
 * Keeps one instance of this component alive across scene loads, destroying any later duplicate,
 * and stops the device screen from sleeping.
 */
using EvtaRio.Library;
using UnityEngine;

public class LeafSystem : MonoBehaviour 
{
	private static LeafSystem Instance;

	private void Awake()
	{
		if(Instance != null)
		{
			if(Instance != this)
			{
				Destroy(this.gameObject);
			}

			return;
		}

		Instance = this;

		DontDestroyOnLoad(this);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
