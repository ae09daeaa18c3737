/*
 * Runs the stage-result sequence each time this object is enabled. It clears leftover play
 * objects, waits startWaitSec and starts the result display with the remaining time. From there a
 * step value in nResultStep, advanced by coroutines, Update and the ad-close callback, decides
 * what follows. A normal stage waits for a tap, shows an interstitial ad, fades out, advances the
 * stage id and activates gameTermObj, or changes to Title when the ending is next. On an ending
 * stage a tap fades out and plays the ADV scene, whose unload changes to Title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameResult : MonoBehaviour {
    public GameObject gameTermObj = null;
    public GameObject resultObj = null;
    public GameObject timerObj = null;
    public GameObject ballLandingObj = null;

    [SerializeField] private FlipperButton flipperButton = null;

    GameTerm gameTerm;                  //ゲーム終了
    StageResultManager resultMgr;       //ステージリザルト
    StageTimer stageTimer;

    /// <summary>
    /// Steps in use: 0 idle, 1 waiting for a tap before the ad, 2 ad showing, 3 ad closed, 4
    /// after-ad teardown running, 10 waiting for a tap on an ending stage, 11 ending running.
    /// </summary>
    int nResultStep;
    /// <summary>
    /// True from the start of IEPlayAdv until the ADV scene has unloaded.
    /// </summary>
    bool isAdvPlay;

    [SerializeField]
    float startWaitSec = 0.5f;

    /// <summary>
    /// These fixed values are passed as the two ADV arguments in IEPlayAdv.
    /// </summary>
    int stageId = 7;
    int areaId = 5;

    void OnEnable() {
        StartCoroutine(StartInit());
    }

    IEnumerator StartInit () {
        //ソーシャル
        if (GlobalSingleton<SocialManager>.Instance.IsGoogleLogin())
        {
            // Reports with a 1-based world and area, and only when signed in to Google.
            GlobalSingleton<SocialManager>.Instance.Achevement(UserData.PlayCharaInfo.CharaId, GameSystem.instance.GetWorldId()+1, GameSystem.instance.GetAreaId()+1);
        }

        // Reset so that Update does nothing until the result display ends.
        nResultStep = 0;

        flipperButton.FlipperButtonDisable();

        DeleteObjects();
        ballLandingObj.SetActive(false);

        yield return new WaitForSeconds( startWaitSec );

        gameTerm = gameTermObj.GetComponent<GameTerm>();
        gameTerm.SetExitGame(false);
        stageTimer = timerObj.GetComponent<StageTimer>();
        float remainTime = stageTimer.GetRemainTime();
        int playerNum = GameSystem.instance.GetPlayerNum(0);

        resultMgr = resultObj.GetComponent<StageResultManager>();

        resultMgr.StartResult(remainTime,playerNum+1);

        AudioManager.playBgm("BGM16",true);

        // Ending stages lead to step 10; other stages lead to step 1.
        if( GameSystem.instance.flgNextEnding ) {
          StartCoroutine(UpdateIEBeforeAds( 10 ));
        } else {
          StartCoroutine(UpdateIEBeforeAds( 1 ));
        }
    }

    /// <summary>
    /// Waits for the result display to end, then does the same teardown as UpdateIEAfterAds,
    /// without the score report.
    /// </summary>
    IEnumerator UpdateIE () {
        while( true ){
            if( resultMgr.isEnd() ) {
                break;
            }
            yield return null;
        }

        resultMgr.EndResult();

        //リザが終わったらフェードしちゃう
        ScreenManager.fadeIn(null,false,0.25f);
        while( !ScreenManager.check() ) {
            yield return 0;
        }
        // Stamps the end of the fade; GameInit waits at least 0.5 s past this before fading back.
        GameSystem.instance.fadeOutBeginTime = Time.time;

        if( GameEnemyMgr.Instance.bossBurningObj != null ) {
            BossBurning burning = GameEnemyMgr.Instance.bossBurningObj.GetComponent<BossBurning>();
            burning.End();
            GameEnemyMgr.Instance.bossBurningObj = null;
            GameEnemyMgr.Instance.ClearBossList();
        }

        AudioManager.stopBgm(false,0.5f,null);

        // The stage id advances before either the scene change or the handoff to gameTermObj.
        GameSystem.instance.SetStageId( GameSystem.instance.GetStageId() + 1 );

        if( GameSystem.instance.flgNextEnding ){
            ScreenManager.changeScene("Title");
        } else {
            gameObject.SetActive( false );
            gameTermObj.SetActive( true );
        }
    }

    /// <summary>
    /// Polls each frame until the result display ends, then sets the step that Update acts on.
    /// </summary>
    IEnumerator UpdateIEBeforeAds ( int nStartStep ) {
        while (true)
        {
            if (resultMgr.isEnd()) break;
            yield return null;
        }
        nResultStep = nStartStep;
    }

    /// <summary>
    /// Ends the result, reports the score when signed in, fades out, and stops the boss burning
    /// effect and the BGM. It then moves on to the next stage or to Title.
    /// </summary>
    IEnumerator UpdateIEAfterAds()
    {
        resultMgr.EndResult();

        //ソーシャル
        if (GlobalSingleton<SocialManager>.Instance.IsGoogleLogin())
        {
            GlobalSingleton<SocialManager>.Instance.ReportScore(GameSystem.instance.GetScore(0));
        }

        //リザが終わったらフェードしちゃう
        ScreenManager.fadeIn(null,false,0.25f);
        while (!ScreenManager.check())
        {
            yield return 0;
        }
        GameSystem.instance.fadeOutBeginTime = Time.time;

        if (GameEnemyMgr.Instance.bossBurningObj != null)
        {
            BossBurning burning = GameEnemyMgr.Instance.bossBurningObj.GetComponent<BossBurning>();
            burning.End();
            GameEnemyMgr.Instance.bossBurningObj = null;
            GameEnemyMgr.Instance.ClearBossList();
        }

        AudioManager.stopBgm(false, 0.5f, null);

        //リザ終わったら次のステージへ
        GameSystem.instance.SetStageId(GameSystem.instance.GetStageId() + 1);

        if (GameSystem.instance.flgNextEnding)
        {
            ScreenManager.changeScene("Title");
        }
        else
        {
            gameObject.SetActive(false);
            gameTermObj.SetActive(true);
        }
    }
    
    /// <summary>
    /// Same teardown as UpdateIEAfterAds, but without advancing the stage. It then plays the ADV
    /// scene, whose unload changes the scene to Title.
    /// </summary>
    IEnumerator UpdateIEEnding()
    {
        resultMgr.EndResult();

        //ソーシャル
        if (GlobalSingleton<SocialManager>.Instance.IsGoogleLogin())
        {
            GlobalSingleton<SocialManager>.Instance.ReportScore(GameSystem.instance.GetScore(0));
        }

        //リザが終わったらフェードしちゃう
        ScreenManager.fadeIn(null,false,0.25f);
        while (!ScreenManager.check())
        {
            yield return 0;
        }
        GameSystem.instance.fadeOutBeginTime = Time.time;

        if (GameEnemyMgr.Instance.bossBurningObj != null)
        {
            BossBurning burning = GameEnemyMgr.Instance.bossBurningObj.GetComponent<BossBurning>();
            burning.End();
            GameEnemyMgr.Instance.bossBurningObj = null;
            GameEnemyMgr.Instance.ClearBossList();
        }

        AudioManager.stopBgm(false, 0.5f, null);

        
        yield return StartCoroutine("IEPlayAdv");
        // The ADV coroutine returns once the scene is running, so this waits for IEUnloadAdv to
        // clear isAdvPlay.
        while (isAdvPlay) { yield return 0; }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Gimmics are sent Term, while items, balls and bullets are destroyed by tag. Bosses are found
    /// by their clone name, e.g. i 3 gives "Boss_03(Clone)".
    /// </summary>
    void DeleteObjects() {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag ("Gimmic")) {
            GMBase gm = go.GetComponent<GMBase>();
            if( gm != null ) {
                gm.Term();
            }
        }
        string[] tagNameList = new string[3];
        tagNameList[0] = "Item";
        tagNameList[1] = "Ball";
        tagNameList[2] = "Bullet";

        foreach( string tagName in tagNameList ) {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag (tagName)) {
                Object.Destroy(go);
            }
        }

        GameEnemyMgr.Instance.AllEnemyDestory();
        GameEnemyMgr.Instance.AllBulletDestory(true);

        for( int i = 0; i < 10; ++i ) {
          string bossName = string.Format("Boss_{0:00}(Clone)",i);
          GameObject boss = GameObject.Find(bossName);
          if( boss != null ) {
            switch (i) {
            case 0:
              boss.GetComponent<Boss_00>().SetDebugDead();
              break;
            case 1:
              boss.GetComponent<Boss_01>().SetDebugDead();
              break;
            case 2:
              boss.GetComponent<Boss_02>().SetDebugDead();
              break;
            case 3:
              boss.GetComponent<Boss_03>().SetDebugDead();
              break;
            case 4:
              boss.GetComponent<Boss_04>().SetDebugDead();
              break;
            case 5:
              boss.GetComponent<Boss_05>().SetDebugDead();
              break;
            case 6:
              boss.GetComponent<Boss_06>().SetDebugDead();
              break;
            case 7:
              boss.GetComponent<Boss_07>().SetDebugDead();
              break;
            }
          }
        }
    }

    void Update()
    {
        if (nResultStep == 1)
        {
            if (Input.GetMouseButtonUp(0))
            {
                nResultStep = 2;
                GlobalSingleton<AdsManager>.Instance.SetOnAd(true);
                GlobalSingleton<AdsManager>.Instance.SetCBCloseAd(new AdsManager.cbDelegate(cbCloseAds));

                // A false result means no ad was shown, so the ad flag is cleared and the teardown
                // starts at once.
                if (!GlobalSingleton<AdsManager>.Instance.ShowAdmobInterstitial())
                {
                    GlobalSingleton<AdsManager>.Instance.SetOnAd(false);

                    StartCoroutine(UpdateIEAfterAds());
                    nResultStep = 4;
                }
            }
        }
        else if (nResultStep == 3)
        {
            // Reached through cbCloseAds; moving to step 4 makes this branch run only once.
            GlobalSingleton<AdsManager>.Instance.SetOnAd(false);
            StartCoroutine(UpdateIEAfterAds());
            nResultStep = 4;
        }
        else if( nResultStep == 10 ) {
            if( Input.GetMouseButtonUp(0) ) {
                StartCoroutine(UpdateIEEnding());
                nResultStep = 11;
            }
        }
    }
    /// <summary>
    /// Registered as the ad-close callback in Update; it moves the step machine to 3.
    /// </summary>
    public void cbCloseAds()
    {
        nResultStep = 3;
    }

    IEnumerator IEPlayAdv()
    {
        isAdvPlay = true;

        // Waits for the fade and the audio to finish before loading the ADV scene additively.
        while (!ScreenManager.check())
        {
            yield return 0;
        }
        while (!AudioManager.check())
        {
            yield return 0;
        }

        SceneManager.LoadScene("ADV", LoadSceneMode.Additive);
        while (!AdvManager.setup(new UnityEngine.Events.UnityAction(endAdv), stageId, areaId))
        {
            yield return 0;
        }
        while (!AdvManager.check())
        {
            yield return 0;
        }
    }

    void endAdv()
    {
        StartCoroutine("IEUnloadAdv");
    }

    IEnumerator IEUnloadAdv()
    {
        // After unloading, the ADV flag is cleared, the banner is hidden and the scene changes to
        // Title.
        yield return SceneManager.UnloadSceneAsync("ADV");

        isAdvPlay = false;

        GlobalSingleton<AdsManager>.Instance.HideAdmobBanner();
        ScreenManager.changeScene("Title");
    }

}
