// What the Unity project gives the player besides scripts: layer names, the scenes in the build, the prefabs.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    static class Project
    {
        public static void Register()
        {
            Layers.Register();
            SceneManager.Register("Title", TitleScene.Build);
            SceneManager.Register("CharacterSelect", CharacterSelectScene.Build);
            SceneManager.Register("Main", MainScene.Build);
            SceneManager.Register("ADV", AdvScene.Build);
            AdvScene.Register();
            StagePrefabs.Register();
            Bosses1.Register();
            Bosses2.Register();
        }
    }
}
