// Stand-in for the bridge to the platform's sign-in and ad SDK (the AF_Recieve object), not the
// SDK: login always succeeds and sends 16385, and an advert plays to its end and then sends its
// callback message (the advert's name followed by "Callback").
using UnityEngine;
using AFEngine;

public class Recieve : MonoBehaviour
{
	public static bool isFirstLogin = true;
	public static string account = "";
	public static Recieve Instance;
	public static string version = "1.0.0";
	/// How long the SDK takes to log in and an advert to play, in seconds.
	public static float loginTime = 0.5f, advertTime = 3f;

	public static string getVersion() { return version; }

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start() { StartInit(); }

	/// The SDK starts and logs the player in.
	public void StartInit()
	{
		CancelInvoke("LoginDone");
		Invoke("LoginDone", loginTime);
	}

	void LoginDone()
	{
		if (string.IsNullOrEmpty(account)) account = "player";
		isFirstLogin = false;
		Debug.Log("[SDK] logged in as " + account);
		MsgDispatch.SendMsg(16385, account);
	}

	public static void SwitchAccount()
	{
		account = "";
		myglobal.isInitSuccess = false;
		if (Instance != null) Instance.StartInit();
	}

	/// The SDK logs the player out and the game is back at its login screen, which logs in anew.
	public void BackToLogin()
	{
		myglobal.isSwitchAccount = true;
		Application.LoadLevelAsync(0);
	}

	public static void WatchAdvert(string name)
	{
		Debug.Log("[SDK] advert " + name + " playing");
		if (Instance != null) Instance.StartCoroutine(Instance.Advert(name));
		else MsgDispatch.SendMsg(name + "Callback", name);
	}

	System.Collections.IEnumerator Advert(string name)
	{
		yield return new WaitForSeconds(advertTime);
		Debug.Log("[SDK] advert " + name + " finished");
		MsgDispatch.SendMsg(name + "Callback", name);
	}

	public void ShowLoading() { Debug.Log("[SDK] loading..."); }
	public void DestroyLoading() { }
}
