/*
 * Draws a trail of afterimages behind a ball object using a fixed pool of sprite renderers. While
 * creation is on, each unpaused physics step places one renderer at the ball's position with
 * sorting order 9. It uses a free renderer, or the oldest one if the pool is full. Once creation
 * is off, each step hides and drops the oldest image until none remain. Every frame, each image
 * steps one place along the sprite list chosen by the afterimage type. setInit must run before
 * setCreate or before a physics step with creation on, because both read the ball object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallAfterImage : MonoBehaviour {

    [SerializeField]
    private SpriteRenderer[] spriteRenderers;
    [SerializeField]
    private Animator[] ball_Animator;

    [SerializeField]
    private Sprite[] ballImageAfterNormalList;
    [SerializeField]
    private Sprite[] ballImageAfterMultiList;
    [SerializeField]
    private Sprite[] EballImageAfterList;

    /// <summary>
    /// Renderers in use, in age order: oldest at index 0, newest at the end. Its count also keeps
    /// both update loops running after creation stops.
    /// </summary>
    private List<SpriteRenderer> useOderList = new List<SpriteRenderer>();

    private GameObject ballObj;

    private bool isInit;

    public bool IsInit {
        get { return isInit; }
    }

    private bool isCreate;



    /// <summary>
    /// 0 selects the normal list, 1 the multi list and 2 EballImageAfterList; any other value
    /// leaves sprites and orders as they are.
    /// </summary>
    private int afterImageType;
    // Use this for initialization
    void Start () {
        // Animators stay disabled until setAnimator gives them a controller.
        setAnimatorOff();
    }
	
	void FixedUpdate () {

        if (isCreate || useOderList.Count > 0) {
            updateAfterImage();
        }



    }

    void Update() {

        if (isCreate || useOderList.Count > 0) {
            updateAfterChange();
        }

    }

    private void updateAfterImage() {

        // While paused the trail neither grows nor shrinks.
        if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE) {
            return;
        }

        // The list is non-empty here, since FixedUpdate only calls this when isCreate is set or
        // the count is above zero.
        if (!isCreate) {

            useOderList[0].gameObject.SetActive(false);

            useOderList.RemoveAt(0);

            return;
        }

        if (useOderList.Count < spriteRenderers.Length) {

            int useNo = 0;
            // The count is below the pool size, so some renderer is always free and useNo stays in
            // range; with A and B in use from A, B, C, C is appended.
            for (useNo = 0; useNo < spriteRenderers.Length; useNo++) {
                if (!useOderList.Contains(spriteRenderers[useNo])) {
                    break;
                }
            }

            useOderList.Add(spriteRenderers[useNo]);

        } else {

            // Pool full: the oldest image is reused as the newest.
            SpriteRenderer sr = useOderList[0];
            useOderList.RemoveAt(0);

            useOderList.Add(sr);
        }

        // Order 9 marks a fresh image, which the next Update turns into sprite 0 with order 8.
        useOderList[useOderList.Count - 1].sortingOrder = 9;
        useOderList[useOderList.Count - 1].transform.position = ballObj.transform.position;
        useOderList[useOderList.Count - 1].gameObject.SetActive(true);

    }

    /// <summary>
    /// Order 9 - n maps to sprite n, then the order drops to 8 - n. For example, 9 becomes sprite 0
    /// with order 8, and next frame becomes sprite 1 with order 7. Without the break, the new order
    /// would match n + 1 and the image would run through the whole list in one frame. Once the
    /// order falls below every match, the image keeps its last sprite.
    /// </summary>
    private void updateAfterChange() {
        for (int i = 0; i < useOderList.Count; i++) {
            if (afterImageType == 0) {
                for (int n = 0; n < ballImageAfterNormalList.Length; n++) {
                    if (9 - n == useOderList[i].sortingOrder) {
                        useOderList[i].sprite = ballImageAfterNormalList[n];
                        useOderList[i].sortingOrder = 8 - n;
                        break;
                    }

                }
            } else if (afterImageType == 1) {

                for (int n = 0; n < ballImageAfterMultiList.Length; n++) {
                    if (9 - n == useOderList[i].sortingOrder) {
                        useOderList[i].sprite = ballImageAfterMultiList[n];
                        useOderList[i].sortingOrder = 8 - n;
                        break;
                    }

                }


            } else if (afterImageType == 2) {

                for (int n = 0; n < EballImageAfterList.Length; n++) {
                    if (9 - n == useOderList[i].sortingOrder) {
                        useOderList[i].sprite = EballImageAfterList[n];
                        useOderList[i].sortingOrder = 8 - n;
                        break;
                    }

                }


            }

        }
    }

    public void setInit(GameObject ballObj) {
        this.ballObj = ballObj;
        isInit = true;
    }

    /// <summary>
    /// Gives every pool renderer the same starting sprite; aging replaces it afterwards.
    /// </summary>
    public void setSprite(int afterImageType,Sprite sprite) {
        for (int i = 0; i < spriteRenderers.Length; i++) {
            spriteRenderers[i].sprite = sprite;
        }
        this.afterImageType = afterImageType;

    }

    public void setAnimator(RuntimeAnimatorController anim) {
        for (int i = 0; i < ball_Animator.Length; i++) {
            ball_Animator[i].enabled = true;
            ball_Animator[i].runtimeAnimatorController = anim;
        }
    }
    public void setAnimatorOff(){
        for(int i = 0; i < ball_Animator.Length; i++) {
            ball_Animator[i].enabled = false;
        }
    }

    /// <summary>
    /// If the ball object has a Ball component, its NewIsFlipper flag follows this flag.
    /// </summary>
    public void setCreate(bool isCreate) {
        this.isCreate = isCreate;
        Ball ballSCR = this.ballObj.GetComponent<Ball>();
        if(ballSCR != null) {
            ballSCR.NewIsFlipper = isCreate;
        }
    }
}
