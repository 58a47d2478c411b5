/*
 * Static advertising entry points called without an instance. Outside the macOS editor, openInsert
 * returns early when the network is unreachable or openflag is set.
 */
using UnityEngine;

public class IFAD
{
	public IFAD ()
	{
	}

	private static bool openflag = false;

	public static void myGrade ()
	{
	}

	public static void openBanner ()
	{
	}

	public static void closeBanner ()
	{
	}

	public static void openInsert ()
	{
		if (Application.platform != RuntimePlatform.OSXEditor) {
			if (!myglobal.isNetworkReachable () || openflag) {
				return;
			}
		}
	}

	public static void showInsert ()
	{
	}

	public static void hideInsert ()
	{
	}

	public static void closeInsert ()
	{
	}
}
