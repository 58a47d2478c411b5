/*
 * Runs the item shop panel. init points the buy and close GSUIClick buttons at the GameController
 * object, shows the item's sprite and price, and slides the panel in. outPanel slides it out, and
 * its oncomplete calls closeOver, which re-enables the level panel's colliders and destroys the
 * panel. ParseMsg shows the server's message when a PROPS_CONVERT reply reports failure.
 */
using UnityEngine;
using AFEngine;

/// <summary>
/// 道具商店面板（地图上选择道具而没有道具时打开）：init 选择要买的道具，
/// 购买按钮把 "store_道具" 发给 GameController，关闭按钮发 out_storePanel。
/// 金币不足时显示服务器给的原因。
/// </summary>
public class _storePanel : MonoBehaviour
{
    public GameObject buyButton;
    public GameObject buy_label;
    public GameObject closeButton;
    public UISprite itemSprite;
    public UILabel priceLabel;

    // 每种道具一次买3个的价格（金币）
    public static int Price(string item)
    {
        // "Life" costs 200, and every other item name costs 300.
        return item == "Life" ? 200 : 300;
    }

    void Awake()
    {
        MsgDispatch.AddListener(MsgDispatch.EventType.EVT_SERVICEDATA, ParseMsg);
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(MsgDispatch.EventType.EVT_SERVICEDATA, ParseMsg);
    }

    public void init(string item)
    {
        // An object named "GameController" must exist and be active, or the next lines fail on
        // null.
        GameObject controller = GameObject.Find("GameController");
        GSUIClick buy = buyButton.GetComponent<GSUIClick>();
        buy.target = controller;
        // The buy button will call a GameController method named "store_" plus the item, such as
        // store_Life.
        buy.MethodName = "store_" + item;
        GSUIClick close = closeButton.GetComponent<GSUIClick>();
        close.target = controller;
        close.MethodName = "out_storePanel";
        itemSprite.spriteName = item;
        priceLabel.text = Price(item).ToString();
        buyButton.SetActive(true);
        buy_label.SetActive(false);
        // The scale is multiplied relative to its current value, not set outright.
        transform.localScale = transform.localScale * myglobal.mUIFactor;
        gameObject.MoveTo("position", new Vector3(0, 0, -300), "time", 0.6f, "EaseType", iTween.EaseType.easeOutBack);
    }

    void ParseMsg(object param)
    {
        SeverInfo.SeverData data = param as SeverInfo.SeverData;
        // In this reply, code 0 means failure. The sign-in reply instead treats 1 as success.
        if (data != null && data.type == SeverInfo.MsgType.PROPS_CONVERT && (int)data.jd["code"] == 0)
        {
            myglobal.Alert("[ff0000]" + data.jd["msg"], -185f, -145f, "zhadanNum");
        }
    }

    public void outPanel()
    {
        // closeOver runs by name once the slide-out finishes.
        gameObject.MoveTo("position", new Vector3(0, 800, -300), "time", 0.5f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "closeOver", "oncompletetarget", gameObject);
    }

    // 关闭后恢复关卡面板的按钮，和体力用完面板上 _buy_life 关掉的按钮
    void closeOver()
    {
        GameController controller = GameObject.Find("GameController").GetComponent<GameController>();
        controller.isStoreClcik = false;
        UIController ui = controller.UIController;
        ui.Continue.GetComponent<Collider>().enabled = true;
        ui.BottledButton.GetComponent<Collider>().enabled = true;
        ui.KingButton.GetComponent<Collider>().enabled = true;
        ui.ColorButton.GetComponent<Collider>().enabled = true;
        ui.OutLevel.GetComponent<Collider>().enabled = true;
        // GameObject.Find returns only active objects, so buttons that are missing or inactive are
        // skipped.
        foreach (string name in new string[] { "buyLifeButton", "OutButton", "shareButton" })
        {
            GameObject button = GameObject.Find(name);
            if (button != null)
                button.GetComponent<Collider>().enabled = true;
        }
        // The panel is destroyed rather than hidden, so init runs on a fresh instance each time.
        Destroy(gameObject);
    }
}
