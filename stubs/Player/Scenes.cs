// Stand-in for the Unity player's scenes (not authored scenes): each scene is a short recipe that
// makes the objects the game's files look up by name, the components the scene holds, and the
// inspector references the files read. Art is a blank placeholder: a named object.
using System.Linq;
using System.Reflection;
using UnityEngine;

/// The scene's wiring of a prefab's button (a button message or a GSUIClick): when the clone starts,
/// its message goes to the active object whose component has the method the button sends.
public class SceneTarget : MonoBehaviour
{
	void Start()
	{
		GSUIClick c = GetComponent<GSUIClick>();
		UIButtonMessage m = c == null ? GetComponent<UIButtonMessage>() : null;
		string fn = c != null ? c.MethodName : m.functionName;
		// The target is looked up when the clone starts, as the first behaviour found whose type
		// has the method, public or not, whereas a Unity prefab keeps the reference set in the
		// inspector; when several behaviours have the method, the first found wins, and when none
		// has it the button keeps its null target.
		MonoBehaviour owner = FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(fn,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
		if (owner == null) return;
		if (c != null) c.target = owner.gameObject;
		else m.target = owner.gameObject;
	}
}

public static partial class Scenes
{
	public static void Register()
	{
		Engine.SceneBuilder = Build;
		Engine.Prefabs["explainPanel"] = ExplainPanel;
		Engine.Prefabs["Level_button"] = LevelButton;
		Engine.Prefabs["overTimePanel"] = OverTimePanel;
		Engine.Prefabs["_storePanel"] = StorePanel;
		Engine.Prefabs["Store"] = Store;
		Engine.Prefabs["BrivaNiaPanel"] = () => Prefab("BrivaNiaPanel", g => SceneButton("backButton", g, "Back_Brivania"));
		Engine.Prefabs["TimePanel"] = () => Prefab("TimePanel", g => SceneButton("closeButton", g, "Out_TimePanel"));
	}

	static void Build(int index)
	{
		switch (index)
		{
			case 0: StartScene(); break;
			case 1: MapScene(); break;
			case 2: GameScene(); break;
			case 3: LoadingScene(); break;
		}
	}

	// ---------- helpers ----------

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		if (!active) g.SetActive(false);
		return g;
	}

	/// A button that, when clicked, sends FN to TARGET, as the UI kit's button message does.
	static GameObject Button(string name, GameObject parent, GameObject target, string fn, bool active = true)
	{
		GameObject g = Obj(name, parent, active);
		g.AddComponent<BoxCollider>();
		UIButtonMessage m = g.AddComponent<UIButtonMessage>();
		m.target = target;
		m.functionName = fn;
		return g;
	}

