// Stand-in for the Google Mobile Ads (AdMob) Unity plugin's API: no ad network here; every banner loads at once as a blank
// one; a reward video takes a few seconds to load (unscaled clock), so right after one is watched the next is not loaded yet.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing here; the plugin's Initialize starts the Mobile Ads SDK.
        /// </summary>
        public static void Initialize(string AppId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public int Width { get; }
        public int Height { get; }

        public AdSize(int Width, int Height)
        {
            this.Width = Width;
            this.Height = Height;
        }
    }

    public enum AdPosition { Bottom, Center }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        private static readonly List<BannerView> m_Shown = new List<BannerView>();
        private readonly string m_AdUnitId;
        private readonly AdSize m_Size;
        private readonly AdPosition m_Position;
        private bool m_Destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Handlers are dropped, so it never fires; the plugin raises it when a load fails.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        static BannerView()
        {
            Player.m_Overlays.Add(Describe);
        }

        public BannerView(string AdUnitId, AdSize Size, AdPosition Position)
        {
            m_AdUnitId = AdUnitId;
            m_Size = Size;
            m_Position = Position;
        }

        // As with the plugin, a banner that loads is shown until hidden.
        public void LoadAd(AdRequest Request)
        {
            // OnAdLoaded fires before LoadAd returns; the plugin loads over the network and raises
            // it later.
            Show();
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!m_Destroyed && !m_Shown.Contains(this))
            {
                m_Shown.Add(this);
            }
        }

        public void Hide()
        {
            m_Shown.Remove(this);
        }

        public void Destroy()
        {
            m_Destroyed = true;
            Hide();
        }

        // The player's reset: a new game starts with no banner on screen and a fresh video.
        internal static void Reset()
        {
            m_Shown.Clear();
            RewardBasedVideoAd.Reset();
        }

        private static IEnumerable<string> Describe()
        {
            foreach (BannerView Banner in m_Shown.ToArray())
            {
                yield return "ad banner " + Banner.m_AdUnitId + " at " + Banner.m_Position + ", "
                    + Banner.m_Size.Width + "x" + Banner.m_Size.Height + " dp";
            }
        }
    }

    public class RewardBasedVideoAd
    {
        internal const float LoadSeconds = 3;
        private string m_AdUnitId;
        private float m_ReadyAt = float.PositiveInfinity;

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        internal static void Reset() { Instance = new RewardBasedVideoAd(); }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }

        private RewardBasedVideoAd()
        {
        }

        /// <summary>
        /// The request is ignored and the load always succeeds after LoadSeconds of unscaled time;
        /// in the plugin it depends on the network and can fail.
        /// </summary>
        public void LoadAd(AdRequest Request, string AdUnitId)
        {
            m_AdUnitId = AdUnitId;
            m_ReadyAt = Time.unscaledTime + LoadSeconds;
        }

        public bool IsLoaded()
        {
            return Time.unscaledTime >= m_ReadyAt;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            m_ReadyAt = float.PositiveInfinity;
            Player.Print("ad video " + m_AdUnitId + " played to the end");
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
