/*
 * Declares the data shapes that Unity's JsonUtility fills from table text. Each table has a
 * wrapper class whose one public array field, mainParam, holds one object per row, and a row class
 * whose public fields are the columns. JsonUtility reads an object at the top level rather than a
 * bare array, so table JSON must be an object with a mainParam array. Callers pass the wrapper
 * type to JsonUtility.FromJson and then walk mainParam by index, as MajoDataTable does with the
 * witch table. No methods live here; the classes only carry data.
 */
using UnityEngine;

//==============================================================================
/**
 * @file	JsonParseClass.cs
 * @brief	Jsonデータ格納用クラス
*/
//==============================================================================
public class JsonParseClass
{
	#region Sound情報テーブル JsonParseClass

	[System.Serializable]
	public class JsonSoundTableParams   ///< 設定情報構造体 基底
	{
		/// <summary>
		/// JsonUtility matches JSON keys to field names, so every table file must use the key
		/// mainParam exactly. Renaming this field in any wrapper stops that table from loading
		/// rows. The initializer gives a one-slot array whose only element is null, not an empty
		/// row.
		/// </summary>
		public SoundTableParams[] mainParam = new SoundTableParams[1];   ///< パラメータ配列
	}

	/// <summary>
	/// Row classes need [System.Serializable] and public fields for JsonUtility to fill them as
	/// array elements. The same holds for every row class below.
	/// </summary>
	[System.Serializable]
	public class SoundTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// Columns are kept as text under positional names key_0 to key_3. Each JSON key must equal
		/// its field name, and a consumer converts the values itself, for example with int.Parse.
		/// </summary>
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2
		public string key_3 = string.Empty;   ///< カラム3		
	}

	#endregion


	#region キャラクター情報テーブル JsonParseClass

	[System.Serializable]
	public class JsonCharacterInfoTableParams   ///< 設定情報構造体 基底
	{
		public CharacterInfoTableParams[] mainParam = new CharacterInfoTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class CharacterInfoTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// Unlike the sound table these columns are int, so the JSON must give them as numbers and
		/// the caller needs no parsing step.
		/// </summary>
		public int key_0 = 0;   ///< カラム0
		public int key_1 = 0;   ///< カラム1
		public int key_2 = 0;   ///< カラム2
		public int key_3 = 0;   ///< カラム3		
	}


	#endregion

	#region ステージデータテーブル JsonParseClass

	[System.Serializable]
	public class JsonStageDataTableParams   ///< 設定情報構造体 基底
	{
		/// <summary>
		/// Same wrapper pattern as the other tables. Only the row type differs.
		/// </summary>
		public StageDataTableParams[] mainParam = new StageDataTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class StageDataTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// There are eleven text columns, key_0 through key_10. Adding a column means adding a
		/// field in the same naming pattern, since JSON key and field name must be identical.
		/// </summary>
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2
		public string key_3 = string.Empty;   ///< カラム3	
		public string key_4 = string.Empty;   ///< カラム4
		public string key_5 = string.Empty;   ///< カラム5
		public string key_6 = string.Empty;   ///< カラム6
		public string key_7 = string.Empty;   ///< カラム7
		public string key_8 = string.Empty;   ///< カラム8
		public string key_9 = string.Empty;   ///< カラム9
		public string key_10 = string.Empty;   ///< カラム10
	}

	#endregion


	#region 設定情報テーブル JsonParseClass

	[System.Serializable]
	public class JsonConfigTableParams   ///< 設定情報構造体 基底
	{
		public ConfigTableParams[] mainParam = new ConfigTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class ConfigTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// There are three text columns, the narrowest string row apart from the message table.
		/// </summary>
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2		
	}

	#endregion

	#region ステージオブジェクトのレイアウトデータテーブル JsonParseClass

	[System.Serializable]
	public class JsonStageObjectLayoutTableParams   ///< 設定情報構造体 基底
	{
		public StageObjectLayoutTableParams[] mainParam = new StageObjectLayoutTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class StageObjectLayoutTableParams   ///< 設定情報構造体
	{	
		/// <summary>
		/// There are seven text columns, key_0 to key_6. Values needed as numbers are parsed by the
		/// reader.
		/// </summary>
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2
		public string key_3 = string.Empty;   ///< カラム3	
		public string key_4 = string.Empty;   ///< カラム4
		public string key_5 = string.Empty;   ///< カラム5
		public string key_6 = string.Empty;   ///< カラム6
	}

	#endregion


	#region 敵の行動パターンデータテーブル JsonParseClass

	[System.Serializable]
	public class JsonEnemyActObjectTableParams   ///< 設定情報構造体 基底
	{
		public EnemyActObjectTableParams[] mainParam = new EnemyActObjectTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class EnemyActObjectTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// Each row names a command and carries up to seven text arguments. The first argument is
		/// value, not value1, so the names run value, value2 … value7. The code that runs each
		/// command decides how to parse its arguments.
		/// </summary>
		public string commandName = string.Empty;   ///< コマンド名
		public string value = string.Empty;         /// 値
		public string value2 = string.Empty;         /// 値2
		public string value3 = string.Empty;         /// 値3
		public string value4 = string.Empty;         /// 値4
		public string value5 = string.Empty;         /// 値5
		public string value6 = string.Empty;         /// 値6
		public string value7 = string.Empty;         /// 値7
	}

	#endregion

	#region 敵の攻撃パターンデータテーブル JsonParseClass

	[System.Serializable]
	public class JsonEnemyShotObjectTableParams   ///< 設定情報構造体 基底
	{
		public EnemyShotObjectTableParams[] mainParam = new EnemyShotObjectTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class EnemyShotObjectTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// The column layout matches the enemy action row, so the same JSON row fits both. The two
		/// are still distinct C# types and cannot be assigned to each other.
		/// </summary>
		public string commandName = string.Empty;   ///< コマンド名
		public string value = string.Empty;         /// 値
		public string value2 = string.Empty;         /// 値2
		public string value3 = string.Empty;         /// 値3
		public string value4 = string.Empty;         /// 値4
		public string value5 = string.Empty;         /// 値5
		public string value6 = string.Empty;         /// 値6
		public string value7 = string.Empty;         /// 値7
	}

	#endregion

	#region 敵マスターデータテーブル JsonParseClass

	[System.Serializable]
	public class JsonEnemyMasterObjectTableParams   ///< 設定情報構造体 基底
	{
		public EnemyMasterObjectTableParams[] mainParam = new EnemyMasterObjectTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class EnemyMasterObjectTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// Every column is text, including numeric ones such as hp, pos_x, pos_y, spawn_time and
		/// respawn_count. Whoever builds enemies from this row must parse each one.
		/// </summary>
		public string u_id = string.Empty;   /// ユニークID
		public string type = string.Empty;   ///< 敵の種類
		public string act_id = string.Empty;   ///< 行動パターンのID
		public string shot_id = string.Empty;   ///< 弾情報のID
		public string hp = string.Empty;   ///<  体力
		public string pos_x = string.Empty;   ///< 座標X
		public string pos_y = string.Empty;   ///< 座標Y
		public string spawn_type = string.Empty;   ///< 生成時に指定できる座標のタイプ （ 0 なし  1=  YArea上 2 =YArea下  4 = XArea左 8 = XArea右）
		public string spawn_time = string.Empty;   ///< 生成時間
		public string respawn_interval = string.Empty;   ///< 再生成までの時間
		public string respawn_count = string.Empty;   ///< 再生成する回数
	}

	#endregion

	#region ブロック情報テーブル JsonParseClass

	[System.Serializable]
	public class JsonBlockInfoTableParams   ///< 設定情報構造体 基底
	{
		public BlockInfoTableParams[] mainParam = new BlockInfoTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class BlockInfoTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// There are nine text columns, key_0 to key_8.
		/// </summary>
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2
		public string key_3 = string.Empty;   ///< カラム3	
		public string key_4 = string.Empty;   ///< カラム4
		public string key_5 = string.Empty;   ///< カラム5
		public string key_6 = string.Empty;   ///< カラム6
		public string key_7 = string.Empty;   ///< カラム7
		public string key_8 = string.Empty;   ///< カラム8
	}

	#endregion

	#region 落石情報テーブル JsonParseClass

	[System.Serializable]
	public class JsonGimScrParams   ///< 設定情報構造体 基底
	{
		public GimScrParams[] mainParam = new GimScrParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class GimScrParams   ///< 設定情報構造体
	{
		/// <summary>
		/// There are eight text columns, key_0 to key_7.
		/// </summary>
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2
		public string key_3 = string.Empty;   ///< カラム3	
		public string key_4 = string.Empty;   ///< カラム4
		public string key_5 = string.Empty;   ///< カラム5
		public string key_6 = string.Empty;   ///< カラム6
		public string key_7 = string.Empty;   ///< カラム7
	}

	#endregion

	#region  ボスHP管理テーブル JsonParseClass

	[System.Serializable]
	public class JsonBossHpTableParams   ///< 設定情報構造体 基底
	{
		public BossHpTableParams[] mainParam = new BossHpTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class BossHpTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// There are nine int columns, key_0 to key_8, so the JSON must hold numbers here. The
		/// initializers are 0.
		/// </summary>
		public int key_0 = 0;   ///< カラム0
		public int key_1 = 0;   ///< カラム1
		public int key_2 = 0;   ///< カラム2
		public int key_3 = 0;   ///< カラム3	
		public int key_4 = 0;   ///< カラム4
		public int key_5 = 0;   ///< カラム5
		public int key_6 = 0;   ///< カラム6
		public int key_7 = 0;   ///< カラム7
		public int key_8 = 0;   ///< カラム8
	}


	#endregion

	#region  スコア計算テーブル JsonParseClass

	[System.Serializable]
	public class JsonScoreManagementParams   ///< 設定情報構造体 基底
	{
		public ScoreManagementParams[] mainParam = new ScoreManagementParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class ScoreManagementParams   ///< 設定情報構造体
	{
		/// <summary>
		/// There are three text columns, key_0 to key_2.
		/// </summary>
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2
	}


	#endregion


	#region  Advコマンドテーブル JsonParseClass

	[System.Serializable]
	public class JsonAdvCommandTableParams   ///< 設定情報構造体 基底
	{
		public AdvCommandTableParams[] mainParam = new AdvCommandTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class AdvCommandTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// name selects the command and arg_1 to arg_5 hold its arguments as text. Unlike the enemy
		/// tables, numbering starts at arg_1.
		/// </summary>
		public string name = string.Empty;    ///< 命令名
		public string arg_1 = string.Empty;   ///< 引数1
		public string arg_2 = string.Empty;   ///< 引数2
		public string arg_3 = string.Empty;   ///< 引数3
		public string arg_4 = string.Empty;   ///< 引数4
		public string arg_5 = string.Empty;   ///< 引数5
	}


	#endregion

	#region  Adv キャラクター情報テーブル JsonParseClass

	[System.Serializable]
	public class JsonAdvCahraInfoTableParams   ///< 設定情報構造体 基底
	{
		public AdvCahraInfoTableParams[] mainParam = new AdvCahraInfoTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class AdvCahraInfoTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// This row mixes types: chara_id is int, file_name is text, and every other column is
		/// float. The JSON must therefore give numbers for all but file_name. The initializer for
		/// scale is 0, not 1.
		/// </summary>
		public int chara_id = 0;   ///< カラム0
		public string file_name = string.Empty;   ///< カラム1
		public float x = 0;   ///< カラム2
		public float y = 0;   ///< カラム3
		public float eye_x = 0;   ///< カラム4
		public float eye_y = 0;   ///< カラム5
		public float mouth_x = 0;   ///< カラム6
		public float mouth_y = 0;   ///< カラム7
		public float scale = 0;   ///< 拡大率
	}


	#endregion

	#region Advメッセージテーブル JsonParseClass

	[System.Serializable]
	public class JsonAdvMessageTableParams   ///< 設定情報構造体 基底
	{
		public AdvMessageTableParams[] mainParam = new AdvMessageTableParams[1];   ///< パラメータ配列
	}

	[System.Serializable]
	public class AdvMessageTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// There is one message per row, so the table is an ordered list of msg strings.
		/// </summary>
		public string msg = string.Empty;    ///< メッセージ

	}


	#endregion

	#region 魔女テーブル JsonParseClass  ------ 

	[System.Serializable]
	public class JsonMajoDataTableParams   ///< 設定情報構造体 基底
	{
		public MajoDataTableParams[] mainParam = new MajoDataTableParams[1];   ///< パラメータ配列
	}


	/// <summary>
	/// MajoDataTable reads this row shape positionally: a row is a count in key_0, nine ids or
	/// percentages in key_0 to key_8, or range values in key_0 to key_3. Which columns matter
	/// depends on where the row sits in mainParam. key_0 to key_8 are all it reads.
	/// </summary>
	[System.Serializable]
	public class MajoDataTableParams   ///< 設定情報構造体
	{
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2
		public string key_3 = string.Empty;   ///< カラム3	
		public string key_4 = string.Empty;   ///< カラム4
		public string key_5 = string.Empty;   ///< カラム5
		public string key_6 = string.Empty;   ///< カラム6
		public string key_7 = string.Empty;   ///< カラム7
		public string key_8 = string.Empty;   ///< カラム8
	}


	#endregion

	#region ギミックテーブル JsonParseClass  ------ 

	[System.Serializable]
	public class JsonGimmicDataTableParams   ///< 設定情報構造体 基底
	{
		public GimmicDataTableParams[] mainParam = new GimmicDataTableParams[1];   ///< パラメータ配列
	}


	[System.Serializable]
	public class GimmicDataTableParams   ///< 設定情報構造体
	{
		/// <summary>
		/// This is the widest row here, with seventeen text columns, key_0 to key_16.
		/// </summary>
		public string key_0 = string.Empty;   ///< カラム0
		public string key_1 = string.Empty;   ///< カラム1
		public string key_2 = string.Empty;   ///< カラム2
		public string key_3 = string.Empty;   ///< カラム3	
		public string key_4 = string.Empty;   ///< カラム4
		public string key_5 = string.Empty;   ///< カラム5
		public string key_6 = string.Empty;   ///< カラム6
		public string key_7 = string.Empty;   ///< カラム7
		public string key_8 = string.Empty;   ///< カラム8
		public string key_9 = string.Empty;   ///< カラム9
		public string key_10 = string.Empty;   ///< カラム10
		public string key_11 = string.Empty;   ///< カラム11
		public string key_12 = string.Empty;   ///< カラム12
		public string key_13 = string.Empty;   ///< カラム13
		public string key_14 = string.Empty;   ///< カラム14
		public string key_15 = string.Empty;   ///< カラム15
		public string key_16 = string.Empty;   ///< カラム16
	}


	#endregion

}
