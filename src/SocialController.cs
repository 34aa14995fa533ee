/*
 * Starts the Facebook, Google Play Games and Firebase SDKs when this object wakes. Facebook either
 * initializes with InitCallback as its completion handler or, if it is already initialized, just
 * records an app activation. Play Games is made the active platform with a default configuration.
 * Firebase checks its dependencies asynchronously and sets the static firebaseInitialized flag
 * only when they are available, so other code can test that flag before using analytics.
 */
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using System;

public class SocialController : MonoBehaviour {
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    public static bool firebaseInitialized = false;
    void Awake() {
        if (!FB.IsInitialized) {
            FB.Init(InitCallback, OnHideUnity);
        } else {
            FB.ActivateApp();
        }

        PlayGamesClientConfiguration config = new
               PlayGamesClientConfiguration.Builder()
               .Build();
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        // The continuation runs after Awake has returned, so firebaseInitialized reads false until
        // the check completes.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            DependencyStatus status = task.Result;
            if (status == DependencyStatus.Available) {
                InitializeFirebase();
            } else {
                Debug.LogError(String.Format(
                  "Could not resolve all Firebase dependencies: {0}", status));
            }
        });
    }

    

    void InitializeFirebase() {
        Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        firebaseInitialized = true;
    }
    void OnHideUnity(bool isGameShown) {
    }

    void InitCallback() {
        if (FB.IsInitialized) {
            // Signal an app activation App Event
            FB.ActivateApp();
            FB.LogAppEvent("Scene_Login", null, null);
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
    void Update() {

    }
}
