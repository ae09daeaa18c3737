// The renderer keys of a prefab's animation clips (the engine stand-in plays no curves): in the Animator's current
// state, the keys whose normalized time is reached set the renderer on or off; deactivated, the renderer goes back
// to its own value (Unity's Animator writes the defaults back on disable).
using UnityEngine;

namespace Host
{
    class ClipKeys : MonoBehaviour
    {
        public Animator anim;
        public Renderer target;
        public string[] states;
        public float[] times;
        public bool[] values;
        bool rest;

        void Awake() { rest = target.enabled; }
        void OnDisable() { target.enabled = rest; }

        void LateUpdate()
        {
            if (!anim.enabled) return;
            float t = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
            for (int i = 0; i < states.Length; i++)
                if (anim.CurrentState == states[i] && t >= times[i]) target.enabled = values[i];
        }

        /// <summary>Puts the keys (state, normalized time, renderer on) on go, for its Animator and SpriteRenderer.</summary>
        public static void Add(GameObject go, params (string state, float time, bool on)[] keys)
        {
            var k = go.AddComponent<ClipKeys>();
            k.anim = go.GetComponent<Animator>();
            k.target = go.GetComponent<SpriteRenderer>();
            k.states = System.Array.ConvertAll(keys, x => x.state);
            k.times = System.Array.ConvertAll(keys, x => x.time);
            k.values = System.Array.ConvertAll(keys, x => x.on);
        }
    }
}
