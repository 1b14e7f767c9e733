using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Telretor.Settings
{
    [CreateAssetMenu(menuName = "Telretor/Settings")]
    public class Settings : ScriptableObject
    {
        [Header("Ad settings")]
        [Space] public PromotionSettings promotion;
        public SquareSettings square;
        public BannerSettings banner;
        public InterstitialSettings interstitial;
        public IncentivizedSettings incentivized;
        public VideoSettings video;

        [Header("Music")]
        [Space] public bool musicEnabledDefault;

        [HideInInspector] public IndexesSettings indexes;
        [HideInInspector] public ServicesSettings services;
        [HideInInspector] public AdvertisementSettings advertisement;

        public enum FetchSettings
        {
            None,
            OnAdvance,
            OnRequest
        }

        public enum DisplaySettings
        {
            None,
            Display
        }

        public enum BannerDisplaySettings
        {
            None,
            OnApplicationStart,
            OnMenuState,
            OnGameState,
            OnFinishState
        }

        [Serializable]
        public struct AdvertisementSetting
        {
            public string ironsource;
            public string admob;
        }

        [Serializable]
        public struct AdvertisementSettings
        {
            public AdvertisementSetting iphone;
            public AdvertisementSetting android;
        }

        [Serializable]
        public struct BannerSettings
        {
            public BannerDisplaySettings display;
        }

        [Serializable]
        public struct IndexesSettings
        {
            public string iphone;
            public string android;
        }

        [Serializable]
        public struct PromotionSettings
        {
            public DisplaySettings display;
        }

        [Serializable]
        public struct ServicesSettings
        {
            public string[] iphone;
            public string[] android;
        }

        [Serializable]
        public struct SquareSettings
        {
            public DisplaySettings display;
            public int frequency;
        }

        [Serializable]
        public struct InterstitialSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;
            public int frequency;
            public int skip;
            public int time;
        }
        
        [Serializable]
        public struct IncentivizedSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;
        }

        [Serializable]
        public struct VideoSettings
        {
            public DisplaySettings display;
            public FetchSettings fetch;
        }
    }
}
