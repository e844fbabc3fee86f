using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Signs in to the online game service and syncs achievements and scores at startup.
/// </summary>
public class StartupGameCenter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Everything else waits for this callback; nothing is reported if sign-in fails.
		Social.localUser.Authenticate(HandleAuthenticated);
	}
	
	//Callback that gets called when the user has been authenticated.
	private void HandleAuthenticated(Boolean success)
	{
		if (success) 
		{
			Social.LoadAchievements(HandleAchievementsLoaded);
		}
	}

	// Callback that gets called when players loaded from a call above.
	private void HandleFriendsLoaded(Boolean success)
	{
		foreach(IUserProfile profile in Social.localUser.friends)
		{
		}
	}

	//A Callback that gets called when the player's achievements have been loaded.
	private void HandleAchievementsLoaded(IAchievement[] achievements)
	{
		// IDs already known to the service, used to skip re-reporting.
		List<string> knownIds = new List<string> ();
		foreach (IAchievement ach in achievements) {
			knownIds.Add(ach.id);
		}

		// Local achievement state is refreshed before the report list is read.
		ShopData.Instance.AchievementKingOfHunters ();
		List<AchievementData> locallist = ShopData.Instance.GetAchievementListReport ();

		if (Social.localUser.authenticated) {
			foreach (AchievementData ad in locallist) {
				// Local IDs map to service IDs by the "achiv_" prefix.
				if (knownIds.Contains("achiv_" + ad.ID)) {
						continue;
				}
				// Achievements and scores are only sent on iPhone builds.
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					// Always reported as fully complete (100 percent).
					Social.ReportProgress ("achiv_" + ad.ID, 100, HandleProgressReported);
				}
			}

			ReportScoreKill();
			ReportScoreCoins();
			ReportScoreGems();
		}
	}

	private void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions)
	{
	}

	public void AchievementAccesorryExpert() {
	}

	//A Function that can report progress to an achievement
	public void ReportProgress(string achievementId, double progress)
	{
		if (Social.localUser.authenticated) {
			Social.ReportProgress(achievementId, progress, HandleProgressReported);
		}
	}

	//Callback that gets called after an achievement has been reported.
	private void HandleProgressReported(Boolean success)
	{
		if (success) {
		}
	}

	//A function to show the achievements
	public void ShowAchievements() 
	{
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI();
		}
	}

	public void ReportScoreKill(){
		ReportScore("tk_lb", ShopData.Instance.GetKilledCount());
	}

	public void ReportScoreCoins(){
		ReportScore("tc_lb", ShopData.Instance.GetCoin());
	}

	public void ReportScoreGems(){
		ReportScore("tg_lb", ShopData.Instance.GetStone());
	}

	/// <summary>
	/// Does nothing unless signed in on iPhone.
	/// </summary>
	public void ReportScore(string leaderboardId, long score)
	{
		if (Social.localUser.authenticated) {
			if(Application.platform == RuntimePlatform.IPhonePlayer){
			Social.ReportScore(score, leaderboardId, HandleScoreReported);
			}
		}
	}

	//Callback thats get called when the score has been reported.
	public void HandleScoreReported(Boolean success)
	{
	}

	public void ShowLeaderboard()
	{
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI();
		}
	}
}
