/*
 * Loading screen. Awake starts two coroutines side by side: one loads assets, the other eases a
 * progress bar toward loadValue / 10. The loading coroutine async-loads trail prefabs 2001 to 2009
 * into tailingDic and hands the two background music clips to SoundManager. It then instantiates
 * the Battle, Hall, GetAward and GameWorld prefabs and calls GameManage.init. Each trail and clip
 * adds 0.5, for 5.5 in all. loadValue then jumps to 8, after which Update keeps raising it so the
 * bar can fill. The loading object deactivates itself once the bar is full.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other code can reach this component, for example to read tailingDic.
    /// </summary>
    public static LoadingManage Manage = null;
    [SerializeField, Tooltip("UI根目录")] Transform content;
    /// <summary>
    /// Keyed by trail id 2001 to 2009; a value is null if the asset at that path is not a
    /// GameObject.
    /// </summary>
    public Dictionary<int, GameObject> tailingDic;

    [SerializeField, Tooltip("进度条")]
    UnityEngine.UI.Image progressBar;

    float loadValue;

    private void Awake()
    {
        Manage = this;
        StartCoroutine(loadGame());
        StartCoroutine(init());
    }

    IEnumerator init()
    {
        //加载拖尾
        tailingDic = new Dictionary<int, GameObject>();
        for (int i = 2001; i <= 2009; i++)
        {
            string path = string.Format("Role/Tailing/Tailing_{0:D}",i);
            ResourceRequest tailingRequest = Resources.LoadAsync<GameObject>(path);
            yield return tailingRequest;
            // Add throws on a duplicate key; each id is added once per init run.
            tailingDic.Add(i,tailingRequest.asset as GameObject);
            loadValue += 0.5f;
        }
        //加载背景音乐
        ResourceRequest clipRequest = Resources.LoadAsync(string.Format("Sound/{0:D}", (int)SoundClip.GameStart));
        yield return clipRequest;
        SoundManager.Manage.loadGameSceneBGM((int)SoundClip.GameStart, clipRequest.asset as AudioClip);
        loadValue += 0.5f;
        clipRequest = Resources.LoadAsync(string.Format("Sound/{0:D}", (int)SoundClip.GameScene));
        yield return clipRequest;
        SoundManager.Manage.loadGameSceneBGM((int)SoundClip.GameScene, clipRequest.asset as AudioClip);
        loadValue += 0.5f;

        //UI面板加载
        GameObject go = null;
        go = Resources.Load<GameObject>("Prefabs/BattleUI");
        go = GameObject.Instantiate(go);
        go.name = "Battle";
        go.transform.SetParent(content, false);
        go = Resources.Load<GameObject>("Prefabs/Hall");
        go = GameObject.Instantiate(go);
        go.name = "Hall";
        go.transform.SetParent(content, false);
        go = Resources.Load<GameObject>("Prefabs/GetAward");
        go = GameObject.Instantiate(go);
        go.transform.SetParent(content, false);
        go = Resources.Load<GameObject>("Prefabs/GameWorld");
        go = GameObject.Instantiate(go);

        // Runs after Hall is instantiated, so HallUIManage's Awake has already subscribed to
        // HallInit when init triggers it.
        SingleClass<GameManage>.Instance.init();
        yield return new WaitForEndOfFrame();
        // Jumps past the 5.5 reached so far; Update then adds real time from here.
        loadValue = 8;
    }

    IEnumerator loadGame()
    {
        while (progressBar.fillAmount < 1.0f)
        {
            float progress = loadValue / 10.0f;
            // Each frame closes a deltaTime fraction of the gap, so fillAmount only reaches 1 once
            // loadValue passes 10: at 12 the target is 1.2, the Lerp can overshoot 1 and the clamp
            // below pins it to 1, which ends the loop.
            progressBar.fillAmount= Mathf.Lerp(progressBar.fillAmount, progress, Time.deltaTime);
            progressBar.fillAmount = Mathf.Clamp01(progressBar.fillAmount);
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }
    
    private void Update()
    {
        if(loadValue >= 8)
        {
            // Grows by about 1 per second once loading has finished, pushing the bar target beyond
            // 1.
            loadValue += Time.deltaTime;
        }
    }
}
