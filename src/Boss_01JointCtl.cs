using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>ボス:ルートジョイントのコントローラー</summary>
public class Boss_01JointCtl : MonoBehaviour
{
    [SerializeField]
    private Boss_01 boss = null;
    // ルートの壊された回数
    private int m_brokenCounter;

    //ルートの壊された回数
    public int BrokenCount
    {
        get
        {
            return m_brokenCounter;
        }
        private set
        {
            this.m_brokenCounter = value;
        }
    }

    //ルートがこわれてるか
    public bool IsBrokenJoint
    {
        // Counts as broken at zero or below, which does not depend on the break handling in the
        // setter.
        get { return JointTotalHp <= 0; }
    }

    [SerializeField]
    private GameObject child = null;
    public float maxHp = 10;
    [SerializeField]
    private float m_hp = 10;

    /// <summary>ルートにあるライフ</summary>
    public float JointTotalHp
    {
        get
        {
            return m_hp;
        }
        set
        {
            // Break handling runs only when the assigned value is exactly 0; a negative value is
            // stored without incrementing BrokenCount or hiding the child.
            m_hp = value;
            // ジョイントのHPが0になったら子供をなくすし、自分のアニメーションを切る。子供のリセットをする
            if (m_hp == 0)
            {
                this.BrokenCount++;
                this.child.SetActive(false);

                Anim.enabled = false;
                // Uses the list filled by the last setUp call; before any setUp it is empty, so
                // nothing is reset.
                resetChildrenJoints();
            }
        }
    }

    /// <summary>Animatorコンポーネント</summary>
    public Animator Anim
    {
        // Looked up with GetComponent on every access, not cached.
        get { return this.GetComponent<Animator>(); }
    }

    private List<Boss_01Joint> childJointList = new List<Boss_01Joint>();

    // Use this for initialization
    void Start()
    {
        {
            int worldNo = 0;
            int areaNo = 0;

            CStageData.instance.CalcStageID2WorldArea(GameSystem.instance.GetStageId(), ref worldNo, ref areaNo);
            // The world index is shifted by one before the table lookup, so index 0 reads the HP
            // for world 1.
            worldNo++;
            maxHp = BossTable.getHp(worldNo, 1);
        }
        setUp();
    }

    /// <summary>初期化</summary>
    public void setUp()
    {
        JointTotalHp = maxHp;
        Anim.enabled = true;
        // Passing true also collects joints on inactive objects, such as those under the child
        // hidden when HP reached 0.
        childJointList = this.gameObject.GetComponentsInChildren<Boss_01Joint>(true).ToList();
        resetChildrenJoints();      // 子供ジョイントのリセット
    }

    /// <summary>子供のジョイント達をリセットする</summary>
    void resetChildrenJoints()
    {
        foreach (var childJoint in childJointList)
        {
            childJoint.col.enabled = true;
            childJoint.reset();
        }
    }
}
