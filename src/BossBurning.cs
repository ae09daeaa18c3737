/*
 * Spawns an explosion scatter effect under this object when it starts and plays an explosion
 * sound; End destroys the scatter and then this object.
 */
using UnityEngine;

public class BossBurning : MonoBehaviour
{
    [SerializeField]
    private BossExplodeScatterManager explodeScatterPrefab;

    private BossExplodeScatterManager explodeScatter;

    // Use this for initialization
    void Start()
    {
        explodeScatter = Instantiate(explodeScatterPrefab);
        // Parenting and zeroing the local position make the scatter play where this object is.
        explodeScatter.transform.SetParent(transform);
        explodeScatter.transform.localPosition = Vector3.zero;
        explodeScatter.gameObject.SetActive(true);
        //爆発音
        AudioManager.playSe("Effect113");
    }

    public void End()
    {
        if(explodeScatter != null)
        {
            Destroy(explodeScatter);
        }
        Destroy(gameObject);
    }

}
