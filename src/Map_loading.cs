/*
 * Fades in a loading panel and starts the scene change. Start drops the references in a local
 * array of all loaded objects, unloads unused assets and forces a garbage collection. Update
 * raises the panel alpha by 0.1 every 0.05 s until it is opaque, and loading() begins loading
 * myglobal.loadScenes asynchronously.
 */
using UnityEngine;
using System.Collections;

public class Map_loading : MonoBehaviour {

    AsyncOperation async;
    public UIPanel loadingPanel;
    float _time;
    float s_time;

    bool in_;
    bool out_;
    public static int waitSecond=1;

    void Start() {
        Object[] objs = Resources.FindObjectsOfTypeAll<Object>();
        for (int i = 0; i < objs.Length; ++i)
        {
            objs[i] = null;
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        StartCoroutine(wait());
        waitSecond = 1;
    }

    // Update is called once per frame
    void Update()
    {
        _time += Time.deltaTime;
        if (_time >= 0.05f && loadingPanel.alpha < 1f && !in_)
        {
            loadingPanel.alpha += 0.1f;
            _time = 0f;
        }

    }

    IEnumerator wait() {

        yield return new WaitForSeconds(waitSecond);
        async = Application.LoadLevelAsync(myglobal.loadScenes);
    }

    public void loading() {

        async = Application.LoadLevelAsync(myglobal.loadScenes);  
    }
	
}
