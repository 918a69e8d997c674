// Stand-in for DOTween's shortcut extensions (DG.Tweening): DO* tweens on transforms, images and texts, DOComplete.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random m_Random = new System.Random(1);

        // Startup runs when the tween starts: it reads the start value and returns the setter of eased progress.
        static Tweener Make(UnityEngine.Object Target, float Duration, Func<Action<float>> Startup)
        {
            return DOTween.Add(new Tweener(Target, Duration, Startup));
        }

        static Tweener Float(UnityEngine.Object Target, float Duration, Func<float> Get, Action<float> Set, float End,
            bool Snapping = false)
        {
            return Make(Target, Duration, () =>
            {
                float Start = Get();
                return Progress => Set(Lerp(Start, End, Progress, Snapping));
            });
        }

        static Tweener Vector(UnityEngine.Object Target, float Duration, Func<Vector3> Get, Action<Vector3> Set, Vector3 End,
            bool Snapping = false)
        {
            return Make(Target, Duration, () =>
            {
                Vector3 Start = Get();
                return Progress => Set(Lerp(Start, End, Progress, Snapping));
            });
        }

        static float Lerp(float From, float To, float Progress, bool Snapping = false)
        {
            float Value = From + (To - From) * Progress;
            return Snapping ? MathF.Round(Value) : Value;
        }

        static Vector3 Lerp(Vector3 From, Vector3 To, float Progress, bool Snapping = false)
        {
            return new Vector3(Lerp(From.x, To.x, Progress, Snapping), Lerp(From.y, To.y, Progress, Snapping),
                Lerp(From.z, To.z, Progress, Snapping));
        }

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
                return Progress => Target.rotation = Quaternion.Euler(Lerp(Start, End, Progress));
            });
        }

        public static Tweener DOMove(this Transform Target, Vector3 EndValue, float Duration, bool Snapping = false)
        {
            return Vector(Target, Duration, () => Target.position, Value => Target.position = Value, EndValue, Snapping);
        }

        public static Tweener DOScale(this Transform Target, Vector3 EndValue, float Duration)
        {
            return Vector(Target, Duration, () => Target.localScale, Value => Target.localScale = Value, EndValue);
        }

        public static Tweener DOAnchorPos(this RectTransform Target, Vector2 EndValue, float Duration, bool Snapping = false)
        {
            return Vector(Target, Duration, () => Target.anchoredPosition, Value => Target.anchoredPosition = Value, EndValue,
                Snapping);
        }

        // The one-axis shortcuts leave the other axes alone, so an X and a Y tween can run at once.
        public static Tweener DOAnchorPosX(this RectTransform Target, float EndValue, float Duration, bool Snapping = false)
        {
            return Float(Target, Duration, () => Target.anchoredPosition.x,
                Value => Target.anchoredPosition = new Vector2(Value, Target.anchoredPosition.y), EndValue, Snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform Target, float EndValue, float Duration, bool Snapping = false)
        {
            return Float(Target, Duration, () => Target.anchoredPosition.y,
                Value => Target.anchoredPosition = new Vector2(Target.anchoredPosition.x, Value), EndValue, Snapping);
        }

        public static Tweener DOLocalMoveY(this Transform Target, float EndValue, float Duration, bool Snapping = false)
        {
            return Float(Target, Duration, () => Target.localPosition.y, Value => Target.localPosition =
                new Vector3(Target.localPosition.x, Value, Target.localPosition.z), EndValue, Snapping);
        }

        public static Tweener DOScaleY(this Transform Target, float EndValue, float Duration)
        {
            return Float(Target, Duration, () => Target.localScale.y,
                Value => Target.localScale = new Vector3(Target.localScale.x, Value, Target.localScale.z), EndValue);
        }

        public static Tweener DOFillAmount(this Image Target, float EndValue, float Duration)
        {
            return Float(Target, Duration, () => Target.fillAmount, Value => Target.fillAmount = Value, EndValue);
        }

        // Alpha only: the colour's RGB is read again at each step.
        public static Tweener DOFade(this Graphic Target, float EndValue, float Duration)
        {
            return Float(Target, Duration, () => Target.color.a, Alpha =>
            {
                Color Color = Target.color;
                Color.a = Alpha;
                Target.color = Color;
            }, EndValue);
        }

        // Reveals EndValue from the left; the rest shows the old text or, when scrambled, random characters.
        public static Tweener DOText(this Text Target, string EndValue, float Duration, bool RichTextEnabled = true,
            ScrambleMode ScrambleMode = ScrambleMode.None)
        {
            // Scrambling draws only A to Z here; DOTween's ScrambleMode.All also uses lowercase
            // letters and digits.
            string End = EndValue ?? "", Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            // RichTextEnabled is ignored here, so tags are revealed character by character;
            // DOTween with it true keeps each rich-text tag whole.
            return Make(Target, Duration, () =>
            {
                string Start = Target.text ?? "";
                return Progress =>
                {
                    int Shown = Progress >= 1 ? End.Length : (int)(Math.Clamp(Progress, 0, 1) * End.Length);
                    string Value = End.Substring(0, Shown);
                    if (Shown < End.Length && ScrambleMode == ScrambleMode.None)
                        Value += Start.Substring(Math.Min(Shown, Start.Length));
                    else
                        for (int i = Shown; i < End.Length; i++)
                            Value += Chars[m_Random.Next(Chars.Length)];
                    Target.text = Value;
                };
            });
        }

        // Completes the tweens made on this target (running or paused), but not endless or nested ones; returns how many.
        public static int DOComplete(this Component Target, bool WithCallbacks = false)
        {
            int Count = 0;
            foreach (Tween Tween in DOTween.m_Tweens.ToArray())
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
