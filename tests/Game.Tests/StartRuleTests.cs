/*
 * Checks single rules below the scenes: the stage id mapping, the character table, the sound
 * switches, the story command names and argument parsing, a story with no script, the screen fade
 * and the layout loader. Tables builds the stage tables on new GameObjects and steps the engine
 * once so they load. It then calls InitDef on CStageData, and the tests that need stage data call
 * Tables first. The other tests begin with Play.Start and use frames to let the sound, story and
 * fade code run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The rules the start, menus, boot and story rest on.
public class StartRuleTests
{
    static void Tables()
    {
        Play.Start();
        new GameObject("StageDataTable").AddComponent<StageDataTable>();
        new GameObject("StageObjectLayoutTable").AddComponent<StageObjectLayoutTable>();
        // One step lets the new table components load before CStageData.InitDef reads them.
        Engine.Step();
        CStageData.instance.InitDef(false);
    }

    [Fact]
    public void CStageData_maps_stage_ids_to_world_and_area_and_back()
    {
        Tables();
        // Each case is a stage id with its world and area. World 0 holds ids 0 to 2, so id 3 opens
        // world 1, and ids 8 and 9 are the two areas of world 6; Get turns each pair back into its
        // id.
        foreach (var (id, w, a) in new[] { (0, 0, 0), (2, 0, 2), (3, 1, 0), (8, 6, 0), (9, 6, 1) })
        {
            // Both start at -1, so a call that set nothing fails the compare.
            int world = -1, area = -1;
            CStageData.instance.CalcStageID2WorldArea(id, ref world, ref area);
            Assert.Equal((w, a), (world, area));
            Assert.Equal(id, CStageData.instance.Get(w, a));
        }
    }

    [Fact]
    public void CharacterTable_lists_both_characters_with_their_damage_rates()
    {
        CharacterTable.loadCharaInfoTable();
        Assert.Equal(2, CharacterTable.getCharaInfoCount());
        Assert.Equal(90f, CharacterTable.getCharaInfoCharaId(0).getPowerDamageRate());
        Assert.Equal(100f, CharacterTable.getCharaInfoCharaId(1).getPowerDamageRate());
        // With the other arguments unchanged, a second argument of 4 gives a rate of 110 and a
        // second argument of 5 gives 0.
        Assert.Equal(110f, new CharacterInfo(3, 4, 0, 0).getPowerDamageRate());
        Assert.Equal(0f, new CharacterInfo(3, 5, 0, 0).getPowerDamageRate());
        Assert.True(CharacterTable.getCharaInfoIndex(1).checkId(1));
    }

    [Fact]
    public void AudioManager_plays_by_tag_and_its_switches_silence_and_stop()
    {
        Play.Start();
        Play.Frames(5);
        // The sound table holds more than 40 effects.
        Assert.True(SoundTable.DbgGetNum(SoundTable.SoundType.E_SE) > 40);
        Assert.Contains("no tag Nope", Play.Log + CaptureSe("Nope"));
        Assert.Contains("[sound] Effect2", CaptureSe("Effect2"));
        // With SE switched off, the same tag produces no sound line; with BGM switched off, no
        // looping source is playing.
        AudioManager.SetSEState(false);
        Assert.DoesNotContain("[sound]", CaptureSe("Effect2"));
        AudioManager.SetSEState(true);
        AudioManager.SetBGMState(false);
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.loop);
        AudioManager.SetBGMState(true);
    }

    /// <summary>
    /// Plays one tag and returns the output of the single frame that follows.
    /// </summary>
    static string CaptureSe(string tag)
    {
        AudioManager.playSe(tag);
        return Play.Run("frames 1");
    }

    [Fact]
    public void AdvClass_names_every_command_and_parses_arguments()
    {
        string[] names = { "wait", "show_charactor", "show_charactor_no_wait", "hide_charactor", "hide_charactor_no_wait",
            "move_charactor", "move_charactor_no_wait", "charactor_order", "show_mirror", "mirror_animation", "talk",
            "message_hide", "fade_in", "fade_out", "bgm", "bgm_stop", "se", "bg", "bg_sub", "title" };
        // The enum follows the order of this list, so the name at index i maps to command value i.
        for (int i = 0; i < names.Length; i++) Assert.Equal((AdvClass.AdvCommandType)i, AdvClass.convStringToCommandType(names[i]));
        // An unknown name falls back to Wait, and text that does not parse as a float gives 0.
        Assert.Equal(AdvClass.AdvCommandType.Wait, AdvClass.convStringToCommandType("dance"));
        Assert.Equal(new Vector2(1.5f, -2f), AdvClass.convTextToVec2("1.5,-2"));
        Assert.Equal(0f, AdvClass.convTextToFloat("x"));
        Assert.Equal(7, AdvClass.concTextToInt("7"));
    }

    [Fact]
    public void A_stage_without_a_story_script_ends_the_story_at_once()
    {
        Play.Start();
        SceneManager.LoadScene("ADV", LoadSceneMode.Additive);
        Play.Frames(1);
        bool ended = false;
        // For stage (1, 2), setup returns true and the end callback runs within three frames.
        Assert.True(AdvManager.setup(() => ended = true, 1, 2));
        Play.Frames(3);
        Assert.True(ended);
    }

    [Fact]
    public void ScreenManager_is_busy_during_a_fade_and_calls_back_at_its_end()
    {
        Play.Start();
        Play.Frames(30);
        bool covered = false;
        // A 0.25 s fade is still busy after 10 frames and has not called back yet; after 20 frames
        // it is done and has called back.
        ScreenManager.fadeIn(() => covered = true, false, 0.25f);
        Play.Frames(10);
        Assert.False(ScreenManager.check());
        Assert.False(covered);
        Play.Frames(10);
        Assert.True(ScreenManager.check());
        Assert.True(covered);
    }

    [Fact]
    public void Layout_loader_ends_with_no_rows_on_a_missing_or_empty_table()
    {
        Tables();
        // A table that does not exist and a table with no rows both finish loading, each with zero
        // rows.
        foreach (var name in new[] { "Table/StageBlock/nothing", "Table/StageBlock/block_boss" })
        {
            StageObjectLayoutTable.instance.Load(name);
            Play.Frames(1);
            Assert.True(StageObjectLayoutTable.IsLoad());
            Assert.Equal(0, StageObjectLayoutTable.GetNum());
        }
    }
}
