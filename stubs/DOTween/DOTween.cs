// Stand-in for DOTween's DOTween class and enums (DG.Tweening): creates sequences, runs every tween once a frame.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack, InBounce, OutBounce }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills every tween (the player's reset); returns how many there were.
        public static int KillAll(bool Complete = false)
        {
            int Count = s_Tweens.Count;
            foreach (Tween T in s_Tweens.ToArray())
                T.Kill(Complete);
            s_Tweens.Clear();
            return Count;
        }

        internal static T Add<T>(T Tween) where T : Tween
        {
            s_Tweens.Add(Tween);
            return Tween;
        }

        // Called by the player once a frame, after Update and coroutines. Tweens made by callbacks here start next frame.
        internal static void PlayerUpdate(float DeltaTime, float UnscaledDeltaTime)
        {
            foreach (Tween T in s_Tweens.ToArray())
            {
                if (T.m_Killed || T.m_Parent != null)
                    continue;
                if (T.HasDeadTarget())
                {
                    T.m_Killed = true; // safe mode: the target was destroyed, die quietly
                    continue;
                }
                try
                {
                    T.Update(T.m_Unscaled ? UnscaledDeltaTime : DeltaTime);
                }
                catch (Exception E)
                {
                    T.m_Killed = true;
                    UnityEngine.Debug.LogException(E);
                }
            }
            s_Tweens.RemoveAll(T => T.m_Killed || T.m_Parent != null);
        }

        internal static void Call(TweenCallback Callback)
        {
            if (Callback != null)
                UnityEngine.Player.Call(() => Callback());
        }

        // Eased progress for X in [0, 1]; Back overshoots with 1.70158.
        internal static float Evaluate(Ease Ease, float X)
        {
            const float S = 1.70158f;
            switch (Ease)
            {
                case Ease.Linear: return X;
                case Ease.InQuad: return X * X;
                case Ease.InOutQuad: return X < 0.5f ? 2 * X * X : 1 - 2 * (1 - X) * (1 - X);
                case Ease.InBack: return X * X * ((S + 1) * X - S);
                case Ease.OutBack: return 1 + (X - 1) * (X - 1) * ((S + 1) * (X - 1) + S);
                case Ease.InBounce: return 1 - Bounce(1 - X);
                case Ease.OutBounce: return Bounce(X);
                default: return X * (2 - X); // OutQuad, DOTween's default
            }
        }

        static float Bounce(float X)
        {
            float K = X * 2.75f; // a fall, then bounces of heights 1/4, 1/16, 1/64
            if (K < 1)
                return K * K;
            if (K < 2)
                return (K - 1.5f) * (K - 1.5f) + 0.75f;
            if (K < 2.5f)
                return (K - 2.25f) * (K - 2.25f) + 0.9375f;
            return (K - 2.625f) * (K - 2.625f) + 0.984375f;
        }
    }
}
