/*
 * Drives the start screen. Awake subscribes to message-dispatch events and works out the global UI
 * scale factor from the screen aspect. StartInit then scales and animates the title elements and
 * loads plane positions from an XML resource; it runs from Start, or on first login only after the
 * SDK login message. Button handlers are chained through iTween oncomplete callbacks to open the
 * settings buttons, the sound toggle, a sliding info panel and a four-page explanation, and
 * colliders are disabled while these animate. Start_Click gates the scene change on the static
 * isStart flag and myglobal.isInitSuccess, and a network-error message stores the request type
 * that the tips panel's confirm button retries.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;
using UnityEngine;
using AFEngine;
public class start_Scripts : MonoBehaviour
{
    public GameObject loginWindow;
    public GameObject MainPanel;
    public GameObject SetPanel;
    public GameObject setButtonPanel;
    public GameObject setButton;
    public GameObject SetSprite;
    public GameObject curtain;
    public GameObject logo;
    public GameObject animationObj;
    public GameObject playerTex;
    public GameObject ballTex;
    public GameObject ballEffect;
    public GameObject startButton;
    public GameObject soundButton;
    public UISprite soundButton_bg;
    public GameObject explainButton;
    public GameObject explainButton_bg;
    public GameObject BrivaNiaButton;
    public GameObject loadingPanel;

    // 签到界面
    public SignLogicController signLogicController;

    public GameObject loading;
    public GameObject shareObj;
    public GameObject notification;
    public GameObject mRecieve;

    public GameObject tipsPanel;
    public UILabel tipsText;

    public GameObject fitObjTip;

    public GameObject testObj;
    public UIInput testInput;

    /// <summary>
    /// True while the settings buttons are hidden; Set_Click flips it each time it starts an open
    /// or close animation.
    /// </summary>
    private bool SetClick = true;
    /// <summary>
    /// PlayerPrefs key under which the test account text is saved by OnTestClick and restored by
    /// testSetName.
    /// </summary>
    private string name = "PLAYER_ACCOUNT";

    private GameObject explain_one;
    private GameObject explain_two;
    private GameObject explain_three;
    private GameObject explain_four;
    /// <summary>
    /// Index, 1 to 4, of the explanation page currently shown; nextExplain advances it and
    /// deExplain resets it to 1.
    /// </summary>
    private int i_num = 1;

    // 启动界面显示签到界面
    public bool startSign = false;

    public UILabel version;
    private UITexture Start_bg_Sprite;

    /// <summary>
    /// Static, so it keeps its value across scene loads. Start_Click sets it when loading begins
    /// and StartInit clears it, so repeated start clicks in between only show a loading alert.
    /// </summary>
    public static bool isStart = false;

    public Camera _camera;

    private GameObject BrivaNia;
    private bool isexplain_one = false;
    private bool isexplain_two = false;
    private bool isexplain_three = false;
    private bool isLogin = false;

    public UILabel btnText;

    /// <summary>
    /// Request to repeat when the network-error tips panel is confirmed; NetAnomaly overwrites it
    /// and RequestSever reads it.
    /// </summary>
    private SeverInfo.MsgType mRequesetType = SeverInfo.MsgType.READ_LEVEL;

    void Awake()
    {
        // Messages 16385 and 12289 and the version string event are routed to handlers here;
        // OnDestroy unregisters the same three.
        MsgDispatch.AddListener(16385, new Action<object>(SDKLoginSucess));
        MsgDispatch.AddListener(12289, new Action<object>(NetAnomaly));
        MsgDispatch.AddListener("AF_GetLocalVersion", new Action<object>(AF_GetLocalVersion));
        GameObject _AF_Recieve = GameObject.Find("AF_Recieve");
        // Only one AF_Recieve object is created: if one already exists in the scene, the search
        // finds it and no copy is added. RequestSever later looks it up by this name.
        if (_AF_Recieve == null)
        {
            GameObject newGO = Instantiate(mRecieve) as GameObject;
            newGO.name = "AF_Recieve";
        }

        Start_bg_Sprite = GameObject.Find("Start_bg_Sprite").GetComponent<UITexture>();
        Start_bg_Sprite.MakePixelPerfect();
        // The factor is the screen aspect divided by the 800:1280 design aspect. For 720x1280, wid
        // = 720/800*1280 = 1152 and the factor is 1152/1280 = 0.9; for 1080x2340 it is about 0.74.
        // A wider screen such as 1536x2048 gives 1.2, which is kept in mUIFactorOriginal, while
        // mUIFactor is clamped to 1 so the UI is only ever shrunk.
        float wid = Screen.width / 800f * 1280f;
        // 修正UIRoot
        myglobal.mUIFactor = wid / Screen.height;
        myglobal.mUIFactorOriginal = myglobal.mUIFactor;
        myglobal.mUIFactor = Mathf.Min(1, myglobal.mUIFactor);
        // Replaces the size MakePixelPerfect just set with a fixed scale.
        Start_bg_Sprite.transform.localScale = new Vector3(566f, 813.625f, 1f);
    }

    void Start()
    {
        myglobal.GLlogError("myglobal.mUIFactorOriginal ----- > " + myglobal.mUIFactorOriginal);
        myglobal.GLlogError("myglobal.mUIFactor ----- > " + myglobal.mUIFactor);

        // Only these two panels are scaled here; the rest are scaled in StartInit, which on first
        // login waits for the SDK login message.
        tipsPanel.transform.localScale = tipsPanel.transform.localScale * myglobal.mUIFactor;
        fitObjTip.transform.localScale = fitObjTip.transform.localScale * myglobal.mUIFactor;

        if (myglobal.openTest)
        {
        }
        if (myglobal.isSwitchAccount)
        {
            // The flag is cleared before switching so the switch runs once.
            myglobal.isSwitchAccount = false;
            Recieve.SwitchAccount();
        }
        // On first login StartInit is left to SDKLoginSucess, which runs when message 16385
        // arrives.
        if (!Recieve.isFirstLogin)
        {
            StartInit();
        }
        // This text may later be replaced by AF_GetLocalVersion when its message arrives.
        version.text = Recieve.getVersion();
    }

    void AF_GetLocalVersion(object param)
    {
        // The payload must be a string, or the cast throws.
        version.text = (string)param;
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(16385, new Action<object>(SDKLoginSucess));
        MsgDispatch.RemoveListener(12289, new Action<object>(NetAnomaly));
        MsgDispatch.RemoveListener("AF_GetLocalVersion", new Action<object>(AF_GetLocalVersion));
    }

    void OnGUI()
    {

    }

    void testSetName()
    {
        // Prefills the test account field with the last value OnTestClick saved, if there is one.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(name)))
        {
            testInput.text = PlayerPrefs.GetString(name);
        }
    }

    void OnTestClick()
    {
         // CheckAccount returns true for invalid input, so the request is abandoned after its
         // alert.
         if (CheckAccount())
        {
            return;
        }
        Recieve.account = testInput.text;
        PlayerPrefs.SetString(name, testInput.text);
        lifeCtrl.initflag = false;
        myglobal.debugTime = Time.realtimeSinceStartup;
        Debug.LogError("start_Scripts: Request Init Test!!!!!!!!!!!!!!!!!!!!!!!!!!");
        SeverInfo.MsgData msgData;
        msgData = new SeverInfo.MsgData();
        msgData.type = SeverInfo.MsgType.INIT_DATA;
        // Same INIT_DATA request as RequestInit, sent on channel 1 only after the account has been
        // stored.
        MsgDispatch.SendMsg(1, msgData, false);
    }

    /// <summary>
    /// Returns true, after showing a red alert, when the test account is empty or
    /// myglobal.ComperaWord flags it; returns false when it may be used.
    /// </summary>
    bool CheckAccount()
    {
        if (string.IsNullOrEmpty(testInput.text))
        {
            myglobal.Alert("[ff0000]帐号不能为空！", -185f, -145f, "zhadanNum");
            return true;
        }

        if (myglobal.ComperaWord(testInput.text))
        {
            myglobal.Alert("[ff0000]帐号不能包含非法字符，请重新输入！", -185f, -145f, "zhadanNum");
            return true;
        }
        return false;
    }

    void SDKLoginSucess(object param)
    {
        Debug.LogError("start_Scripts ------------------> SDKLoginSucess. isInitSuccess = " + myglobal.isInitSuccess);
        // The intro always plays; the init request is sent only if initialization has not already
        // succeeded.
        StartInit();
        if (!myglobal.isInitSuccess)
        {
            RequestInit();
        }
    }

    void StartInit()
    {
        // Scales are multiplied in place by mUIFactor, so each call compounds them on the same
        // objects.
        signLogicController.transform.localScale = signLogicController.transform.localScale * myglobal.mUIFactor;
        logo.transform.localScale = logo.transform.localScale * myglobal.mUIFactor;
        setButtonPanel.transform.localScale = setButtonPanel.transform.localScale * myglobal.mUIFactor;

        float _Aux = 0;
        // Picks a horizontal shift for the animation object by factor band: 0.95 gives -20, 0.85
        // gives -50 and 0.74 gives -70; a factor of 1, or one below 0.7, leaves it at 0.
        if (myglobal.mUIFactor < 1 && myglobal.mUIFactor >= 0.9f)
        {
            _Aux = -20;
        }
        else if (myglobal.mUIFactor < 0.9f && myglobal.mUIFactor >= 0.8f)
        {
            _Aux = -50;
        }
        else if (myglobal.mUIFactor < 0.8f && myglobal.mUIFactor >= 0.7f)
        {
            _Aux = -70;
        }

        animationObj.transform.localPosition = new Vector3(_Aux, 0, 0);
        animationObj.transform.localScale = animationObj.transform.localScale * myglobal.mUIFactor;

        // Fills myglobal.maxLevel and posList before the intro; writeXML later depends on
        // maxLevel.
        ParseXML();
        MainPanel.GetComponent<AudioSource>().Play();
        // Frees unreferenced assets, forces a garbage collection and keeps the screen from
        // sleeping.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Same single-instance check as AF_Recieve in Awake.
        if (GameObject.Find("notification") == null)
        {
            GameObject newGO = Instantiate(notification) as GameObject;
            newGO.name = "notification";
        }
        // Stops any tween still running on the settings panel before it is moved under the
        // Bottom_Left anchor and slid into place.
        iTween.Stop(setButtonPanel);
        GameObject go_Bottom_Left = GameObject.Find("Bottom_Left");
        setButtonPanel.transform.parent = go_Bottom_Left.transform;
        setButtonPanel.MoveTo("position", new Vector3(0, 0, -0.1f), "time", 1f);
        setButton.ScaleTo("scale", new Vector3(4.6f, 4.6f, 5f), "time", 1.5f, "EaseType", iTween.EaseType.linear, "LoopType", "pingPong");

        curtain.MoveTo("position", new Vector3(-272f, 609f, 38f), "time", 1.7f);
        logo.MoveTo("position", new Vector3(-269f, 427f, 38f), "time", 1.5f, "EaseType", "easeOutBounce");
        // _ContinueStartBtn enables this button's collider only when this grow finishes, 1.4 s
        // delay plus 0.2 s, and then starts its pulse.
        startButton.ScaleTo("scale", new Vector3(1.9f, 1.73f, 0.8f), "time", 0.2f, "delay", 1.4f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "_ContinueStartBtn", "oncompletetarget", base.gameObject);
        playerTex.ScaleTo("scale", new Vector3(243.6f, 253.4f, 1f), "time", 0.2f, "delay", 1f, "EaseType", iTween.EaseType.easeInQuart);
        ballTex.ScaleTo("scale", new Vector3(354f, 267f, 1), "time", 0.2f, "delay", 1f, "EaseType", iTween.EaseType.easeInQuart, "oncomplete", "BallEffect", "oncompletetarget", base.gameObject);

        // Resetting both flags lets the start button work again when this screen is shown again.
        startSign = false;
        isStart = false;
    }

    void _ContinueStartBtn()
    {
        startButton.GetComponent<Collider>().enabled = true;
        // Loops a pulse between the grown scale and this one.
        startButton.ScaleTo("scale", new Vector3(1.85f, 1.8f, 0.8f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine);
    }

    void BallEffect()
    {
        ballEffect.SetActive(true);
    }

    IEnumerator showSignIn()
    {
        // Shows the sign-in panel after a 5 s wait and marks it shown, so a later Start_Click
        // loads the level directly.
        yield return new WaitForSeconds(5f);
        signLogicController.showPanel();
        startSign = true;
    }

    void Start_Click()
    {
        // isStart blocks a second load while one is in progress.
        if (isStart)
        {
            myglobal.Alert("[ff0000]努力加载中！[-]", -185f, -145f, "zhadanNum");
            return;
        }
        // Without a successful init the click only alerts and requests init again; the player must
        // click again after it succeeds.
        if (!myglobal.isInitSuccess)
        {
            myglobal.Alert("[ff0000]初始化中！[-]", -185f, -145f, "zhadanNum");
            RequestInit();
            return;
        }
        isStart = true;
        myglobal.loadScenes = 1;
        myglobal.openNext_2 = true;
        Map_loading.waitSecond = 3;
        // While the sign-in panel has not yet been shown, here or as recorded in
        // SignLogicController.hasShow, the click goes to checkShowPanel instead of loading scene
        // index 3.
        if (!startSign && !SignLogicController.hasShow)
        {
            signLogicController.checkShowPanel();
        }
        else
        {
            Application.LoadLevelAsync(3);
        }
    }

    void RequestInit()
    {
        // Stores the time of the request in myglobal.debugTime.
        myglobal.debugTime = Time.realtimeSinceStartup;
        Debug.LogError("start_Scripts: Request Init!!!!!!!!!!!!!!!!!!!!!!!!!!");
        SeverInfo.MsgData msgData;
        msgData = new SeverInfo.MsgData();
        msgData.type = SeverInfo.MsgType.INIT_DATA;
        MsgDispatch.SendMsg(1, msgData, false);
    }

    void ParseXML()
    {
        string posData = string.Empty;
        // Expects a TextAsset at Resources/Data/planePos whose root element datas holds position
        // elements.
        TextAsset xmlFile = (TextAsset)Resources.Load("Data/planePos");
        if (xmlFile == null)
        {
            Debug.LogError("'" + "planePos" + "' failed to load the board file!");
        }
        StringReader sr = new StringReader(xmlFile.text);
        XmlDocument doc = new XmlDocument();
        // Turns off resolution of external resources while parsing.
        doc.XmlResolver = null;
        doc.Load(sr);
        XmlNode node = doc.SelectSingleNode("datas");
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            foreach (XmlNode xn in nodeList)
            {
                XmlElement xe = (XmlElement)xn;

                switch (xe.Name)
                {
                    case "position":
                        {
                            // maxLevel must be an integer attribute, or int.Parse throws.
                            myglobal.maxLevel = int.Parse(xe.GetAttribute("maxLevel"));
                            posData = xe.GetAttribute("data");
                            // Data is a list of "x,y;" pairs: "10,20;30,40;" splits into "10,20"
                            // and "30,40" and adds (10,20,0) and (30,40,0). Each entry needs two
                            // comma-separated numbers.
                            string[] valueArray = posData.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                            // The list is cleared first, so a repeated parse replaces the
                            // positions instead of appending to them.
                            if (myglobal.posList.Count > 0)
                            {
                                myglobal.posList.Clear();
                            }
                            for (int i = 0; i < valueArray.Length; i++)
                            {
                                if (valueArray[i] != string.Empty)
                                {
                                    string[] coords = valueArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    float _x = 0f;
                                    float _y = 0f;
                                    if (coords[0] != string.Empty) { _x = float.Parse(coords[0]); }
                                    if (coords[1] != string.Empty) { _y = float.Parse(coords[1]); }
                                    myglobal.posList.Add(new Vector3(_x, _y, 0));
                                }
                            }
                            break;
                        }
                }
            }
        }
    }

    void Set_Click()
    {
        if (SetClick)
        {
            // The collider stays off during the tween, so a second click cannot start the opposite
            // animation midway; setPanelShow or setPanelOut turns it back on.
            setButton.GetComponent<Collider>().enabled = false;
            SetPanel.ScaleTo("scale", new Vector3(334, 334, 1), "time", 0.4f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "setPanelShow", "oncompletetarget", base.gameObject);
            SetClick = false;
            SetSprite.SetActive(true);
        }
        else
        {
            setButton.GetComponent<Collider>().enabled = false;
            // Only explainButton's tween triggers setPanelOut; all three buttons use the same 0.2
            // s duration, so they finish together.
            soundButton.ScaleTo("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f);
            BrivaNiaButton.ScaleTo("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f);
            explainButton.ScaleTo("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f, "oncomplete", "setPanelOut", "oncompletetarget", base.gameObject);
            SetClick = true;
        }
    }

    void setPanelShow()
    {
        // Second half of opening: runs once SetPanel has grown, then re-enables the toggle and
        // pops the three buttons in.
        setButton.GetComponent<Collider>().enabled = true;
        soundButton.SetActive(true);
        explainButton.SetActive(true);
        BrivaNiaButton.SetActive(true);
        soundButton.ScaleTo("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "EaseType", iTween.EaseType.easeOutBounce);
        explainButton.ScaleTo("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "EaseType", iTween.EaseType.easeOutBounce);
        BrivaNiaButton.ScaleTo("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "EaseType", iTween.EaseType.easeOutBounce);
    }

    void setPanelOut()
    {
        setButton.GetComponent<Collider>().enabled = true;
        soundButton.SetActive(false);
        explainButton.SetActive(false);
        BrivaNiaButton.SetActive(false);
        // The panel shrinks back to 193 after the buttons are hidden, and setPanelOver then hides
        // SetSprite.
        SetPanel.ScaleTo("scale", new Vector3(193, 193, 1), "time", 0.4f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "setPanelOver", "oncompletetarget", base.gameObject);
    }

    void setPanelOver()
    {
        SetSprite.SetActive(false);
    }

    void sound_effect()
    {
        // Toggles global mute: any non-zero volume becomes 0 and 0 becomes 1, with the camera's
        // AudioSource and the button sprite kept in step.
        if (AudioListener.volume != 0)
        {
            soundButton_bg.spriteName = "soundOff";
            AudioListener.volume = 0;
            _camera.GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            soundButton_bg.spriteName = "soundOn";
            AudioListener.volume = 1;
            _camera.GetComponent<AudioSource>().volume = 1;
        }
    }

    void BrivaNia_Click()
    {
        // All five buttons stay disabled until Des_Brivania re-enables them.
        button_collider_false();
        BrivaNia = Instantiate(Resources.Load("BrivaNiaPanel")) as GameObject;
        BrivaNia.transform.parent = GameObject.Find("MainPanel").transform;
        // The panel starts 800 units above its target and slides down, with z moving from -300 to
        // -200.
        BrivaNia.transform.localPosition = new Vector3(0, 800, -300);
        BrivaNia.transform.localScale = new Vector3(1, 1, 1);
        BrivaNia.transform.localScale = BrivaNia.transform.localScale * myglobal.mUIFactor;
        BrivaNia.MoveTo("position", new Vector3(0, 0, -200), "time", 0.8f, "EaseType", iTween.EaseType.easeOutBack);
    }

    void Back_Brivania()
    {
        // Slides the panel back above the screen; Des_Brivania destroys it when the tween ends.
        BrivaNia.MoveTo("position", new Vector3(0, 800, -200), "time", 0.8f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "Des_Brivania", "oncompletetarget", base.gameObject);
    }

    void Des_Brivania()
    {
        button_collider_true();
        // The null check means a second call only re-enables the buttons and unloads assets.
        if (BrivaNia != null)
        {
            Destroy(BrivaNia);
            BrivaNia = null;
        }
        Resources.UnloadUnusedAssets();
    }

    public void button_collider_true()
    {
        setButton.GetComponent<Collider>().enabled = true;
        startButton.GetComponent<Collider>().enabled = true;
        soundButton.GetComponent<Collider>().enabled = true;
        explainButton.GetComponent<Collider>().enabled = true;
        BrivaNiaButton.GetComponent<Collider>().enabled = true;
    }

    public void button_collider_false()
    {
        setButton.GetComponent<Collider>().enabled = false;
        startButton.GetComponent<Collider>().enabled = false;
        soundButton.GetComponent<Collider>().enabled = false;
        explainButton.GetComponent<Collider>().enabled = false;
        BrivaNiaButton.GetComponent<Collider>().enabled = false;
    }

    void explain_Click()
    {
        // The buttons stay disabled until the fourth nextExplain click, and canSign stays false
        // until deExplain.
        button_collider_false();
        GameObject newGo = Instantiate(Resources.Load("explainPanel")) as GameObject;
        newGo.transform.parent = GameObject.Find("MainPanel").transform;
        // The panel starts offset by 2491.486 on x. Page one is then tweened to x -2491.47, the
        // same target each following page uses, while a page that is leaving goes to x 22.5.
        newGo.transform.localPosition = new Vector3(2491.486f, 0, -300);
        newGo.transform.localScale = new Vector3(1, 1, 1);
        explain_one = newGo.GetComponent<explainPanel>().Childone();
        explain_two = newGo.GetComponent<explainPanel>().Childtwo();
        explain_three = newGo.GetComponent<explainPanel>().Childthree();
        explain_four = newGo.GetComponent<explainPanel>().Childfour();
        explain_one.transform.localPosition = new Vector3(22.5f, -46.5f, -99f);
        explain_two.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);
        explain_three.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);
        explain_four.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);
        explain_one.MoveTo("position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
        ItemUIManager.canSign = false;
    }

    void nextExplain()
    {
        // Each click sends the current page to x 22.5, brings the next one toward x -2491.47 and
        // advances i_num; for example, with i_num 2 page two leaves, page three arrives and i_num
        // becomes 3.
        if (i_num == 1)
        {
            explain_one.MoveTo("position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            explain_two.MoveTo("position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            i_num = 2;
        }
        else if (i_num == 2)
        {
            explain_two.MoveTo("position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            explain_three.MoveTo("position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            i_num = 3;
        }
        else if (i_num == 3)
        {
            explain_three.MoveTo("position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            explain_four.MoveTo("position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            i_num = 4;
        }
        else
        {
            // On the fourth click page four leaves and deExplain runs when its tween ends; the
            // buttons are re-enabled immediately, without waiting for it.
            explain_four.MoveTo("position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear, "oncomplete", "deExplain", "oncompletetarget", base.gameObject);
            button_collider_true();
        }
    }

    void deExplain()
    {
        i_num = 1;
        ItemUIManager.canSign = true;
        // Finds the panel by the name Unity gives the instantiated explainPanel prefab, since
        // explain_Click kept no reference to it.
        Destroy(GameObject.Find("explainPanel(Clone)"));
        Resources.UnloadUnusedAssets();
    }

    void like_Click()
    {
        Share.OpenURL();
    }

    void Update()
    {
    }

    public void open_wenhao()
    {
        // Writes the file only when the PlayerPrefs flag equals 1; a missing key reads as 0.
        if (PlayerPrefs.GetInt("open_wenhao") == 1)
        {
            writeXML();
        }
    }

    void writeXML()
    {
        int i;
        string str_data = string.Empty;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.AppendChild(xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty));
        XmlElement xmldatas;
        XmlElement elem1 = null;
        xmldatas = xmlDoc.CreateElement("datas");
        xmlDoc.AppendChild(xmldatas);
        elem1 = xmlDoc.CreateElement("level_openWenhao");
        str_data = string.Empty;
        // One "0;" per level, so maxLevel 3 gives "0;0;0;"; maxLevel comes from ParseXML.
        for (i = 0; i < myglobal.maxLevel; i++)
        {
            str_data += "0;";
        }
        elem1.SetAttribute("data", str_data);
        xmldatas.AppendChild(elem1);
        // Each call overwrites level_openWenhao.txt under persistentDataPath.
        xmlDoc.Save(Application.persistentDataPath + "//level_openWenhao.txt");
    }

    public void GameCenterLogin()
    {
    }

    private void GCLoginFinish(int loginState)
    {
    }

    /// <summary>
    /// 网络异常
    /// </summary>
    /// <param name="param"></param>
    void NetAnomaly(object param)
    {
        // Null payloads are ignored; any other payload must be NetWorkAnomalyData, or the cast
        // throws.
        if (param == null)
        {
            return;
        }
        SeverInfo.NetWorkAnomalyData dataFromMesg = (SeverInfo.NetWorkAnomalyData)param;
        // Only panel type 1 is handled. An empty text or button text leaves the label's previous
        // value in place.
        if (dataFromMesg.panelType == 1)
        {
            if (!string.IsNullOrEmpty(dataFromMesg.text))
            {
                tipsText.text = dataFromMesg.text;
            }
            if (!string.IsNullOrEmpty(dataFromMesg.btnText))
            {
                btnText.text = dataFromMesg.btnText;
            }
            // Remembered so that tips_sure can repeat this request.
            mRequesetType = dataFromMesg.requestType;
            tipsPanel.SetActive(true);
        }
    }

    void tips_back()
    {
        // Closes the panel without retrying.
        tipsPanel.SetActive(false);
    }

    void tips_sure()
    {
        tipsPanel.SetActive(false);
        RequestSever();
    }

    private void RequestSever()
    {
        // Request types other than these three do nothing.
        if (mRequesetType == SeverInfo.MsgType.INIT_DATA)
        {
            RequestInit();
        }
        else if (mRequesetType == SeverInfo.MsgType.EVERYDAY_SIGN)
        {
            signLogicController.signInOfPlayer();
        }
        else if (mRequesetType == SeverInfo.MsgType.READ_LEVEL)
        {
            // Relies on the AF_Recieve object that Awake makes sure exists.
            GameObject afRecieve = GameObject.Find("AF_Recieve");
            afRecieve.GetComponent<Recieve>().StartInit();
        }
    }
}
