// Stand-in for DOTween's shortcut extensions (DG.Tweening): DO* tweens on transforms, images and texts, DOComplete.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random s_Random = new System.Random(1);

        // Startup runs when the tween starts: it reads the start value and returns the setter of eased progress.
        static Tweener Make(UnityEngine.Object Target, float Duration, Func<Action<float>> Startup)
            => DOTween.Add(new Tweener(Target, Duration, Startup));

        static Tweener Float(UnityEngine.Object Target, float Duration, Func<float> Get, Action<float> Set, float End,
            bool Snapping = false)
        {
            return Make(Target, Duration, () =>
            {
                float Start = Get();
                return T => Set(Lerp(Start, End, T, Snapping));
            });
        }

        static Tweener Vector(UnityEngine.Object Target, float Duration, Func<Vector3> Get, Action<Vector3> Set, Vector3 End,
            bool Snapping = false)
        {
            return Make(Target, Duration, () =>
            {
                Vector3 Start = Get();
                return T => Set(Lerp(Start, End, T, Snapping));
            });
        }

        static float Lerp(float From, float To, float T, bool Snapping = false)
        {
            float Value = From + (To - From) * T;
            return Snapping ? MathF.Round(Value) : Value;
        }

        static Vector3 Lerp(Vector3 From, Vector3 To, float T, bool Snapping = false)
            => new Vector3(Lerp(From.x, To.x, T, Snapping), Lerp(From.y, To.y, T, Snapping), Lerp(From.z, To.z, T, Snapping));

        // The angle equivalent to To that is nearest to From.
        static float Nearest(float From, float To)
        {
            float Delta = (To - From) % 360;
            return From + (Delta > 180 ? Delta - 360 : Delta < -180 ? Delta + 360 : Delta);
        }

        // Sets the world rotation. Fast: the shortest way; FastBeyond360: from the start angles literally to EndValue.
        public static Tweener DORotate(this Transform Target, Vector3 EndValue, float Duration, RotateMode Mode = RotateMode.Fast)
        {
            return Make(Target, Duration, () =>
            {
                Vector3 Start = Target.eulerAngles, End = EndValue;
                if (Mode == RotateMode.Fast)
                    End = new Vector3(Nearest(Start.x, End.x), Nearest(Start.y, End.y), Nearest(Start.z, End.z));
                return T => Target.rotation = Quaternion.Euler(Lerp(Start, End, T));
            });
        }

        public static Tweener DOMove(this Transform Target, Vector3 EndValue, float Duration, bool Snapping = false)
            => Vector(Target, Duration, () => Target.position, V => Target.position = V, EndValue, Snapping);

        public static Tweener DOScale(this Transform Target, Vector3 EndValue, float Duration)
            => Vector(Target, Duration, () => Target.localScale, V => Target.localScale = V, EndValue);

        public static Tweener DOScale(this Transform Target, float EndValue, float Duration)
            => Target.DOScale(new Vector3(EndValue, EndValue, EndValue), Duration);

        public static Tweener DOAnchorPos(this RectTransform Target, Vector2 EndValue, float Duration, bool Snapping = false)
            => Vector(Target, Duration, () => Target.anchoredPosition, V => Target.anchoredPosition = V, EndValue, Snapping);

        // The one-axis shortcuts leave the other axes alone, so an X and a Y tween can run at once.
        public static Tweener DOAnchorPosX(this RectTransform Target, float EndValue, float Duration, bool Snapping = false)
            => Float(Target, Duration, () => Target.anchoredPosition.x,
                X => Target.anchoredPosition = new Vector2(X, Target.anchoredPosition.y), EndValue, Snapping);

        public static Tweener DOAnchorPosY(this RectTransform Target, float EndValue, float Duration, bool Snapping = false)
            => Float(Target, Duration, () => Target.anchoredPosition.y,
                Y => Target.anchoredPosition = new Vector2(Target.anchoredPosition.x, Y), EndValue, Snapping);

        public static Tweener DOLocalMoveY(this Transform Target, float EndValue, float Duration, bool Snapping = false)
            => Float(Target, Duration, () => Target.localPosition.y, Y => Target.localPosition =
                new Vector3(Target.localPosition.x, Y, Target.localPosition.z), EndValue, Snapping);

        public static Tweener DOScaleY(this Transform Target, float EndValue, float Duration)
            => Float(Target, Duration, () => Target.localScale.y,
                Y => Target.localScale = new Vector3(Target.localScale.x, Y, Target.localScale.z), EndValue);

        public static Tweener DOFillAmount(this Image Target, float EndValue, float Duration)
            => Float(Target, Duration, () => Target.fillAmount, V => Target.fillAmount = V, EndValue);

        // Alpha only: the colour's RGB is read again at each step.
        public static Tweener DOFade(this Graphic Target, float EndValue, float Duration)
        {
            return Float(Target, Duration, () => Target.color.a, A =>
            {
                Color Color = Target.color;
                Color.a = A;
                Target.color = Color;
            }, EndValue);
        }

        // Reveals EndValue from the left; the rest shows the old text or, when scrambled, random characters.
        public static Tweener DOText(this Text Target, string EndValue, float Duration, bool RichTextEnabled = true,
            ScrambleMode ScrambleMode = ScrambleMode.None, string ScrambleChars = null)
        {
            string End = EndValue ?? "", Chars = ScrambleMode == ScrambleMode.Custom ? ScrambleChars ?? ""
                : ScrambleMode == ScrambleMode.Numerals ? "0123456789" : "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            return Make(Target, Duration, () =>
            {
                string Start = Target.text ?? "";
                return T =>
                {
                    int Shown = T >= 1 ? End.Length : (int)(Math.Clamp(T, 0, 1) * End.Length);
                    string Value = End.Substring(0, Shown);
                    if (Shown < End.Length && ScrambleMode == ScrambleMode.None)
                        Value += Start.Substring(Math.Min(Shown, Start.Length));
                    else if (Chars.Length > 0)
                        for (int I = Shown; I < End.Length; I++)
                            Value += Chars[s_Random.Next(Chars.Length)];
                    Target.text = Value;
                };
            });
        }

        // Completes the tweens made on this target (running or paused), but not endless or nested ones; returns how many.
        public static int DOComplete(this Component Target, bool WithCallbacks = false)
        {
            int Count = 0;
            foreach (Tween Tween in DOTween.s_Tweens.ToArray())
            {
                if (Tween is Tweener Tweener && Tweener.IsOn(Target) && !Tween.m_Killed && Tween.m_Parent == null
                    && !Tween.m_Done && Tween.m_Loops > 0)
                {
                    Tween.Complete();
                    Count++;
                }
            }
            return Count;
        }
    }
}