	/// A prefab's button: each clone sends FN to the object of the scene it is shown in that answers FN.
	static GameObject SceneButton(string name, GameObject parent, string fn)
	{
		GameObject g = Button(name, parent, null, fn);
		g.AddComponent<SceneTarget>();
		return g;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	static UISprite Sprite(string name, GameObject parent, string sprite, bool active = true)
	{
		UISprite s = Obj(name, parent, active).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	static Camera MainCamera()
	{
		GameObject g = Obj("Camera");
		g.tag = "MainCamera";
		g.AddComponent<AudioSource>();
		Camera c = g.AddComponent<Camera>();
		c.orthographicSize = 1f;
		return c;
	}

	static GameObject Prefab(string name, System.Action<GameObject> fill = null)
	{
		return Engine.BuildPrefab(() => { GameObject g = new GameObject(name); if (fill != null) fill(g); return g; });
	}

	// ---------- scene 0: the start screen ----------

	static void StartScene()
	{
		Camera cam = MainCamera();
		GameObject main = Obj("MainPanel");
		main.AddComponent<AudioSource>();
		start_Scripts s = main.AddComponent<start_Scripts>();
		s._camera = cam;
		s.MainPanel = main;
		Obj("Start_bg_Sprite", main).AddComponent<UITexture>();
		s.curtain = Obj("curtain", main);
		s.logo = Obj("logo", main);
		s.animationObj = Obj("animationObj", main);
		s.playerTex = Obj("playerTex", s.animationObj);
		s.ballTex = Obj("ballTex", s.animationObj);
		s.ballEffect = Obj("ballEffect", s.animationObj, false);
		s.startButton = Button("startButton", main, main, "Start_Click");
		s.startButton.GetComponent<Collider>().enabled = false;
		s.setButtonPanel = Obj("setButtonPanel", main);
		s.setButton = Button("setButton", s.setButtonPanel, main, "Set_Click");
		s.SetPanel = Obj("SetPanel", s.setButtonPanel);
		s.SetPanel.transform.localScale = new Vector3(193, 193, 1);
		s.SetSprite = Obj("SetSprite", s.SetPanel, false);
		s.soundButton = Button("soundButton", s.SetPanel, main, "sound_effect", false);
		s.soundButton_bg = Sprite("soundButton_bg", s.soundButton, "soundOn");
		s.explainButton = Button("explainButton", s.SetPanel, main, "explain_Click", false);
		s.explainButton_bg = Sprite("explainButton_bg", s.explainButton, "explain").gameObject;
		s.BrivaNiaButton = Button("BrivaNiaButton", s.SetPanel, main, "BrivaNia_Click", false);
		Button("likeButton", main, main, "like_Click");
		Obj("Bottom_Left", main);

		GameObject sign = Obj("SignPanel", main, false);
		s.signLogicController = sign.AddComponent<SignLogicController>();
		s.signLogicController.goldLabel = Label("gold", sign);
		Button("signButton", sign, sign, "signInOfPlayer");
		Button("signClose", sign, sign, "closePanel");

		s.tipsPanel = Obj("tipsPanel", main, false);
		s.tipsText = Label("tipsText", s.tipsPanel, "网络异常");
		s.btnText = Label("btnText", Button("tipsSure", s.tipsPanel, main, "tips_sure"), "确定");
		Button("tipsBack", s.tipsPanel, main, "tips_back");
		s.fitObjTip = Obj("fitObjTip", main);

		s.testObj = Obj("testObj", main);
		s.testInput = Obj("testInput", s.testObj).AddComponent<UIInput>();
		Button("testLogin", s.testObj, main, "OnTestClick");
		s.version = Label("version", main);
		s.loginWindow = Obj("loginWindow", main);
		s.loadingPanel = Obj("loadingPanel", main, false);
		s.loading = Obj("loading", main, false);
		s.shareObj = Obj("shareObj", main, false);

		Obj("InitPlayerPrefsData").AddComponent<InitPlayerPrefsData>();
		GameObject subLevels = Obj("SubLevels", main);
		subLevels.AddComponent<UIGrid>().maxPerLine = 5;
		subLevels.AddComponent<SubLevelCreator>().Prefab = Prefab("SubLevel", g =>
		{
			g.AddComponent<BoxCollider>();
			g.AddComponent<GSUIClick>();
			Sprite("icon", g, "");
		});
		s.mRecieve = Prefab("AF_Recieve", g => { g.AddComponent<Recieve>(); g.AddComponent<AdvertismentCtrl>(); });
		s.notification = Prefab("notification");
	}

	static GameObject ExplainPanel()
	{
		GameObject g = new GameObject("explainPanel");
		explainPanel e = g.AddComponent<explainPanel>();
		string[] names = { "one", "two", "three", "four" };
		for (int i = 0; i < 4; i++)
		{
			e.pages[i] = Obj(names[i], g);
			SceneButton("nextButton", e.pages[i], "nextExplain");
		}
		return g;
	}

	// ---------- scene 3: loading ----------

	static void LoadingScene()
	{
		MainCamera();
		GameObject panel = Obj("LoadingPanel");
		UIPanel p = panel.AddComponent<UIPanel>();
		p.alpha = 0f;
		Map_loading m = panel.AddComponent<Map_loading>();
		m.loadingPanel = p;
		Label("loadingLabel", panel, "Loading...");
	}

}
