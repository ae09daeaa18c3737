/*
 * Loads each shipped table through its own MonoBehaviour loader and checks the counts, some sample
 * rows and the fallback for ids out of range. Load resets the engine, adds the table component to
 * a new GameObject and steps once so the table loads. Parallel test runs are turned off for the
 * whole assembly, so tests never run at the same time against the shared Engine and the static
 * tables. One test also changes the current culture and sets it back afterwards.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The shipped tables, read through the game's own loaders as the engine stand-in runs them.
public class TableTests
{
    static void Load<T>() where T : MonoBehaviour
    {
        // The reset runs before every load, so each table test starts over.
        Engine.Reset();
        new GameObject(typeof(T).Name).AddComponent<T>();
        Engine.Step();
    }

    [Fact]
    public void ConfigTable_gives_lives_stage_seconds_extends_and_item_rows()
    {
        Load<ConfigTable>();
        Assert.True(ConfigTable.check());
        Assert.Equal(3, ConfigTable.GetPlayerNum());
        Assert.Equal(120, ConfigTable.GetStageSec());
        // The first extend rule is STAGE_START with the values (1, 2); WitchTests expects stage
        // 1-2 to start with the extend drop.
        var ext = ConfigTable.GetExtendListFromConfigData();
        Assert.Equal(2, ext.Count);
        Assert.Equal((int)ConfigTable.ExtType.STAGE_START, ext[0].type);
        Assert.Equal((1, 2), (ext[0].val0, ext[0].val1));
        // Item effect seconds and penetrate counts grow by row: row 0 gives 10 s and 1, row 4
        // gives 18 s and 5.
        Assert.Equal(10, ConfigTable.GetItemEfcSec(0));
        Assert.Equal(18, ConfigTable.GetItemEfcSec(4));
        Assert.Equal(1, ConfigTable.GetPenetNum(0));
        Assert.Equal(5, ConfigTable.GetPenetNum(4));
    }

    [Fact]
    public void StageDataTable_counts_worlds_and_areas_and_falls_back_to_row_0()
    {
        Load<StageDataTable>();
        Assert.True(StageDataTable.check());
        Assert.Equal(10, StageDataTable.GetNum());
        Assert.Equal(7, StageDataTable.GetWorldNum());
        Assert.Equal(3, StageDataTable.GetAreaNum(0));
        Assert.Equal(2, StageDataTable.GetAreaNum(6));
        // AreaMax is the largest area count, which is 3 from world 0.
        Assert.Equal(3, StageDataTable.GetAreaMax());
        var last = StageDataTable.Get(9);
        Assert.Equal("Boss_07", last.bossName);
        Assert.Equal(1, last.flgNextEnding);
        Assert.Equal((int)StageDataTable.ClearType.DestroyBoss, last.clearType);
        // Id 99 is past the 10 rows, so row 0 comes back, with its block file block_1_1.txt.
        Assert.Equal("block_1_1.txt", StageDataTable.Get(99).blockFName);
    }

    [Fact]
    public void BlockInfoTable_gives_one_row_per_block_kind_and_row_0_out_of_range()
    {
        Load<BlockInfoTable>();
        Assert.Equal(4, BlockInfoTable.GetNum());
        Assert.Equal((int)BlockEnum.HPType.ETERNAL, BlockInfoTable.Get(1).hpType);
        Assert.False(BlockInfoTable.Get(1).flgStageClear);
        Assert.Equal(2, BlockInfoTable.Get(2).hp);
        Assert.Equal((int)BlockEnum.BlockType.BIG, BlockInfoTable.Get(3).type);
        Assert.Equal(0, BlockInfoTable.Get(3).brokenCreateId);
        // Row 3 breaks into row 0, while row 0 itself has -1.
        Assert.Equal(-1, BlockInfoTable.Get(0).brokenCreateId);
        Assert.Equal(BlockInfoTable.Get(0).type, BlockInfoTable.Get(99).type);
    }

    [Fact]
    public void Enemy_table_and_story_arguments_read_dot_decimals_on_a_comma_decimal_device()
    {
        var culture = CultureInfo.CurrentCulture;
        // de-DE reads a comma as the decimal separator, yet the loaders must still read "1.2" as
        // one point two; the finally block restores the culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Load<EnemyDataTable>();
            EnemyDataTable.Instance.Load("enc_1_1");
            Assert.Equal(new Vector2(-1.2f, 2.4f), EnemyDataTable.GetEnemyMasterData(2).startPos);
            // Here the comma only separates x from y and is not a decimal mark.
            Assert.Equal(new Vector2(-5f, 0.5f), AdvClass.convTextToVec2("-5,0.5"));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }
}
