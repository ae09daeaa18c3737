/*
 * Sets up one stage each time this object is enabled. It resets the shared managers, fills in the
 * timer and HUD, and plays the additive ADV scene, waiting until that scene is unloaded. It then
 * loads the enemy, majo, block layout and gimmick tables and builds blocks and gimmicks from them.
 * After waiting for the screen fade it spawns a boss on boss stages, starts the BGM and the
 * opening block fall, and finally hands control to gameUpdateObj by deactivating itself. The block
 * layout must be loaded before the gimmick switches are sized, and the switches must be set before
 * blocks are built.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class GameInit : MonoBehaviour {

    /// <summary>
    /// Activated at the end of StartInit, in the same step that deactivates this object, so play
    /// updates begin only once setup is complete.
    /// </summary>
    [SerializeField] private GameObject gameUpdateObj = null;
    [SerializeField] private GameObject stageTimerObj = null;
    [SerializeField] private GameObject enemyMgrObj = null;
    /// <summary>
    /// Used only on inits after the first; on the first init the character intro is shown instead.
    /// </summary>
    [SerializeField] private GameStartDispStageID gameStartDispStageId = null;
    [SerializeField] private GameObject bgParentObj = null;
    [SerializeField] private SpriteRenderer srBG = null;
    public GameObject worldNoUIObj = null;
    public GameObject playerNumObj = null;
    public GameObject itemBarObj = null;
    /// <summary>
    /// Indexed by a block type id: the layout texid in CreateBlock (which falls back to 0 when out
    /// of range) or a block's brokenCreateId in CreateBlockFromBig.
    /// </summary>
    public GameObject[] blockPrefabList = null;
    [SerializeField] private FlipperButton flipperButton = null;

    EventSystem eventSystem = null;
    /// <summary>
    /// Set false by IEPlayAdv and true by IEUnloadAdv only after the ADV scene has unloaded;
    /// StartInit polls it.
    /// </summary>
    bool isAdvEnd;

    /// <summary>
    /// Overwritten on every OnEnable, so it refers to the most recently enabled GameInit.
    /// </summary>
    public static GameInit instance = null;
    /// <summary>
    /// Counts completed inits; it is incremented only at the end of StartInit, so 0 means this
    /// component has not yet finished a stage setup.
    /// </summary>
    int gameInitCnt = 0;
    /// <summary>
    /// worldId and areaId are zero-based and derived from stageId; HUD and lookups that expect
    /// 1-based values add 1.
    /// </summary>
    int stageId;
    int worldId;
    int areaId;

    /// <summary>
    /// Restarts the whole setup sequence each time the object becomes active, for example when it
    /// is re-enabled for the next stage.
    /// </summary>
    void OnEnable () {
        instance = this;
        StartCoroutine(StartInit());
    }

    IEnumerator StartInit () {
        GameSystem.instance.SetGameStatus(GameSystem.GameState.NORMAL);

        // Existing lists and state are cleared before any new blocks or gimmicks register
        // themselves further down.
        ItemBar.instance.Term();

        GamePlayer.setFlipperState(Flipper.FlipperState.None, 0.0f);


        BlockList.instance.Init();
        StartFallList.instance.Init();
        GimmicMgr.instance.Init();

        int stageTimer = ConfigTable.GetStageSec();

        StageTimer st = stageTimerObj.GetComponent<StageTimer>();
        st.Init(stageTimer, true);

        stageId = GameSystem.instance.GetStageId();
        worldId = 0;
        areaId = 0;
        // Both out values start at 0 before the call fills them through ref.
        CStageData.instance.CalcStageID2WorldArea(stageId,ref worldId,ref areaId);

        flipperButton.FlipperButtonEnable();

        int charaId = UserData.PlayCharaInfo.CharaId;
        int numPlayer = GameSystem.instance.GetPlayerNum(0);
        PlayerNum pn = playerNumObj.GetComponent<PlayerNum>();
        pn.SetPlayerID(charaId);
        pn.SetPlayerNum(numPlayer);
        WorldNo worldNo = worldNoUIObj.GetComponent<WorldNo>();
        // Converted to 1-based for display, e.g. worldId 0 and areaId 2 show as 1-2.
        worldNo.Set(worldId+1,areaId+1);

        ItemBar ib = itemBarObj.GetComponent<ItemBar>();
        ib.SetPlayerID(charaId);

        // The ADV coroutine returns once the scene is set up and running, but the scene is
        // unloaded later through the endAdv callback, so this loop waits for that.
        yield return StartCoroutine("IEPlayAdv");
        while (!isAdvEnd)
        {
            yield return 0;
        }



        ScreenManager.ShowLoaingImage(false);


        //ステージ表示
        bool flgStartDispChara = false;
        bool flgStartDispStageId = true;
        // On the first init the character intro plays and the stage name banner is skipped; later
        // inits do the reverse.
        if ( gameInitCnt == 0 ) {
          flgStartDispChara = true;
          flgStartDispStageId = false;
        }

        int playerId = 0;
        PotBonus pb = GameSystem.instance.GetPotBonus(playerId);
        pb.Init();

        // setup is polled each frame until it reports ready, then check is polled until the player
        // is usable.
        while (!GamePlayer.setup(flgStartDispChara))
        {
            yield return 0;
        }


        while (!GamePlayer.check())
        {
            yield return 0;
        }

        // Looked up by stageId, while the block and gimmick steps below use stageDataId from
        // CStageData.Get(worldId, areaId) as their key.
        StageDataTable.StageData sd = StageDataTable.Get(stageId);

        GameSystem.instance.stageClearType = sd.clearType;
        // Any nonzero table value counts as true.
        GameSystem.instance.flgNextEnding = ( sd.flgNextEnding == 0 ? false:true );

        ItemMgr.instance.blockItemPer = sd.blockItemPer;
        ItemMgr.instance.ResetUseItemCount();
        yield return StartCoroutine(LoadEnemyData(sd.encFName));

        yield return StartCoroutine(SetupMajo(sd.majoFName));

        LoadBG(sd.bgFName);

        // Key for the layout, gimmick and boss lookups below.
        int stageDataId = CStageData.instance.Get(worldId,areaId);

        // The layout is loaded first because LoadAndSystemInitGimmic reads its highest switch id.
        // Switch states are set before SetupBlockLayout because ETERNAL blocks read them when they
        // are created.
        yield return StartCoroutine(LoadBlockLayout(stageDataId));
        yield return StartCoroutine(LoadAndSystemInitGimmic(stageDataId));

        yield return StartCoroutine(SetupBlockLayout(stageDataId));
        yield return StartCoroutine(SetupGimmic(stageDataId));
        // Enabled only after blocks and gimmicks exist; SetupBoss below waits for the enemy
        // manager instance to exist and report IsInit.
        enemyMgrObj.SetActive( true );

        {
            // Waits until at least 0.5 s have passed since fadeOutBeginTime, which GameResult
            // records when its fade-in ends. For example, if it was stamped at 10.0 and it is now
            // 10.2, this loops for about 0.3 s more.
            float fBeginTime = GameSystem.instance.fadeOutBeginTime;
            float dTime = Time.time - fBeginTime;
            while( dTime <= 0.5f ) {
                yield return null;
                dTime = Time.time - fBeginTime;
            }
        }

        ScreenManager.ShowLoaingImage(false);
        ScreenManager.fadeOut(null,false,0.25f);
        // Waits until ScreenManager reports that the fade is done.
        yield return new WaitWhile(()=>!ScreenManager.check());

        // Returns at once unless the stage's clear type is DestroyBoss.
        yield return StartCoroutine(SetupBoss(stageDataId, sd.clearType));

        //ステージ開始時のステージ名表示
        if (flgStartDispStageId) {
          gameStartDispStageId.Begin(stageId);
        }

        MajoMgr.instance.StartStage(sd.flgEndArea, stageTimer);

        AudioManager.playBgm(sd.bgmName, true);

        bool flgFall = true;

        //ブロック落下開始待ち
        yield return StartCoroutine( BlockStartFall(flgFall) );

        CExtend cext = GameSystem.instance.GetExtend( playerId );
        // Called with 1-based world and area; a positive result triggers the majo's extend start.
        int extNum = cext.CheckWorld(worldId+1, areaId+1);
        if( extNum > 0 ) {
            MajoMgr.instance.MajoStartStageExtend();
        }

        GimmicMgr.instance.BeginAll();

        // No yield follows, so the rest of this method still runs in this frame while
        // gameUpdateObj takes over.
        gameObject.SetActive( false );
        gameUpdateObj.SetActive( true );
        gameInitCnt++;

        GlobalSingleton<AdsManager>.Instance.ShowAdmobBanner(); //バナー広告の表示

        GameSystem.instance.SetWorldId( worldId );
        GameSystem.instance.SetAreaId( areaId );
        // Stores the current score as the pre-stage score, together with the world and area just
        // played.
        GameSystem.instance.SetPreScore( GameSystem.instance.GetScore(0) );
        GameSystem.instance.SetCanPause(true);
    }

    /// <summary>
    /// Replaces the stage background with the prefab named by bgFName, loaded from Resources under
    /// Prefabs/Main/BG and parented to bgParentObj.
    /// </summary>
    void LoadBG ( string bgFName ) {
        {
            Transform bgObj = bgParentObj.transform.Find("StageBG");
            // Hidden at once, because the Object.Destroy calls below only take effect at the end
            // of the frame, after the new background is already placed.
            if( bgObj != null ) { bgObj.gameObject.SetActive(false); }
            foreach (GameObject go in GameObject.FindGameObjectsWithTag ("StageBG")) {
                Object.Destroy(go);
            }
        }

        string path = "Prefabs/Main/BG/" + bgFName;
        GameObject bgPrefab = Resources.Load( path, typeof(GameObject) ) as GameObject;
        Vector3 pos = new Vector3( 0,0.1f,0 );
        GameObject bg = Instantiate( bgPrefab, pos, Quaternion.identity );
        bg.transform.parent = bgParentObj.transform;
        // Drops the "(Clone)" suffix so the object keeps the prefab's name.
        bg.name = bgPrefab.name;
    }

    IEnumerator SetupMajo ( string fname ) {
        // Strips ".txt" to form a Resources-style path, e.g. "m01.txt" becomes "Table/Majo/m01".
        string majoFName = "Table/Majo/" + fname.Replace( ".txt", string.Empty );
        MajoDataTable.instance.Load(majoFName);
        while ( !MajoDataTable.check() ) {
            yield return null;
        }
    }

    IEnumerator LoadEnemyData( string fname ) {
        EnemyDataTable.Instance.Load(fname);
        while ( EnemyDataTable.Instance.IsLoadCheck == false ) {
            yield return null;
        }
    }

    /// <summary>
    /// Spawns the boss for boss stages only, after the enemy manager exists and is initialized.
    /// </summary>
    IEnumerator SetupBoss ( int stageDataId, int stageClearType ) {
        if( stageClearType != (int)StageDataTable.ClearType.DestroyBoss ) { yield break; }
        while( GameEnemyMgr.Instance == null ) { yield return 0; }
        while( !GameEnemyMgr.Instance.IsInit ) { yield return 0; }

        StageDataTable.StageData sd = StageDataTable.Get(stageDataId);

        string defaultBossName = "Boss_00";
        // A name without "Boss_" falls back to Boss_00, and so does a name whose prefab fails to
        // load; e.g. an empty bossName loads Boss_00.
        string bossName =  (sd.bossName.Contains("Boss_") == true) ? sd.bossName : defaultBossName;
        GameObject bossPrefab = Resources.Load<GameObject>("Prefabs/Main/Enemy/Boss/" + bossName);
        if ( bossPrefab == null ) {
            bossName = defaultBossName;
            bossPrefab = Resources.Load<GameObject>("Prefabs/Main/Enemy/Boss/" + defaultBossName);
        }
        // The HP table for the final boss name is loaded before the boss is instantiated.
        yield return StartCoroutine("loadBossTable", bossName);

        GameObject bossObj = Instantiate(bossPrefab);
        bossObj.transform.localScale = Vector3.one;
        // The instance is registered with the enemy manager and then read back from it.
        GameEnemyMgr.Instance.SetBoss(bossObj);
        GameObject boss = GameEnemyMgr.Instance.GetBoss();
        BossStageEnemyBase bossBase = boss.GetComponent<BossStageEnemyBase>();
        Debug.Log("Boss:"+bossName);
    }

    IEnumerator loadBossTable( string name ) {
        BossTable.loadHpTable(name);
        while( !BossTable.checkHpTable() ) {
            yield return 0;
        }
    }

    /// <summary>
    /// Loads the block layout table for the stage and waits until it reports loaded; CreateBlock
    /// reads it later.
    /// </summary>
    IEnumerator LoadBlockLayout ( int stageDataId ) {
        StageDataTable.StageData sd = StageDataTable.Get(stageDataId);
        string fname = CalcBlockLayoutFileName( sd.blockFName );
        StageObjectLayoutTable.instance.Load( fname );

        while ( StageObjectLayoutTable.IsLoad() == false ) {
            yield return null;
        }
    }

    string CalcBlockLayoutFileName( string fname ) {
        string ret = "Table/StageBlock/" + fname.Replace( ".txt", string.Empty );
        return ret;
    }

    IEnumerator SetupBlockLayout ( int stageDataId ) {
        //なのでコルーチンはダミーの Yield return 0 とした
        CreateBlock();
        yield return 0;
    }

    /// <summary>
    /// Sizes BlockList to the layout row count and creates one block per row, so block i occupies
    /// slot i.
    /// </summary>
    void CreateBlock () {
        int num = StageObjectLayoutTable.GetNum();

        BlockList.instance.Setup(num);

        for( int i = 0; i < num; ++i ) {
            StageObjectLayoutTable.StageLayout ti = StageObjectLayoutTable.Get(i);

            // x moves to the horizontal centre while y is kept, e.g. x 16 and w 16 give 24.
            float screenX = ti.x + ti.w/2;
            float screenY = ti.y;

            int blockTypeID = ti.texid;
            if( blockTypeID >= blockPrefabList.Length ){
                blockTypeID = 0;
            }
            // value0 of a layout row is that block's switch id.
            int switchID = ti.value0;

            GameObject prefab = blockPrefabList[blockTypeID];

            SetupBlock(prefab, i, screenX, screenY, blockTypeID, switchID);
        }
    }

    /// <summary>
    /// Converts a screen position to world space, scales each axis by the sprite scale, and queues
    /// the block for the opening fall at its integer screen position.
    /// </summary>
    void SetupBlock( GameObject prefab, int idx, float screenX, float screenY, int blockTypeID, int switchId ) {
        Vector2 worldPos = SpritePosition.ScreenToWorld( new Vector2(screenX,screenY) );
        Vector3 scale = SpritePosition.GetScale();
        worldPos.y = worldPos.y * scale.y;
        worldPos.x = worldPos.x * scale.x;

        GameObject blockObj = SetupBlockSub( prefab, idx, (Vector3)worldPos, blockTypeID, switchId, true );
        StartFallList.instance.Set( blockObj, (int)screenX, (int)screenY );
    }

    /// <summary>
    /// Instantiates one block, scales it, gives it the table info for its type and stores it in
    /// BlockList at idx. Blocks with isMagnification keep scale 1 on x and y and do not take the
    /// sprite scale.
    /// </summary>
    GameObject SetupBlockSub( GameObject prefab, int idx, Vector3 pos, int blockTypeID, int switchId, bool flgFall ) {
        GameObject go = Instantiate( prefab, pos, Quaternion.identity );
        Block block = go.GetComponent<Block>();
        Vector3 scale = SpritePosition.GetScale();
        if( block.isMagnification ) {
            scale.x = 1.0f;
            scale.y = 1.0f;
        }
        go.transform.localScale = scale;

        go.name = "Block" + idx ;

        BlockInfoTable.BlockInfo bi = BlockInfoTable.Get(blockTypeID);

        block.Setup( pos, bi, flgFall );
        if( block.type == BlockEnum.BlockType.ETERNAL ) {
            // ETERNAL blocks take the current switch state, so GimmicMgr switches must already be
            // initialized.
            bool flgOn = GimmicMgr.instance.IsSwitch(switchId);
            BlockSwitch blockSwitch = go.GetComponent<BlockSwitch>();
            blockSwitch.Setup( switchId, flgOn );
        }

        BlockList.instance.Set( go, idx );
        return go;
    }

    /// <summary>
    /// Replaces a broken big block with two blocks of its brokenCreateId type, one at its position
    /// and one 8 pixels higher in world units. They are not queued for the opening fall and use
    /// switch 0.
    /// </summary>
    public void CreateBlockFromBig( GameObject baseObj ) {
        Vector3 pos = baseObj.transform.position;
        Block block = baseObj.GetComponent<Block>();
        int blockTypeID = block.brokenCreateId;
        GameObject prefab = blockPrefabList[blockTypeID];

        Vector3 blockPos = pos;
        // Each new block takes the next blank BlockList slot.
        int idx = BlockList.instance.SearchBlank();
        GameObject go1 = SetupBlockSub( prefab, idx, blockPos, blockTypeID, 0, false );
        float dy = 8.0f * (SpritePosition.pixelPerWorld*SpritePosition.scale);

        blockPos.y = blockPos.y + dy;
        idx = BlockList.instance.SearchBlank();
        GameObject go2 = SetupBlockSub( prefab, idx, blockPos, blockTypeID, 0, false );
    }

    /// <summary>
    /// Fills a grid of type-0 blocks: with bw 16, the area is 192 by 240, giving 12 columns by 15
    /// rows, or 180 blocks. Each block is centred in its cell, e.g. column 0 is at x 24.
    /// </summary>
    void DbgCreateBlock () {
        float bw = 2.0f * 8;
        float areaW = 224.0f - bw*2;
        float areaH = 320.0f - bw*2 - bw*3;
        int cols = (int)(areaW / bw);
        int rows = (int)(areaH / bw);
        BlockList.instance.Setup(cols*rows);

        int idx = 0;
        for( int y = 0; y < rows; ++y ) {
            for( int x = 0; x < cols; ++x ) {
                float screenX = x*bw + bw;
                float screenY = y*bw + bw*2;

                screenX += bw/2;
                screenY += bw/2;

                int blockTypeID = 0;
                GameObject prefab = blockPrefabList[blockTypeID];
                SetupBlock(prefab, idx, screenX, screenY, blockTypeID, 0);
                idx++;
            }
        }
    }


    /// <summary>
    /// Starts the queued falls and returns only when StartFallList reports they are all done.
    /// </summary>
    IEnumerator BlockStartFall( bool flgFall ) {
        StartFallList.instance.Begin(flgFall);

        while( !StartFallList.instance.isEnd() ) {
            yield return 0;
        }
    }

    /// <summary>
    /// Loads the gimmick table and sizes the ameba and switch arrays from it. Every switch starts
    /// on, and then table entries with id 4 set switch value0 from value1.
    /// </summary>
    IEnumerator LoadAndSystemInitGimmic( int stageDataId ) {
        StageDataTable.StageData sd = StageDataTable.Get(stageDataId);

        string fname = CalcGimmickFileName(sd.gimmicFName);
        GimmicDataTable.instance.Load(fname);

        while( !GimmicDataTable.IsLoad() ) {
            yield return null;
        }

        int amebaIDMax = GimmicDataTable.GetAmebaIDMax();
        // The size is the highest id plus one, so ids 0 through the highest are all valid.
        GimmicMgr.instance.InitAmeba( amebaIDMax+1 );

        {
            int layoutSwitchIDMax = StageObjectLayoutTable.GetSwitchIDMax();
            int gimmicSwitchIDMax = GimmicDataTable.GetSwitchIDMax();
            // Uses the larger of the two highest switch ids; e.g. layout max 3 and gimmick max 5
            // give 6 switches, numbered 0 to 5, all on.
            int switchIDMax = layoutSwitchIDMax;
            if( layoutSwitchIDMax < gimmicSwitchIDMax ) {
                switchIDMax = gimmicSwitchIDMax;
            }
            GimmicMgr.instance.InitSwitch(switchIDMax+1);
            for( int i = 0; i < switchIDMax+1; ++i) {
                GimmicMgr.instance.SetSwitch(i,true);
            }
        }

        {
            // With no switch ids in the gimmick table, the all-on defaults stand.
            if( GimmicDataTable.GetSwitchIDNum() == 0 ) { yield break; }
        }

        int imax = GimmicDataTable.GetNum();
        for( int i = 0; i < imax; ++i ) {
            GimmicDataTable.GimmicData gimmick = GimmicDataTable.Get(i);

            if( gimmick.id != 4 ) { continue; }
            {
                int switchId = (int)gimmick.value0;
                // Any nonzero value1 turns the switch on.
                bool flgSwitch = ((gimmick.value1==0.0f)? false:true);
                GimmicMgr.instance.SetSwitch( switchId, flgSwitch );
            }
        }
    }

    string CalcGimmickFileName( string fname ) {
        string ret = "Table/StageGimmic/" + fname.Replace( ".txt", string.Empty );
        return ret;
    }

    IEnumerator SetupGimmic ( int stageDataId ) {
        CreateGimmic();

        yield return 0;
    }

    /// <summary>
    /// Instantiates each gimmick row whose id is not 0 and which has a prefab, sets it up with the
    /// row's eight values and registers it with GimmicMgr.
    /// </summary>
    void CreateGimmic () {
        int tableNum = GimmicDataTable.GetNum();

        for( int i = 0; i < tableNum; ++i ){
            GimmicDataTable.GimmicData gmdt = GimmicDataTable.Get(i);

            if( gmdt.id == 0 ) { continue; }

            // x is the row's centre plus its two x offsets; y takes only hAdd.
            float screenX = gmdt.x + gmdt.w/2.0f + gmdt.wAdd + gmdt.xAdd;
            float screenY = gmdt.y + gmdt.hAdd;

            Vector2 vworld = SpritePosition.ScreenToWorld( new Vector2(screenX,screenY) );
            Vector3 scale = SpritePosition.GetScale();
            vworld.y = vworld.y * scale.y;
            vworld.x = vworld.x * scale.x;

            GameObject prefab = GimmicMgr.instance.GetPrefab( gmdt.id );
            if( prefab == null ) {
              continue;
            }

            GameObject gimmicObj = Instantiate(prefab, vworld, Quaternion.identity);
            GMBase gm = gimmicObj.GetComponent<GMBase>();
            gm.Setup( gmdt.value0, gmdt.value1, gmdt.value2, gmdt.value3, gmdt.value4, gmdt.value5,
                gmdt.value6, gmdt.value7
                );
            // The listed types keep their prefab scale; all others take the sprite scale.
            if( gm.GetType() != GMBase.Type.AMEBA &&
                gm.GetType() != GMBase.Type.LASER &&
                gm.GetType() != GMBase.Type.BLACK_HOLE &&
                gm.GetType() != GMBase.Type.BLOCK_FALL &&
                gm.GetType() != GMBase.Type.LUMP &&
                gm.GetType() != GMBase.Type.IMPACT &&
                gm.GetType() != GMBase.Type.GEEZER &&
                gm.GetType() != GMBase.Type.BLOCK &&
                gm.GetType() != GMBase.Type.BLOCK_FALL ) {
                gimmicObj.transform.localScale = scale;
            }

            GimmicMgr.instance.Set( gm );

            // Only gimmicks that report IsStartFall join the opening fall queue.
            if( gm.IsStartFall() ) {
                StartFallList.instance.Set( gimmicObj, (int)screenX, (int)screenY );
            }
        }
    }

    /// <summary>
    /// Plays the ADV scene for the current world and area, passed 1-based; it recomputes them from
    /// the stage id rather than using the fields.
    /// </summary>
    IEnumerator IEPlayAdv()
    {
        isAdvEnd = false;

        if (eventSystem == null)
        {
            eventSystem = EventSystem.current;
        }
        // UI input is turned off while the ADV runs and is turned back on in IEUnloadAdv.
        eventSystem.enabled = false;

        SceneManager.LoadScene("ADV", LoadSceneMode.Additive);

        ScreenManager.ShowLoaingImage(false);
        int stageId = GameSystem.instance.GetStageId();
        int worldId = 0;
        int areaId = 0;
        CStageData.instance.CalcStageID2WorldArea(stageId,ref worldId,ref areaId);
        // endAdv is handed over as the callback for when the ADV finishes.
        while (!AdvManager.setup(new UnityAction(endAdv), worldId+1, areaId+1 ))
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
        // Started by name on this component, so the unload runs after the ADV calls back.
        StartCoroutine("IEUnloadAdv");
    }

    IEnumerator IEUnloadAdv()
    {
        yield return SceneManager.UnloadSceneAsync("ADV");
        // The EventSystem is re-enabled before isAdvEnd is set, so input is back before StartInit
        // continues.
        eventSystem.enabled = true;
        isAdvEnd = true;
    }
}
