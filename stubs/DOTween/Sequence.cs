// Stand-in for DOTween's Sequence (DG.Tweening): nested tweens, callbacks and intervals on one timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        // A nested tween or a callback (Tween null) placed at Time; kept sorted by Time, stable.
        readonly List<(float Time, Tween Tween, TweenCallback Callback)> m_Items = new List<(float, Tween, TweenCallback)>();

        internal Sequence()
        {
        }

        public Sequence Append(Tween Tween)
        {
            return Insert(m_Duration, Tween);
        }

        public Sequence AppendCallback(TweenCallback Callback)
        {
            Place(m_Duration, null, Callback);
            return this;
        }

        public Sequence AppendInterval(float Interval)
        {
            m_Duration += Interval;
            return this;
        }

        public Sequence Insert(float Time, Tween Tween)
        {
            if (Tween == null || Tween.m_Parent != null || Tween.m_Killed)
                return this;
            Tween.m_Parent = this; // from now on only this sequence moves it
            if (Tween.m_Loops < 0)
                Tween.m_Loops = 1;
            Place(Time, Tween, null);
            m_Duration = Math.Max(m_Duration, Time + (float)Tween.FullDuration);
            return this;
        }

        void Place(float Time, Tween Tween, TweenCallback Callback)
        {
            int Index = m_Items.FindIndex(Item => Item.Time > Time);
            m_Items.Insert(Index < 0 ? m_Items.Count : Index, (Time, Tween, Callback));
        }

        internal override bool HasDeadTarget()
        {
            return m_Items.Exists(Item => Item.Tween != null && Item.Tween.HasDeadTarget());
        }

        // Forward: items in time order, callbacks in (From, To] fire, tweens reached take their place.
        // Backward: started tweens in reverse order, no callbacks.
        internal override void Apply(float From, float To, bool Fire)
        {
            bool Forward = To > From;
            for (int I = 0; I < m_Items.Count && !m_Killed; I++)
            {
                var (Time, Tween, Callback) = m_Items[Forward ? I : m_Items.Count - 1 - I];
                if (Tween == null)
                {
                    if (Forward && Fire && From < Time && Time <= To)
                        DOTween.Call(Callback);
                }
                else if (Forward ? Time <= To && Time + Tween.FullDuration > From
                    : Tween.m_Started && Time < From && Time + Tween.FullDuration > To)
                    Tween.Goto(To - Time, Fire);
            }
        }
    }
}
