// Stand-in of the SteamManager component that comes with the Steam client API: the Steam client is a host program,
// so an instance counts as initialized once its Awake has run, until it is destroyed.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	private static SteamManager instance;

	public static bool Initialized => instance != null;

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
