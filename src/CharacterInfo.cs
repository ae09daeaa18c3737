using UnityEngine;

/// <summary>
/// キャラクター情報(レアカードに持たせる)
/// </summary>
public class CharacterInfo
{
	int charaId;
	int power;
	int speed;
	int magic;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CharacterInfo()
	{
		charaId = 0;  // キャラクタ番号
		power = 0;	  // 武力
		speed = 0;	  // 速度
		magic = 0;	  // 魔法
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="id">キャラクタ番号</param>
	/// <param name="power">武力</param>
	/// <param name="speed">速度</param>
	/// <param name="magic">魔法</param>
	public CharacterInfo( int id, int power, int speed, int magic )
	{
		charaId = id;    // キャラクタ番号
		this.power = power;  // 武力
		this.speed = speed;  // 速度
		this.magic = magic;  // 魔法
	}

	 /// <summary>
	 /// コンストラクタ
	 /// </summary>
	 /// <param name="info">キャラクタ情報</param>
	public CharacterInfo( CharacterInfo info )
	{
		if ( info != null ) {
			charaId = info.charaId; // キャラクタ番号
			power = info.power;		// 武力
			speed = info.speed;     // 速度
			magic = info.magic;     // 魔法
		} else {
			charaId = 0; // キャラクタ番号
			power = 0; // 武力
			speed = 0; // 速度
			magic = 0; // 魔法
		}
	}

	/// <summary>
	/// キャラクタ番号
	/// </summary>
	public int CharaId
	{
		get { return charaId; }
	}

	/// <summary>
	/// 武力
	/// </summary>
	public int Power
	{
		get { return power; }
	}
	
	/// <summary>
	/// 速度
	/// </summary>
	public int Speed
	{
		get { return speed; }
	}
	
	/// <summary>
	/// 魔法
	/// </summary>
	public int Magic
	{
		get { return magic; }
	}

	/// <summary>
	/// 指定キャラクターIDのチェック
	/// </summary>
	/// <param name="id">チェックを行うキャラクターID</param>
	/// <returns>true:一致 false:不一致</returns>
	public bool checkId( int id ) {
		bool res = false;
		if ( charaId == id ) {
			res = true;
		}
		return res;
	}

	/// <summary>
	/// ボールのパワー係数
	/// </summary>
	/// <returns>パワー係数</returns>
	public float getPowerDamageRate()
	{
		float res = 0.0f;

		switch( power ) {
		case 1: res = 80f; break;
		case 2: res = 90f; break;
		case 3: res = 100f; break;
		case 4: res = 110f; break;
		}

		return res;
	}
}
