/*
 * Spins the object about its z axis with a looping DOTween sequence built in setUp, which
 * RotateStart and RotateStop play and pause. Update polls the game state each frame through pause,
 * which pauses the sequence on entering PAUSE and resumes it on leaving PAUSE only if rotation was
 * started.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;


public class Boss_01RootJointRotate : MonoBehaviour
{
    
    Sequence moveSequence;
    GameSystem.GameState oldState;
    /// <summary>回転開始するか</summary>
    bool isRotateStart;

    /// <summary>初期角度</summary>
    public float InitAngle = 0f;

    /// <summary>回転時間</summary>
    public float RotationTime = 5;

    // Use this for initialization
    void Start()
    {
       
        setUp();
    }

    // Update is called once per frame
    void Update()
    {
        if (pause())
            return;
    }

    /// <summary>初期化</summary>
    void setUp()
    {
        isRotateStart = false;
        oldState=GameSystem.instance.GetGameStatus();
        // Each loop adds -360 degrees to the current z rotation over RotationTime seconds at
        // constant speed, and -1 loops repeats it without end, so with RotationTime 5 there is one
        // full turn every 5 seconds.
        moveSequence = DOTween.Sequence()
          .Append(gameObject.transform.DORotate(new Vector3(0, 0, -360), RotationTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative(true))
        .SetLoops(-1, LoopType.Incremental);
    }

    /// <summary>回転スタート</summary>
    public void RotateStart()
    {
        isRotateStart=true;
        moveSequence.Play();
    }
    
    /// <summary>回転ストップ</summary>
    public void RotateStop()
    {
        isRotateStart = false;
        moveSequence.Pause();
    }

    void OnDestroy()
    {
        moveSequence.Kill();
    }

    /// <summary>ポーズ中か?</summary>
    bool pause()
    {
        bool isPaused = false;
        GameSystem.GameState nowState = GameSystem.instance.GetGameStatus();
        // Play and Pause are called only when the state changes, not every frame.
        if (nowState != oldState)
        {
            // ポーズになった
            if(nowState==GameSystem.GameState.PAUSE)
            {
                moveSequence.Pause();
            }
            // ポーズ解除になった
            else if (oldState==GameSystem.GameState.PAUSE && isRotateStart)
            {
                // isRotateStart keeps unpausing from restarting a rotation that RotateStop halted.
                moveSequence.Play();
            }
        }

        if(nowState==GameSystem.GameState.PAUSE)
        {
            isPaused = true;
        }
        oldState = nowState;
        return isPaused;
    }

    /// <summary>初期角度を設定する</summary>
    public void setInitAngle()
    {
            this.transform.rotation = Quaternion.Euler(0, 0, InitAngle);
    }

    /// <summary>デバッグ用初期化メソッド</summary>
    public void debugReset()
    {
        this.transform.rotation = Quaternion.identity;
        // Killing the old sequence first keeps it from turning the object alongside the one setUp
        // builds.
        moveSequence.Kill();
        setUp();
    }
}
