/*
 * Runs the quit confirmation panel. Start scales it by the UI factor, stores it in a static field,
 * shows the board number and title sprite, plays its audio, slides it in with an overshoot ease
 * and pulses both buttons. The static Move_outPanel slides the stored panel up out of view, and
 * des destroys it when that tween finishes.
 */
using UnityEngine;

public class OutPanel : MonoBehaviour {

    /// <summary>
    /// Static so Move_outPanel can reach the panel without an instance; a panel must have run Start
    /// and not yet been destroyed.
    /// </summary>
    static GameObject outPanel;
    public UISprite levelSprite;
    public GameObject back_Game;
    public GameObject OKout;
    public GameObject Level_num;

	// Use this for initialization
	void Start () {
        transform.localScale *= myglobal.mUIFactor;
        outPanel = this.gameObject;
        Level_num.GetComponent<UILabel>().text = myglobal.loadBoardNum.ToString();
        level_sprite();
        outPanel.GetComponent<AudioSource>().Play();
        GSTweenExtends.MoveTo(outPanel, "position", new Vector3(68.54f, 54f, -48f), "time", 0.4f, "EaseType", iTween.EaseType.easeOutBack);
        GSTweenExtends.ScaleTo(back_Game, "scale", new Vector3(0.74f, 0.81f, 1), "time", 1.6f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear);
        GSTweenExtends.ScaleTo(OKout, "scale", new Vector3(0.74f, 0.81f, 1), "time", 1.6f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear);

    }


    /// <summary>
    /// Uses the same board-number ranges as the lose panel, e.g. board 60 gets "zi005", but with a
    /// larger size and its own position.
    /// </summary>
    void level_sprite()
    {
        int boardNum = myglobal.loadBoardNum;
        if (boardNum < 12)
        {
            levelSprite.spriteName = "zi001";
        }
        else if (boardNum > 11 && boardNum < 21)
        {
            levelSprite.spriteName = "zi002";
        }
        else if (boardNum > 20 && boardNum < 36)
        {
            levelSprite.spriteName = "zi003";
        }
        else if (boardNum > 35 && boardNum < 51)
        {
            levelSprite.spriteName = "zi004";
        }
        else if (boardNum > 50 && boardNum < 66)
        {
            levelSprite.spriteName = "zi005";
        }
        else if (boardNum > 65 && boardNum < 81)
        {
            levelSprite.spriteName = "zi006";
        }
        else if (boardNum > 80 && boardNum < 96)
        {
            levelSprite.spriteName = "zi007";
        }
        else if (boardNum > 95)
        {
            levelSprite.spriteName = "zi008";
        }
        levelSprite.transform.localScale = new Vector3(170f, 42f, 1f);
        levelSprite.transform.localPosition = new Vector3(26f, 138f, -0.85f);
    }

    public static void Move_outPanel() {
        // The oncomplete callback runs des on the panel itself once the 0.4 s move ends, which
        // destroys the panel and clears the static reference.
        GSTweenExtends.MoveTo(outPanel, "position", new Vector3(68.54f, 795f, -48f), "time", 0.4f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "des", "oncompletetarget", outPanel);
    }

    void des() {
        Destroy(outPanel);
        outPanel=null;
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
