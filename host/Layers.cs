// The project's physics layers (Unity's tag manager), by the numbers and names the game's code uses.
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Numbers the game's code compares layers against. Layers 0 to 8 and 15 to 17 have no constant
    /// here and get no name from Register.
    /// </summary>
    static class Layers
    {
        public const int Player = 9, Ball = 10, Block = 11, Wall = 12, Enemy = 13, Item = 14, PlayerInside = 18,
            EBulletReflect = 19, EBullet = 20, CannonBullet = 21, LaserGun = 22, Gimmick = 23, BallLanding = 24,
            BallMultiHit = 25, BallStun = 26, EBulletStun = 27;

        public static void Register()
        {
            // Each tuple pairs a constant with its name, so a new layer needs both a constant and
            // an entry here. A constant left out of this list is never passed to
            // LayerMask.SetName.
            foreach (var (n, name) in new[] { (Player, "Player"), (Ball, "Ball"), (Block, "Block"), (Wall, "Wall"), (Enemy, "Enemy"),
                (Item, "Item"), (PlayerInside, "PlayerInside"), (EBulletReflect, "EBulletReflect"), (EBullet, "EBullet"),
                (CannonBullet, "CannonBullet"), (LaserGun, "LaserGun"), (Gimmick, "Gimmick"), (BallLanding, "BallLanding"),
                (BallMultiHit, "BallMultiHit"), (BallStun, "BallStun"), (EBulletStun, "EBulletStun") })
                LayerMask.SetName(n, name);
        }
    }
}
