// Stand-in for DOTween's TweenSettingsExtensions (DG.Tweening): chainable settings and callbacks returning the same tween.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Each setting or callback extension stores its value on the tween through the shared helper
    /// With and returns that same tween, so calls can be chained. SetLoops stores -1 for any
    /// negative count and at least 1 otherwise. Pause calls the tween's Stop rather than setting a
    /// field.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        static T With<T>(T Tween, Action<Tween> Change) where T : Tween
        {
            Change(Tween);
            return Tween;
        }

        // Loops -1: forever.
        public static T SetLoops<T>(this T Tween, int Loops, LoopType LoopType = LoopType.Restart) where T : Tween
        {
            return With(Tween, Settings =>
            {
                Settings.m_Loops = Loops < 0 ? -1 : Math.Max(1, Loops);
                Settings.m_LoopType = LoopType;
            });
        }

        public static T SetEase<T>(this T Tween, Ease Ease) where T : Tween
        {
            return With(Tween, Settings => Settings.m_Ease = Ease);
        }

        public static T SetAutoKill<T>(this T Tween, bool AutoKillOnCompletion = true) where T : Tween
        {
            return With(Tween, Settings => Settings.m_AutoKill = AutoKillOnCompletion);
        }

        // True: runs on unscaled time, ignoring Time.timeScale.
        public static T SetUpdate<T>(this T Tween, bool IsIndependentUpdate) where T : Tween
        {
            return With(Tween, Settings => Settings.m_Unscaled = IsIndependentUpdate);
        }

        public static T SetDelay<T>(this T Tween, float Delay) where T : Tween
        {
            return With(Tween, Settings => Settings.m_Delay = Delay);
        }

        // Each On* replaces the callback; null removes it.
        public static T OnComplete<T>(this T Tween, TweenCallback Action) where T : Tween
        {
            return With(Tween, Settings => Settings.m_OnComplete = Action);
        }

        public static T OnPlay<T>(this T Tween, TweenCallback Action) where T : Tween
        {
            return With(Tween, Settings => Settings.m_OnPlay = Action);
        }

        public static T OnPause<T>(this T Tween, TweenCallback Action) where T : Tween
        {
            return With(Tween, Settings => Settings.m_OnPause = Action);
        }

        public static T OnRewind<T>(this T Tween, TweenCallback Action) where T : Tween
        {
            return With(Tween, Settings => Settings.m_OnRewind = Action);
        }

        public static T OnStepComplete<T>(this T Tween, TweenCallback Action) where T : Tween
        {
            return With(Tween, Settings => Settings.m_OnStepComplete = Action);
        }

        // Fires OnPause if it was playing (a new tween is: it autoplays).
        public static T Pause<T>(this T Tween) where T : Tween
        {
            return With(Tween, Settings => Settings.Stop());
        }
    }
}
