/*
 * Wraps the native plugin's game services for this object. CheackAvaible records whether the
 * services are up and, if the local user is not signed in, authenticates them; after a successful
 * sign-in it loads the saved game from the cloud. The two flags it sets gate later calls:
 * SignOutServices acts only when the services were available, and SendAchiev only when the user is
 * authenticated. The UI and score calls go straight to the plugin. Each plugin call is given a
 * shared static callback that at most logs the outcome.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Demo;

public class NPScr : MonoBehaviour {
    public bool _isAvailable; // da li je servis gore (da li service radi ili ne)
    public bool _isAuthenticated;

    public void CheackAvaible() {
        _isAvailable = NPBinding.GameServices.IsAvailable();
        if (_isAvailable) {
            _isAuthenticated = NPBinding.GameServices.LocalUser.IsAuthenticated;
            if (!_isAuthenticated) {
                NPBinding.GameServices.LocalUser.Authenticate((bool success, string _error) => {
                    if (success) {
                        _isAuthenticated = NPBinding.GameServices.LocalUser.IsAuthenticated;
                        // Podizanje progresa igre
                        SaveGameScr saveGameScr = GetComponent<SaveGameScr>();
                        // Needs a SaveGameScr on the same GameObject, and only runs after a
                        // successful sign-in, so cloud progress is never loaded for a signed-out
                        // user.
                        saveGameScr.LoadGame("cloud");
                        Debug.Log("Authentificated _success " + success);
                    } else {
                        Debug.Log("Sign-In Failed with error " + _error);
                    }
                });
            }
        }
    }

    static LocalUser.SignOutCompletion signOutCompletion = (
        (bool _success, string _error) =>
        {
            if(_success)
            {
                Debug.Log(string.Format("[ServiceHelper] SignOutServices : success='{0}'; error='{1}'", _success, _error)); 
            }
        }
    );

    public void SignOutServices()
    {
        if (_isAvailable)
        {
            LocalUser localUser = NPBinding.GameServices.LocalUser;
            localUser.SignOut(signOutCompletion);
            // Cleared as soon as sign-out is requested, before its callback reports, so
            // achievement progress stops being sent at once.
            _isAuthenticated = false;
        }
    }

    static GameServices.GameServiceViewClosed viewClosed = (
        _error =>
        { 
            Debug.Log(string.Format("[ServiceHelper] ShowAchevs : error='{0}'", _error)); 
        }
    );

    public void ShowAchevs()
    {
        NPBinding.GameServices.ShowAchievementsUI(viewClosed);
    }

    static Achievement.ReportProgressCompletion reportProgressCompletion = (
        (bool _success, string _error) =>
        {
            Debug.Log(string.Format("[ServicesHelper] SendAchiev: success='{0}'; error='{1}'", _success, _error));
        }
    );

    public void SendAchiev(string achievId, long value) 
    {
        // Set by CheackAvaible and cleared by SignOutServices, so progress is dropped while signed out.
        if(_isAuthenticated)
        {
            int steps = NPBinding.GameServices.GetNoOfStepsForCompletingAchievement(achievId);
            // Turns raw progress into a percentage of the achievement's steps: a value of 3
            // against 4 steps gives 75, and 6 against 4 gives 150, which is capped to 100 below.
            double percentage = (double)value / steps * 100;
            if(percentage > 100) percentage = 100;
            NPBinding.GameServices.ReportProgressWithGlobalID(achievId, percentage, reportProgressCompletion);
        }
    }

    static GameServices.GameServiceViewClosed view = (
        _error =>
        { 
            Debug.Log(string.Format("[ServiceHelper] ShowLeaderbord : error='{0}'", _error)); 
        }
    );

    public void ShowLiderBoard(string leaderboardId)
    {
        // Always opens the all-time view of the board.
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(leaderboardId, eLeaderboardTimeScope.ALL_TIME, view);
    }

    static Score.ReportScoreCompletion reportScoreCompletion = (
        (bool _success, string _error) =>
        {
            Debug.Log(string.Format("[ServiceHelper] SendCoins : success='{0}'; error='{1}'", _success, _error));
        }
    );

    public void SendScore(string leaderboardId, long value)
    {
        // Unlike SendAchiev, this sends the score whatever the authentication flag holds.
        NPBinding.GameServices.ReportScoreWithGlobalID(leaderboardId, value, reportScoreCompletion);
    }
}
