/*
 * Downloads ad settings as JSON when the object starts and chooses one ad network from them.
 * Initialize stores the settings and copies the network priorities into Choices. DecideAdNetwork
 * keeps only the entries with a positive priority and picks one with Rand. The chosen name builds
 * the AdNetworkStandIn held in Ads, which is then initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class UGHAdNetwork : ALRORIOSingleton<UGHAdNetwork>
{
    private const string URL = "http://adsettings.example/admins/gameadverts/UGHAdNetwork/UGHAdNetwork%20-%20Global%20Settings.json";
    private JsonWwwDownloader _jsonWwwDownloader = new JsonWwwDownloader();
    public AdNetwork Ads;

    #region Networks

    public const string ADMOB = "ADMOB";

    public const string CHARTBOOST = "CHARTBOOST";

    public const string APPLOVIN = "APPLOVIN";

    public const string UNITYADS = "UNITYADS";

    public const string AIRPUSH = "AIRPUSH";

    #endregion

    /// <summary>
    /// Only DecideAdNetwork sets this, to false, when no network has a positive priority.
    /// </summary>
    public bool CanShowAds { get; private set; }

    public bool EnableAds { get; set; }

    private UGHAdNetworkSettings _settings;

    private void Start()
    {
        Initialize(() =>
        {
            // If no networks were loaded, DecideAdNetwork throws here inside Initialize's try
            // block, so the error reaches the warning handler below.
            var choice = _settings.AdsEnabled ? DecideAdNetwork() : null;
            if (choice != null)
                (Ads = new AdNetworkStandIn(choice.Network)).Initialize();
        }, exception => Debug.LogWarning("UGHAdNetwork settings failed: " + exception.GetBaseException().Message));
    }

    public void Initialize(Action loadComplete, Action<Exception> loadFailed)
    {
        _jsonWwwDownloader.Download(this, URL, (UGHAdNetworkSettings settings, WWW www) =>
        {
            try
            {
                _settings = settings;

                // When ads are disabled, Choices is not filled and loadComplete still runs.
                if (!_settings.AdsEnabled)
                {
                    Debug.Log("UGHAdNetwork ADS DISABLED.");
                    loadComplete();
                    return;
                }

                Choices = settings.NetworkPriorities.ToList();

                loadComplete();
            }
            catch (Exception exception)
            {
                // With no failure handler, the exception is rethrown to the downloader.
                if (loadFailed == null)
                    throw;

                loadFailed(exception);
            }
        }, loadFailed);
    }

    public List<UGHAdNetworkSettings.AdNetworkPriority> Choices;

    public UGHAdNetworkSettings.AdNetworkPriority DecideAdNetwork()
    {
        if (Choices == null || Choices.Count == 0)
            throw new Exception("No ad networks loaded.");

        // Replaces Choices with the filtered list, so later calls see only positive entries. For
        // example, ADMOB 0 and UNITYADS 2 leave only UNITYADS.
        Choices = Choices.Where(choice => choice.Priority > 0.0f).ToList();

        if (Choices.Count == 0)
        {
            Debug.Log("No ad networks with a priority greater than zero.");
            CanShowAds = false;
            return null;
        }

        // Passes each entry's Priority to Rand.
        return Choices.Rand(adNetworkPriority => adNetworkPriority.Priority);
    }

    
 #region Network Containers

    public abstract class AdNetwork
    {
        public string PublicationId = string.Empty;

        /// <summary>
        /// Starts with two empty units.
        /// </summary>
        public AdUnit[] AdUnits = { new AdUnit(), new AdUnit() };

        [Serializable]
        public class AdUnit
        {
            public string Name = string.Empty;
            public string AndroidId = string.Empty;
            public string IosId = string.Empty;
            public string WindowsPhoneId = string.Empty;
        }

        public abstract void Initialize();

        public abstract void ShowInterstitial();

        public abstract bool BannerReady { get; }

        public abstract void ToggleBanner(bool? show = null);

        public abstract bool RewardVideoReady { get; }

        public abstract void ShowRewardVideo();

        /// <summary>
        /// A network counts as valid only when PublicationId is non-empty.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(PublicationId);
        }
    }
    #endregion

    #region JSON Classes

    public class UGHAdNetworkSettings
    {
        public class AdNetworkPriority
        {
            public string Network = "Unknown AdNetworkPriority";
            /// <summary>
            /// Entries whose JSON has no priority keep -1 and are removed by DecideAdNetwork.
            /// </summary>
            public float Priority = -1f;
        }

        private int _settingsRefreshInterval;
        public bool AdsEnabled;
        public AdNetworkPriority[] NetworkPriorities;

        public int SettingsRefreshInterval
        {
            get { return _settingsRefreshInterval; }
            // Values below 1, such as 0 or -5, become 1.
            set { _settingsRefreshInterval = Mathf.Clamp(value, 1, int.MaxValue); }
        }
    }

    #endregion
}
