/*
 * Keeps a stamina count in PlayerPrefs that grows back by one point per RecoverSeconds up to
 * MaxLife, timed by the server clock from myglobal. Most reads and changes first call recover,
 * which turns the whole intervals passed since the stored LifeTime into points, so the stored
 * values catch up only when stamina is asked for. lifeenter spends a point and sets the LifeEnter
 * flag. lifeexit gives that point back once while the flag is set, and dellife after entering
 * clears the flag so the point stays spent.
 */
using System;
using UnityEngine;

/// <summary>
/// 体力：进入关卡要用一点体力，最多5点，少于5点时每 RecoverSeconds 秒恢复一点。
/// 进入关卡时先扣一点（lifeenter），过关或没输就回到地图时退还（lifeexit），输了（dellife）就不退。
/// 体力数保存在 "Life"，上次恢复的时间保存在 "LifeTime"（服务器时间，秒）。
/// </summary>
public class lifeCtrl
{
    public const int MaxLife = 5;
    public const int RecoverSeconds = 20 * 60;

    /// <summary>
    /// Set by the first init, so later calls, such as each lifeShow.Start, return at once; it is
    /// not saved, so it is false again on every run.
    /// </summary>
    public static bool initflag = false;

    private static long Now()
    {
        return new DateTimeOffset(myglobal.GetSeverTime).ToUnixTimeSeconds();
    }

    public static void init()
    {
        if (initflag)
        {
            return;
        }
        initflag = true;
        if (!PlayerPrefs.HasKey("Life"))
        {
            PlayerPrefs.SetInt("Life", MaxLife);
            PlayerPrefs.SetString("LifeTime", Now().ToString());
        }
        recover();
    }

    /// <summary>按经过的时间恢复体力。</summary>
    private static void recover()
    {
        int life = PlayerPrefs.GetInt("Life");
        long last;
        long.TryParse(PlayerPrefs.GetString("LifeTime"), out last);
        long now = Now();
        if (life >= MaxLife)
        {
            PlayerPrefs.SetString("LifeTime", now.ToString());
            return;
        }
        // Only whole intervals count. With life 2, LifeTime 1000 and now 4000, back is 2
        // (3000/1200), life becomes 4 and LifeTime becomes 3400, so the spare 600 s count toward
        // the next point. An unreadable LifeTime parses as 0, which gives a huge back and fills
        // life.
        int back = (int)((now - last) / RecoverSeconds);
        if (back <= 0)
        {
            return;
        }
        life = Math.Min(MaxLife, life + back);
        PlayerPrefs.SetInt("Life", life);
        PlayerPrefs.SetString("LifeTime", (life >= MaxLife ? now : last + (long)back * RecoverSeconds).ToString());
    }

    /// <summary>距离恢复下一点体力的秒数，体力满时为0。</summary>
    public static int lefttime()
    {
        recover();
        if (PlayerPrefs.GetInt("Life") >= MaxLife)
        {
            return 0;
        }
        long last;
        long.TryParse(PlayerPrefs.GetString("LifeTime"), out last);
        // With LifeTime 3400 and now 4000, this gives 3400 + 1200 - 4000 = 600 s.
        return (int)Math.Max(0, last + RecoverSeconds - Now());
    }

    public static int getlife()
    {
        recover();
        return PlayerPrefs.GetInt("Life");
    }

    public static void addlife(int num)
    {
        recover();
        // Nothing caps this at MaxLife; once life is at or above it, recover keeps moving LifeTime
        // to now.
        PlayerPrefs.SetInt("Life", PlayerPrefs.GetInt("Life") + num);
    }

    /// <summary>进入关卡：先扣一点体力。</summary>
    public static void lifeenter()
    {
        recover();
        int life = PlayerPrefs.GetInt("Life");
        if (life >= MaxLife)
        {
            PlayerPrefs.SetString("LifeTime", Now().ToString());
        }
        PlayerPrefs.SetInt("Life", Math.Max(0, life - 1));
        // Marks the point just spent as one that lifeexit may give back.
        PlayerPrefs.SetInt("LifeEnter", 1);
    }

    /// <summary>回到地图：没有输掉的关卡退还进入时扣的体力。</summary>
    public static void lifeexit()
    {
        if (PlayerPrefs.GetInt("LifeEnter") == 1)
        {
            PlayerPrefs.SetInt("LifeEnter", 0);
            addlife(1);
        }
    }

    /// <summary>输掉关卡：进入时扣的体力不再退还；entered 为 false 时另扣一点。</summary>
    public static void dellife(bool entered)
    {
        // A loss after entering only clears the flag, so the point lifeenter took is kept. Any
        // other loss takes one more point, never below 0.
        if (entered && PlayerPrefs.GetInt("LifeEnter") == 1)
        {
            PlayerPrefs.SetInt("LifeEnter", 0);
            return;
        }
        recover();
        PlayerPrefs.SetInt("Life", Math.Max(0, PlayerPrefs.GetInt("Life") - 1));
    }
}
