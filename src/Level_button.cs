/*
 * Sets up one level button on the map and starts that level when tapped. init compares the
 * button's board number with the player's current level to choose the background, the collider and
 * the open state. It loads the level's three target scores from its XML resource into
 * myglobal.targetScore when they are not already cached, and picks the star sprite from the stored
 * best score. Board number 0 is a button with no label or stars; tapping it starts the player's
 * current level.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;

public class Level_button : MonoBehaviour {

    public Transform Numlabel;

    public Transform Bg;
    Vector3 _Vector;
    int boardNumber;
    public GameObject star;
    GameController _GameController;
    /// <summary>
    /// True for levels at or below the current level, which are the ones with an enabled collider.
    /// </summary>
    public bool isopen;

    /// <summary>
    /// ChangeBg runs first and parses the XML for the current level, so the targetScore lookup
    /// below finds that entry already cached.
    /// </summary>
    public void init(int _boardNumber,int curNumber) {  
        ChangeBg(_boardNumber, curNumber);

        boardNumber = _boardNumber;
        _GameController = GameObject.Find("GameController").GetComponent<GameController>();
        if (_boardNumber != 0)
        {
            Numlabel.GetComponent<UILabel>().text = _boardNumber.ToString();
            // The best score is stored under the board number as the key; a missing key reads as
            // 0.
            int maxScore = PlayerPrefs.GetInt(_boardNumber.ToString());
            if (!myglobal.targetScore.ContainsKey(_boardNumber))
            {
                parsexml(_boardNumber);
            }
            // The highest threshold is checked first: with targets 1000;2000;3000, a best of 2500
            // gets "xing03" and a best of 500 hides the star.
            if (maxScore >= myglobal.targetScore[_boardNumber][2])
            {
                star.SetActive(true);
                star.GetComponent<UISprite>().spriteName = "xing04";
            }
            else if (maxScore >= myglobal.targetScore[_boardNumber][1])
            {
                star.SetActive(true);
                star.GetComponent<UISprite>().spriteName = "xing03";
            }
            else if (maxScore >= myglobal.targetScore[_boardNumber][0])
            {
                star.SetActive(true);
                star.GetComponent<UISprite>().spriteName = "xing02";
            }
            else {
                star.SetActive(false);
            }
        }
        else {
            Numlabel.GetComponent<UILabel>().text = string.Empty;
            star.SetActive(false);
        }
        // posList gives the map position for every board number, including 0; z is fixed at -25
        // for all buttons.
        _Vector = myglobal.posList[_boardNumber];
        gameObject.transform.localPosition = new Vector3(_Vector.x, _Vector.y, -25f);

        string str=new System.Diagnostics.StackTrace().ToString();
    }

    void OnClick() {

        // Taps are ignored during multi-touch or while the controller's isClick flag is set; the
        // flag is set before the level starts, so a second tap can't start another level.
        if (Input.touchCount > 1 || _GameController.isClick) {
            return;
        }
        _GameController.isClick = true;
        int level = boardNumber;
        if (level == 0) {
            if (PlayerPrefs.HasKey("player_now"))
            {
                int playerNow = PlayerPrefs.GetInt("player_now");
                // A stored value of 0 and a missing key both fall back to level 1.
                level = playerNow == 0 ? 1 : playerNow;
            }
            else {
                level = 1;
            }
        }
        
        _GameController.Levels(level);
    }

    void ChangeBg(int _boardNumber, int curNumber)
    {
        // A curNumber of 0 is treated as 1, so on a fresh save level 1 is the current level and
        // every higher level is locked.
        if(curNumber==0)
        {
            curNumber++;
        }
        if (_boardNumber < curNumber)
        {
            Bg.GetComponent<UISprite>().spriteName = "01";
            if (_boardNumber == 0)
            {
                Bg.GetComponent<UISprite>().spriteName = "00";
            }
            transform.GetComponent<BoxCollider>().enabled = true;
            isopen = true;
        }
        else if (_boardNumber == curNumber)
        {
            Bg.GetComponent<UISprite>().spriteName = "002";
            parsexml(_boardNumber);
            if (PlayerPrefs.GetInt("LevelOK") >= myglobal.maxLevel && PlayerPrefs.GetInt(myglobal.maxLevel.ToString()) >= myglobal.targetScore[_boardNumber][0])
            {
                Bg.GetComponent<UISprite>().spriteName = "01";
            }
            transform.GetComponent<BoxCollider>().enabled = true;
            isopen = true;
        }
        else
        {
            Bg.GetComponent<UISprite>().spriteName = "001";
            transform.GetComponent<BoxCollider>().enabled = false;
            isopen = false;
        }
    }

    /// <summary>
    /// Reads Resources/Data/&lt;board&gt; as XML and takes the targetscore attribute of each
    /// "level" child of the "datas" root. The attribute is split on ';' with empty parts dropped,
    /// and the first three parts are cached as ints, e.g. "500;1000;1500" becomes [500, 1000,
    /// 1500]. Only the first entry per board is kept. Fewer than three parts, or parts that aren't
    /// numbers, throw from indexing or int.Parse.
    /// </summary>
    void parsexml(int boardNumber)
    {
        int[] list = new int[3];
        string sharedComboToken = string.Empty;
        string[] scoreParts;
        TextAsset textAsset = (TextAsset)Resources.Load("Data/" + boardNumber.ToString());
        if (textAsset == null)
        {
            Debug.LogError("Failed to load the board file!");
        }

        StringReader sreader = new StringReader(textAsset.text);
        XmlDocument doc = new XmlDocument();
        // With no resolver set, the XmlDocument does not fetch external DTDs or entities while
        // loading.
        doc.XmlResolver = null;

        doc.Load(sreader);

        XmlNode rootNode = doc.SelectSingleNode("datas");
        if (rootNode != null)
        {
            XmlNodeList nodeRoot = rootNode.ChildNodes;

            foreach (XmlNode node in nodeRoot)
            {
                XmlElement element = (XmlElement)node;
                switch (element.Name)
                {
                    case "level":
                        list = new int[3];
                        string score = element.GetAttribute("targetscore");
                        scoreParts = score.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        list[0] = int.Parse(scoreParts[0]);
                        list[1] = int.Parse(scoreParts[1]);
                        list[2] = int.Parse(scoreParts[2]);
                        if (!myglobal.targetScore.ContainsKey(boardNumber))
                        {
                            myglobal.targetScore.Add(boardNumber, list);
                        }
                        break;
                }
            }

        }
        textAsset = null;
        sreader = null;
    }

    Transform FindChild(string childName)
    {
        Transform[] childs = this.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform child in childs)
        {
            if (child.gameObject.name == childName)
            {
                return child;
            }
        }

        return null;
    }
}
