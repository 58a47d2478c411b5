/*
 * Runs the panel shown when the player runs out of moves. It registers for
 * "MoveOver_addMoveCallback" on wake and removes the listener on destroy, finds the game
 * controller and board on start, hides the ad button when isAddMoveWithMoveOver is set, and fills
 * the score and goal rows by level style. Buying moves sends a props-deduct message, and watching
 * an ad calls Recieve.WatchAdvert. The callback message adds moves through the controller, and
 * buyFailure and outBuy restore the buttons afterwards.
 */
using UnityEngine;

public class MoveOverPanel : MonoBehaviour {
    public GameObject ContinueButton;
    public GameObject stopGameButton;
    public GameObject watchAdvertButton;
	public UILabel ScoreLabel;
    public GameObject ScoreExplain;
    public UILabel OneLabel;
    public UISprite OneExplain;
    public UILabel TwoLabel;
    public UISprite TwoExplain;
    GameController1 gameController;
    Board board;

    public GameObject buyLoading;//购买loading界面
    public GameObject buyPromp;//购买提示界面
    public GameObject notNetwork;//无网络提示

	void Awake () {
        // Added in Awake and removed in OnDestroy, so the listener lasts exactly as long as the
        // panel; the handler uses gameController, which is only set in Start.
        AFEngine.MsgDispatch.AddListener("MoveOver_addMoveCallback", AddMoveMsg);	
	}
	
	void Start () {
        transform.localScale *= myglobal.mUIFactor;

        gameController = GameObject.Find("Game").GetComponent<GameController1>();
        board = GameObject.Find("board01").GetComponent<Board>();
        // Messages from stopGameButton go to the Game object, so its handler runs on
        // GameController1 rather than on this panel.
        stopGameButton.GetComponent<UIButtonMessage>().target = gameController.gameObject;
        // The ad option is shown only while isAddMoveWithMoveOver is false.
        watchAdvertButton.SetActive(!gameController.isAddMoveWithMoveOver);
        Conditional();
	}
	
	void Update () {
	
	}
void OnDestroy() {

    AFEngine.MsgDispatch.RemoveListener("MoveOver_addMoveCallback", AddMoveMsg);

    }
//AddMove
    void AddMoveMsg(object nparam)
    {
        gameController.addMoveToAdvert();
    }
    void Conditional() {
        ScoreExplain.transform.localPosition = new Vector3(-73.46f, 112f, -2f);
        ScoreLabel.transform.localPosition = new Vector3(-51f, 112f, -2f);
        switch (Board.levelStyle)
        {
            case LevelType.steppass:
                // steppass shows only the score row and hides both goal rows.
                ScoreLabel.text =
                    ScoresManager.CurrentPoints.ToString()
                    + "/" + Board.targetScore[0].ToString();
                OneLabel.SetActive(false);
                OneExplain.SetActive(false);
                TwoLabel.SetActive(false);
                TwoExplain.SetActive(false);
                break;
            case LevelType.deletepass:
            case LevelType.occupationpass:
                int rows = Board.rows;
                int columns = Board.columns;
                // Kept local, so each build of the panel counts the remaining ice cells across
                // gdesc[column, row] from zero.
                int _IceNum=0;

                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        if (Board.gdesc[c, r] == GemDesc.ICE || Board.gdesc[c, r] == GemDesc.ICE2 || Board.gdesc[c, r] == GemDesc.ICE3)
                        {
                            _IceNum++;
                        }
                    }
                }
               
                ScoreLabel.text =
                        ScoresManager.CurrentPoints.ToString()
                            + "/" + Board.targetScore[0].ToString();
                OneLabel.transform.localPosition = new Vector3(-4.9f,76f,-2f);
                OneExplain.transform.localPosition = new Vector3(-34.35f,76f,-2f);
                // Cleared ice is total minus remaining, e.g. 20 total with 5 left shows 15/20.
                OneLabel.text = (board.IceNum - _IceNum).ToString()
                    + "/" + board.IceNum.ToString();
                OneExplain.spriteName = "bing2";
                TwoLabel.SetActive(false);
                TwoExplain.SetActive(false);
                break;
            case LevelType.collectpass:
            case LevelType.getworm:
                ScoreLabel.text = 
                    ScoresManager.CurrentPoints.ToString()
                    + "/" + Board.targetScore[0].ToString();
                // Collected count is start minus remaining, passed as the first argument of
                // hex_oneStr; getworm only replaces the default icon set here.
                OneLabel.text = string.Format(board.hex_oneStr,board.hexapod_one_start-board.hexapod_oneNum);
                OneExplain.spriteName = "teshu3";
                if (Board.levelStyle == LevelType.getworm)
                {
                    OneExplain.spriteName = "langtou";
                }

                // With a second collection goal, both rows sit side by side; otherwise row one
                // moves to the centred spot and row two is hidden.
                if (board.hexapod_two_start != 0)
                {
                    OneLabel.transform.localPosition= new Vector3(-45.3f,77f,-2f);
                    OneExplain.transform.localPosition = new Vector3(-73.46f, 76f, -2f);
                    TwoLabel.transform.localPosition= new Vector3(62f, 76f, -2f);
                    TwoExplain.transform.localPosition=new Vector3(33.37f,76f,-2f);

                    TwoLabel.text = string.Format(board.hex_twoStr, board.hexapod_two_start - board.hexapod_twoNum);
                    TwoExplain.spriteName = "teshu1";
                }
                else {
                    OneLabel.transform.localPosition=new Vector3(-4.9f,76f,-2f);
                    OneExplain.transform.localPosition = new Vector3(-34.35f, 76f, -2f);
                    TwoLabel.SetActive(false);
                    TwoExplain.SetActive(false);
                }
                break;
        }
    }
    /// <summary>
    /// 购买步数
    /// </summary>
    void PrompaddMoveNum() {
        if (PlayerPrefs.GetInt("addMove_num") > 0)
        {
            buyLoading.SetActive(true);
            ContinueButton.SetActive(false);
        }
        SeverInfo.MsgData msgDat;
        msgDat = new SeverInfo.MsgData();
        msgDat.type = SeverInfo.MsgType.PROPS_DEDUCT;
        msgDat.props_id = 2101706;
        msgDat.num = 1;
        msgDat.msg = 2101706;
        AFEngine.MsgDispatch.SendMsg(1, msgDat, false);
    }

    void awardAddMoveNum()
    {
        Recieve.WatchAdvert("MoveOver_addMove");
    }
    /// <summary>
    /// 购买失败回调方法
    /// </summary>
    public void buyFailure() {
        ContinueButton.GetComponent<Collider>().enabled = true;
        stopGameButton.GetComponent<Collider>().enabled = true;
        buyLoading.SetActive(false);
        buyPromp.SetActive(true);
        ContinueButton.SetActive(true);
    }
    public void outBuy() {
        ContinueButton.GetComponent<Collider>().enabled = true;
        stopGameButton.GetComponent<Collider>().enabled = true;
        buyLoading.SetActive(false);
        ContinueButton.SetActive(true);
    }

}
