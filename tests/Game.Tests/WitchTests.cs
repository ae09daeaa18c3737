/*
 * Checks when the witch (Majo) flies, what it drops, and when it must drop nothing, on stage 1-1
 * and at the start of 1-2. Witch, Left and Items are read again on every access, so the waits
 * always see the current object, time and items. The tests step frames with Play.Until under a
 * frame cap and match the drops against the [majo] log lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The witch with Table/Majo/majo000: a normal start drops WIDE, MULTI_BALL, BALL_SPD_DOWN or HYPER; a witch
// surely at 100 s left, then 10 % a second from 80 s left, forced after 10 misses, at most 3; the extend start drops
// EXTENED (the config's extend rule: stage 1-2).
public class WitchTests
{
    static Majo Witch => Play.Find<Majo>("Majo");
    static float Left => StageTimer.instance.GetRemainTime();
    static Item[] Items => Object.FindObjectsOfType<Item>();

    [Fact]
    public void Witch_flies_in_at_100_s_left_drops_an_item_and_leaves()
    {
        Play.ToStage(0);
        Play.StartGame();
        // The first flight can take up to 1500 frames; it starts with 100 s left and before any
        // item has dropped.
        Play.Until(() => Witch.enabled, 1500, "witch");
        Assert.Equal(100, (int)Left);
        Assert.Empty(Items);
        Play.Until(() => Items.Length == 1, 70, "drop");
        // Item names start with the five-character "Item_" and end in "(Clone)"; stripping both
        // gives the kind named in the log, so Item_WIDE(Clone) gives WIDE.
        Assert.Contains("[majo] drop item " + Items[0].name.Substring(5).Replace("(Clone)", ""), Play.Log);
        Play.Until(() => !Witch.enabled, 70, "witch gone");
        // Once it has left, the witch rests at (3, 2.8, 0).
        Assert.Equal(new Vector3(3f, 2.8f, 0f), Witch.transform.position);
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Witch_schedule_follows_remaining_time_with_forced_and_capped_drops()
    {
        Play.ToStage(0);
        Play.StartGame();
        var starts = new List<int>();
        bool flying = false;
        // Records the remaining whole seconds at each change from not flying to flying, until 40 s
        // are left.
        Play.Until(() =>
        {
            if (Witch.enabled && !flying) starts.Add((int)Left);
            flying = Witch.enabled;
            return Left < 40f;
        }, 5000, "40 s left");
        Assert.Equal(3, starts.Count);
        Assert.Equal(100, starts[0]);
        // The second flight falls between 71 and 80 s, from the chance that begins at 80 s; the
        // third comes 1 to 12 s later, and the cap keeps the count at three.
        Assert.InRange(starts[1], 71, 80);
        Assert.InRange(starts[2], starts[1] - 12, starts[1] - 1);
        // 17 is the length of the "[majo] drop item " prefix.
        var drops = Play.Log.Split('\n').Where(l => l.StartsWith("[majo] drop item ")).Select(l => l.Substring(17)).ToArray();
        Assert.Equal(3, drops.Length);
        Assert.All(drops, d => Assert.Contains(d, new[] { "WIDE", "MULTI_BALL", "BALL_SPD_DOWN", "HYPER" }));
        Assert.Equal(0, Engine.ExceptionCount);
    }

    [Fact]
    public void Witch_drops_nothing_after_stage_clear_and_stage_1_2_starts_with_the_extend()
    {
        Play.ToStage(0);
        Assert.False(Witch.enabled);
        Play.StartGame();
        Play.Until(() => Witch.enabled, 1500, "witch");
        // Breaks breakable blocks for up to 30 rounds, sending the ball back to FlipperCenter
        // after each hit.
        for (int n = 0; BlockList.instance.GetLiveBlokeNum() > 0 && n < 30; n++)
            Play.Run($"hit Ball {Object.FindObjectsOfType<Block>().First(b => b.hpType != BlockEnum.HPType.ETERNAL).name}", "hit Ball FlipperCenter");
        Play.Until(() => GameObject.Find("GameResult") != null, 10, "stage clear");
        // At the clear the witch is still flying, but it leaves without dropping anything.
        Assert.True(Witch.enabled);
        Play.Until(() => !Witch.enabled, 120, "witch gone");
        Assert.DoesNotContain("[majo] drop item", Play.Log);
        Assert.Empty(Items);

        // Taps through the result for up to 20 rounds until area 1 is running with the witch out.
        for (int i = 0; i < 20 && !(GameSystem.instance.GetAreaId() == 1 && Witch.enabled); i++) Play.Run("frames 30", "key Mouse0");
        Assert.Equal(1, GameSystem.instance.GetStageId());
        Play.Until(() => Items.Length == 1, 70, "extend drop");
        Assert.Equal("Item_EXTENED(Clone)", Items[0].name);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
