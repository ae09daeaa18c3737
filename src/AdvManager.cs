/*
 * Runs a scripted story sequence. setup starts loading a stage and area script, and the static add
 * methods fill the command, message, mirror-animation and character collections. Update then
 * executes commands in order until one locks the queue. A lock is released by the wait coroutine,
 * a fade callback, a tap on a waiting message, or an outside call to setCmdNextAndLock. When the
 * index passes the last command, or loading fails, endAdv runs the end callback, and isEnd keeps
 * Update idle afterwards. The static members all go through the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class AdvManager : MonoBehaviour {

	private const string	LANGUAGE		= "en";
	// ログ1行の間隔
	private const float		LOG_LINE_SPACE	= 40.0f;

	private static AdvManager	instance	= null;

	[SerializeField]
	private AdvLoad				advLoad			= null;
	[SerializeField]
	private AdvTalk				advTalk			= null;
	[SerializeField]
	private AdvCharactorManager	charaManager	= null;
	[SerializeField]
	private AdvMirror			advMirror		= null;
	[SerializeField, Header( "Log" )]
	private AdvLogMessage		logPrefab		= null;
	[SerializeField]
	private Transform			logParent		= null;
	[SerializeField, Header( "Bg" )]
	private SpriteRenderer		bg				= null;
	[SerializeField]
	private SpriteRenderer		subBg			= null;
	[SerializeField]
	private SpriteRenderer		title			= null;

	private List<AdvClass.AdvCommand>	cmdList		= new List<AdvClass.AdvCommand>();
	private List<AdvClass.AdvMessage>	msgList		= new List<AdvClass.AdvMessage>();
	private Dictionary<string, AdvClass.AdvMirrorInAniamation>	mirrorAnimDic	= new Dictionary<string, AdvClass.AdvMirrorInAniamation>();
	private Dictionary<int, AdvClass.AdvCharactorInfo>			charaInfoDic	= new Dictionary<int, AdvClass.AdvCharactorInfo>();

	private UnityAction	endCb		= null;
	private bool		isSetup		= false;
	private bool		isEnd		= false;
	private int			cmdIndex	= 0;
	private int			talkCount	= 0;
	/// <summary>
	/// Commands execute only while isCmdNext is true and isCmdLock is false; lockCmd and unlockCmd
	/// flip both at once.
	/// </summary>
	private bool		isCmdNext	= true;
	private bool		isCmdLock	= false;
	// タップでメッセージ送り / タップで演出スキップ
	private bool		isTapWait	= false;
	private bool		isTapSkip	= false;
	private float		talkTime	= 0.0f;

	public static List<AdvClass.AdvCommand> CmdList { get { return instance.cmdList; } }

	void Awake()
	{
		instance	= this;
	}

	/// <summary>
	/// Stores the end callback and passes the ids to the loader as strings with the fixed language.
	/// Returns false, changing nothing, when no instance exists yet.
	/// </summary>
	public static bool setup( UnityAction endCb, int stageId, int areaId )
	{
		if( instance == null ) {
			return false;
		}
		instance.endCb		= endCb;
		instance.advLoad.initLoad( stageId.ToString(), areaId.ToString(), LANGUAGE );
		instance.advTalk.setup( LANGUAGE );
		instance.isSetup	= true;
		return true;
	}

	// ADV読み込み済み
	public static bool check()
	{
		return instance != null && instance.isSetup && instance.advLoad.IsLoadEnd;
	}

	public static void addCmmand( AdvClass.AdvCommand cmd ) { instance.cmdList.Add( cmd ); }
	public static void addMessage( AdvClass.AdvMessage msg ) { instance.msgList.Add( msg ); }
	/// <summary>
	/// A later entry with the same id replaces the earlier one.
	/// </summary>
	public static void addMirrorAnim( AdvClass.AdvMirrorInAniamation anim ) { instance.mirrorAnimDic[anim.id] = anim; }
	public static void addCharaInfo( AdvClass.AdvCharactorInfo info ) { instance.charaInfoDic[info.id] = info; }

	/// <summary>
	/// Setting next to true also clears both tap flags, so a finished wait or skip cannot carry
	/// over to the next command.
	/// </summary>
	public static void setCmdNextAndLock( bool flgNext, bool flgLock )
	{
		instance.isCmdNext	= flgNext;
		instance.isCmdLock	= flgLock;
		if( flgNext ) {
			instance.isTapWait	= false;
			instance.isTapSkip	= false;
		}
	}
	public static float getTalkTime() { return instance.talkTime; }
	public static void setTalkTime( float time ) { instance.talkTime = time; }
	public static void setTapSkip( bool flg ) { instance.isTapSkip = flg; }

	void Update()
	{
		if( !isSetup || isEnd || !advLoad.IsLoadEnd ) {
			return;
		}
		// The failure flag is read only after loading has ended, so a failed load ends the
		// sequence at once and still runs the callback.
		if( advLoad.IsLoadFailed ) {
			endAdv();
			return;
		}

		// タップ
		if( isCmdLock && Input.GetMouseButtonUp( 0 ) ) {
			// Taps count only while locked. During a mirror opening a tap skips it, which takes
			// priority over a waiting message. Otherwise a waiting message is ended, the speaking
			// character stops and the queue unlocks.
			if( isTapSkip ) {
				advMirror.skipOpenMirror();
			}
			else if( isTapWait ) {
				advTalk.endTalk();
				charaManager.stopTalkCharactor();
				setCmdNextAndLock( true, false );
			}
		}

		// コマンド実行
		while( isCmdNext && !isCmdLock ) {
			// Several non-locking commands can run in one frame; e.g. Bg, Se, Wait run as Bg and
			// Se, then Wait locks and the loop stops.
			if( cmdIndex >= cmdList.Count ) {
				endAdv();
				return;
			}
			// The index advances before the command runs, so after a lock it already points at the
			// next command.
			execCommand( cmdList[cmdIndex++] );
		}
	}

	private void endAdv()
	{
		isEnd	= true;
		if( endCb != null ) {
			endCb();
		}
	}

	private void execCommand( AdvClass.AdvCommand cmd )
	{
		// Cases that call lockCmd pause the loop until something unlocks it. The NoWait, order,
		// audio, sprite, hide-window and mirror-animation cases return immediately, and a type
		// with no case does nothing.
		switch( cmd.type )
		{
		case AdvClass.AdvCommandType.Wait:
			lockCmd();
			StartCoroutine( IEWait( AdvClass.convTextToFloat( cmd.arg_1 ) ) );
			break;

		case AdvClass.AdvCommandType.ShowChara:
			lockCmd();
			// This method does not release the lock for waiting character commands; release comes
			// through setCmdNextAndLock.
			charaManager.showCharactor( getCharaInfo( cmd ), cmd, true );
			break;
		case AdvClass.AdvCommandType.ShowCharaNoWait:
			charaManager.showCharactor( getCharaInfo( cmd ), cmd, false );
			break;
		case AdvClass.AdvCommandType.HideChara:
			lockCmd();
			charaManager.hideCharactor( getCharaInfo( cmd ), cmd, true );
			break;
		case AdvClass.AdvCommandType.HideCharaNoWait:
			charaManager.hideCharactor( getCharaInfo( cmd ), cmd, false );
			break;
		case AdvClass.AdvCommandType.MoveChara:
			lockCmd();
			charaManager.moveCharactor( getCharaInfo( cmd ), cmd, true );
			break;
		case AdvClass.AdvCommandType.MoveCharaNoWait:
			charaManager.moveCharactor( getCharaInfo( cmd ), cmd, false );
			break;
		case AdvClass.AdvCommandType.CharaOrder:
			charaManager.setDrawOrder( getCharaInfo( cmd ), cmd );
			break;

		// 鏡(タップで出現スキップ)
		case AdvClass.AdvCommandType.ShowMirror:
			lockCmd();
			advMirror.setup( true );
			advMirror.openMirror( cmd );
			// Set after the mirror opens so a tap during the opening goes to skipOpenMirror.
			isTapSkip	= true;
			break;
		case AdvClass.AdvCommandType.MirrorAnim:
			// The dictionary indexer throws KeyNotFoundException when arg_1 names no registered
			// animation.
			advMirror.playMirrorInAnim( mirrorAnimDic[cmd.arg_1], cmd );
			break;

		// メッセージ(タップ待ち)
		case AdvClass.AdvCommandType.Messge:
		{
			lockCmd();
			// Messages are taken in order by talkCount, apart from cmdIndex; e.g. the third Messge
			// command shows msgList[2].
			AdvClass.AdvMessage	msg	= msgList[talkCount++];
			advTalk.setTalkWindowActive( true );
			advTalk.setTalk( cmd, msg );
			charaManager.talkCharactor( cmd );
			AdvLogMessage	log	= Instantiate( logPrefab, logParent );
			// Each log line sits 40 units below the previous one: the third message goes to y =
			// -80.
			log.transform.localPosition	= new Vector3( 0.0f, -LOG_LINE_SPACE * ( talkCount - 1 ), 0.0f );
			log.setLogMsg( string.Empty, msg.msg );
			// Set while this case's lock holds, so the tap branch in Update can end the message
			// and unlock.
			isTapWait	= true;
		}
			break;
		case AdvClass.AdvCommandType.MessgeHide:
			advTalk.setTalkWindowActive( false );
			break;

		case AdvClass.AdvCommandType.FadeIn:
			lockCmd();
			// The fade calls unlockCmd when it finishes, resuming the loop.
			ScreenManager.fadeIn( unlockCmd, false, AdvClass.convTextToFloat( cmd.arg_1 ) );
			break;
		case AdvClass.AdvCommandType.FadeOut:
			lockCmd();
			ScreenManager.fadeOut( unlockCmd, false, AdvClass.convTextToFloat( cmd.arg_1 ) );
			break;

		case AdvClass.AdvCommandType.Bgm:
			AudioManager.playBgm( cmd.arg_1, true );
			break;
		case AdvClass.AdvCommandType.BgmStop:
			AudioManager.stopBgm( false, AdvClass.convTextToFloat( cmd.arg_1 ), null );
			break;
		case AdvClass.AdvCommandType.Se:
			AudioManager.playSe( cmd.arg_1 );
			break;

		case AdvClass.AdvCommandType.Bg:
			setSprite( bg, cmd.arg_1 );
			break;
		case AdvClass.AdvCommandType.SubBg:
			setSprite( subBg, cmd.arg_1 );
			break;
		case AdvClass.AdvCommandType.Title:
			setSprite( title, cmd.arg_1 );
			break;
		}
	}

	private void lockCmd()
	{
		setCmdNextAndLock( false, true );
	}

	private void unlockCmd()
	{
		setCmdNextAndLock( true, false );
	}

	private IEnumerator IEWait( float sec )
	{
		yield return new WaitForSeconds( sec );
		unlockCmd();
	}

	private AdvClass.AdvCharactorInfo getCharaInfo( AdvClass.AdvCommand cmd )
	{
		AdvClass.AdvCharactorInfo	info	= null;
		// Returns null when arg_1 maps to no registered character.
		charaInfoDic.TryGetValue( AdvClass.concTextToInt( cmd.arg_1 ), out info );
		return info;
	}

	// 空なら非表示
	private void setSprite( SpriteRenderer sr, string fileName )
	{
		// The active state is set first and then read back, so a sprite is loaded from Texture/ADV
		// only for a non-empty name.
		sr.gameObject.SetActive( !string.IsNullOrEmpty( fileName ) );
		if( sr.gameObject.activeSelf ) {
			sr.sprite	= Resources.Load<Sprite>( "Texture/ADV/" + fileName );
		}
	}
}
