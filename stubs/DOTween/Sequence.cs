// Stand-in for DOTween's Sequence (DG.Tweening): nested tweens, callbacks and intervals on one timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        // A nested tween or a callback (m_Tween null) placed at m_Time; kept sorted by m_Time, stable.
        sealed class Entry
        {
            public float m_Time;
            public Tween m_Tween;
            public TweenCallback m_Callback;
        }

        readonly List<Entry> m_Items = new List<Entry>();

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
            int Index = m_Items.FindIndex(Item => Item.m_Time > Time);
            m_Items.Insert(Index < 0 ? m_Items.Count : Index,
                new Entry { m_Time = Time, m_Tween = Tween, m_Callback = Callback });
        }

        internal override bool HasDeadTarget()
        {
            return m_Items.Exists(Item => Item.m_Tween != null && Item.m_Tween.HasDeadTarget());
        }

        // Forward: items in time order, callbacks in (From, To] fire, tweens reached take their place.
        // Backward: started tweens in reverse order, no callbacks.
        internal override void Apply(float From, float To, bool Fire)
        {
            bool Forward = To > From;
            for (int i = 0; i < m_Items.Count && !m_Killed; i++)
            {
                Entry Item = m_Items[Forward ? i : m_Items.Count - 1 - i];
                float Time = Item.m_Time;
                Tween Tween = Item.m_Tween;
                if (Tween == null)
                {
                    if (Forward && Fire && From < Time && Time <= To)
                        DOTween.Call(Item.m_Callback);
                }
                else if (Forward ? Time <= To && Time + Tween.FullDuration > From
                    : Tween.m_Started && Time < From && Time + Tween.FullDuration > To)
                    Tween.Goto(To - Time, Fire);
            }
        }
    }
}
