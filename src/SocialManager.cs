/*
 * Wraps Google Play Games sign-in, achievements and one leaderboard through Unity's Social API, as
 * a persistent singleton. Start activates the Play Games platform, which has to happen before the
 * Social calls here reach it. A caller can store one callback with SetCb. GoogleLogin runs that
 * callback after a successful sign-in and clears it whether or not sign-in works. The auto-login
 * flag is only stored and returned here.
 */
using UnityEngine;

public class SocialManager : GlobalSingleton<SocialManager> {

	public delegate void cbDelegate();
	/// <summary>
	/// Held until the next sign-in attempt finishes.
	/// </summary>
	cbDelegate m_delCB;

	bool bAutoLogin;

	#region Init
	public override void Start() { Init(); }

	public void Init() {
		GooglePlayGames.PlayGamesPlatform.Activate ();
	}

	public void Free() {
	}
	#endregion

	#region GPGS
	public void GoogleLogin() {
		// When the user is already signed in, nothing is authenticated and the stored callback
		// stays pending; only a log line is written.
		if (Social.localUser.authenticated == false) {
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					if(m_delCB != null)
						m_delCB();
				} else {
					Debug.Log("Authentication failed.");
				}

				// Cleared after success or failure, so each stored callback runs at most once.
				m_delCB = null;
			});
		}
		else {
			Debug.Log("Signing out.");
		}
	}

	public void GoogleLogout() {

		((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
	}

	public bool IsGoogleLogin() {
		return Social.localUser.authenticated;
	}

	/// <summary>
	/// Each player id has eight achievements: area 3 of worlds 1 to 7 and area 4 of world 7. For
	/// example, player 1, world 2, area 3 unlocks the tenth ID. Any other player or stage unlocks
	/// nothing.
	/// </summary>
	public void Achevement(int playerid, int worldId, int areaId) {
		Debug.Log("Achevement:" + worldId + ":" + areaId);
		if (playerid == 0) {
			if(worldId == 1 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_01");
			} else if(worldId == 2 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_02");
			} else if(worldId == 3 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_03");
			} else if(worldId == 4 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_04");
			} else if(worldId == 5 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_05");
			} else if(worldId == 6 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_06");
			} else if(worldId == 7 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_07");
			} else if(worldId == 7 && areaId == 4) {
				UnlockAchievement("ACHIEVEMENT_ID_08");
			}
		} else if(playerid == 1) {
			if(worldId == 1 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_09");
			} else if(worldId == 2 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_10");
			} else if(worldId == 3 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_11");
			} else if(worldId == 4 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_12");
			} else if(worldId == 5 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_13");
			} else if(worldId == 6 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_14");
			} else if(worldId == 7 && areaId == 3) {
				UnlockAchievement("ACHIEVEMENT_ID_15");
			} else if(worldId == 7 && areaId == 4) {
				UnlockAchievement("ACHIEVEMENT_ID_16");
			}
		}
	}

	public void UnlockAchievement(string strGID) {
		// Progress 100 marks the achievement fully unlocked; no completion callback is passed.
		Social.ReportProgress (strGID, 100, null);
	}

	public void ShowAchievementUI() {
		if (!IsGoogleLogin ()) {
			return;
		}
		Social.ShowAchievementsUI ();
	}

	public void ReportScore(int score) {
		// The success result is ignored.
		Social.ReportScore(score , "LEADERBOARD_ID", (bool success) => {
			if(success) {
			}
		});
	}

	public void ShowLeaderboardUI() {
		if (!IsGoogleLogin ()) {
			return;
		}
		Social.ShowLeaderboardUI ();
	}

	public void SetAutoLogin(bool bLogin) {
		bAutoLogin = bLogin;
	}

	public bool GetAutoLogin() {
		return bAutoLogin;
	}

	public void SetCb(cbDelegate cb = null) {
		m_delCB = cb;
	}
	#endregion
}
