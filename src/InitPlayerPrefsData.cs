/*
 * Debug helpers for level scores kept in PlayerPrefs under each level index as a string. CheckData
 * logs each score, reading 0 when absent, and ClearData deletes them.
 */
using UnityEngine;

public class InitPlayerPrefsData : MonoBehaviour
{
	public InitPlayerPrefsData ()
	{
	}

	private void Start ()
	{


	}

	private void CheckData ()
	{
		for (int i=1; i<=myglobal.maxLevel; ++i) {
			myglobal.GLlogError ("关卡：" + i + "  分数：" + PlayerPrefs.GetInt (i.ToString ()));
		}
	}

	private void ClearData ()
	{
		for (int i=1; i<=myglobal.maxLevel; ++i) {
			PlayerPrefs.DeleteKey (i.ToString ());
		}
		myglobal.GLlogError ("清除数据完成！！！");
	}
}
