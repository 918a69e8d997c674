// Stand-in for DOTween's DOTween class and enums (DG.Tweening): creates sequences, runs every tween once a frame.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum ScrambleMode { None, All }

    public enum Ease { Linear, OutQuad, OutBack, OutBounce }

    public static class DOTween
    {
        internal static readonly List<Tween> m_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills every tween (the player's reset); returns how many there were.
        public static int KillAll(bool Complete = false)
        {
            int Count = m_Tweens.Count;
            foreach (Tween Tween in m_Tweens.ToArray())
                Tween.Kill(Complete);
            m_Tweens.Clear();
            return Count;
        }

        internal static T Add<T>(T Tween) where T : Tween
        {
            m_Tweens.Add(Tween);
            return Tween;
        }

        // Called by the player once a frame, after Update and coroutines. Tweens made by callbacks here start next frame.
        internal static void PlayerUpdate(float DeltaTime, float UnscaledDeltaTime)
        {
            foreach (Tween Tween in m_Tweens.ToArray())
            {
                if (Tween.m_Killed || Tween.m_Parent != null)
                    continue;
                if (Tween.HasDeadTarget())
                {
                    Tween.m_Killed = true; // safe mode: the target was destroyed, die quietly
                    continue;
                }
                try
                {
                    Tween.Update(Tween.m_Unscaled ? UnscaledDeltaTime : DeltaTime);
                }
                catch (Exception Error)
                {
                    Tween.m_Killed = true;
                    UnityEngine.Debug.LogException(Error);
                }
            }
            m_Tweens.RemoveAll(Tween => Tween.m_Killed || Tween.m_Parent != null);
        }

        internal static void Call(TweenCallback Callback)
        {
            if (Callback != null)
                UnityEngine.Player.Call(() => Callback());
        }

        // Eased value of Progress in [0, 1]; Back overshoots with 1.70158.
        internal static float Evaluate(Ease Ease, float Progress)
        {
            const float Overshoot = 1.70158f;
            switch (Ease)
            {
                case Ease.Linear: return Progress;
                case Ease.OutBack: return 1 + (Progress - 1) * (Progress - 1) * ((Overshoot + 1) * (Progress - 1) + Overshoot);
                case Ease.OutBounce: return Bounce(Progress);
                default: return Progress * (2 - Progress); // OutQuad, DOTween's default
            }
        }

        static float Bounce(float Progress)
        {
            float Scaled = Progress * 2.75f; // a fall, then bounces of heights 1/4, 1/16, 1/64
            if (Scaled < 1)
                return Scaled * Scaled;
            if (Scaled < 2)
                return (Scaled - 1.5f) * (Scaled - 1.5f) + 0.75f;
            if (Scaled < 2.5f)
                return (Scaled - 2.25f) * (Scaled - 2.25f) + 0.9375f;
            return (Scaled - 2.625f) * (Scaled - 2.625f) + 0.984375f;
        }
    }
}
