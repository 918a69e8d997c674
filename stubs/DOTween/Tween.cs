// Stand-in for DOTween's Tween and Tweener (DG.Tweening): clock, delay, loops, play state and callbacks.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float m_Duration, m_Delay;
        internal double m_DelayElapsed, m_Position; // m_Position: time played, all loops (double: no drift)
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_AutoKill = true, m_Playing = true, m_Backwards, m_Started, m_Done, m_Killed, m_Unscaled;
        internal Sequence m_Parent;
        internal TweenCallback m_OnComplete, m_OnPlay, m_OnPause, m_OnRewind, m_OnStepComplete;

        internal double FullDuration { get { return m_Loops < 0 ? double.PositiveInfinity : (double)m_Duration * m_Loops; } }

        bool Locked { get { return m_Killed || m_Parent != null; } } // killed and nested tweens ignore orders

        internal abstract bool HasDeadTarget();

        internal virtual void Startup()
        {
            m_Started = true;
        }

        // Shows local time To of one loop, coming from From (-1: from before the loop's start).
        internal abstract void Apply(float From, float To, bool Fire);

        internal void Update(float DeltaTime)
        {
            if (!m_Playing)
                return;
            if (m_DelayElapsed < m_Delay)
            {
                m_DelayElapsed += DeltaTime;
                if (m_DelayElapsed < m_Delay)
                    return;
                DeltaTime = (float)(m_DelayElapsed - m_Delay);
            }
            if (!m_Started)
            {
                Startup();
                DOTween.Call(m_OnPlay);
            }
            if (!m_Backwards)
            {
                if (Goto(m_Position + DeltaTime, true) && !m_Killed)
                    Finish();
            }
            else
            {
                Goto(m_Position - DeltaTime, true);
                if (m_Position <= 0)
                {
                    m_Playing = false;
                    DOTween.Call(m_OnRewind);
                }
            }
        }

        // Moves to Position (clamped); true when this move reached the end of the last loop.
        internal bool Goto(double Position, bool Fire)
        {
            if (!m_Started)
                Startup();
            double Full = FullDuration, From = m_Position, Duration = m_Duration;
            double To = m_Position = Math.Clamp(Position, 0, Full);
            if (Duration <= 0)
            {
                if (!m_Done)
                    Apply(-1, 0, Fire);
            }
            else if (To != From)
            {
                int FromLoop = LoopOf(From), ToLoop = LoopOf(To), Step = To > From ? 1 : -1;
                for (int Loop = FromLoop; ; Loop += Step)
                {
                    float LoopFrom = (float)(Loop == FromLoop ? From - Loop * Duration : (Step > 0 ? 0 : Duration));
                    float LoopTo = (float)(Loop == ToLoop ? To - Loop * Duration : (Step > 0 ? Duration : 0));
                    if (Loop != FromLoop && m_LoopType == LoopType.Restart)
                        Apply(m_Duration - LoopFrom, LoopFrom, false); // a new loop starts over: jump to its other end
                    if (m_LoopType == LoopType.Yoyo && (Loop & 1) == 1)
                    {
                        LoopFrom = m_Duration - LoopFrom;
                        LoopTo = m_Duration - LoopTo;
                    }
                    if (LoopFrom != LoopTo)
                        Apply(LoopFrom == 0 && LoopTo > 0 ? -1 : LoopFrom, LoopTo, Fire);
                    if (Loop == ToLoop)
                        break;
                    if (Fire && Step > 0)
                        DOTween.Call(m_OnStepComplete);
                }
                if (m_Loops < 0 && m_Position >= 2 * Duration)
                    m_Position -= 2 * Duration * Math.Floor(m_Position / (2 * Duration)); // keeps yoyo parity
            }
            bool Reached = To >= Full && !m_Done;
            m_Done = To >= Full;
            if (Reached && Fire)
            {
                if (Duration > 0)
                    DOTween.Call(m_OnStepComplete);
                if (m_Parent != null)
                    DOTween.Call(m_OnComplete);
            }
            return Reached;
        }

        int LoopOf(double Position)
        {
            int Loop = (int)(Position / m_Duration);
            return m_Loops > 0 ? Math.Min(Loop, m_Loops - 1) : Loop;
        }

        void Finish()
        {
            m_Playing = false;
            if (m_AutoKill)
                m_Killed = true;
            DOTween.Call(m_OnComplete);
            if (!m_AutoKill)
                DOTween.Call(m_OnPause); // DOTween: a kept tween also "pauses" when it completes
        }

        internal void Resume()
        {
            if (m_Playing)
                return;
            m_Playing = true;
            if (m_Started)
                DOTween.Call(m_OnPlay);
        }

        internal void Stop()
        {
            if (!m_Playing || Locked)
                return;
            m_Playing = false;
            DOTween.Call(m_OnPause);
        }

        public void Kill(bool Complete = false)
        {
            if (Locked)
                return;
            if (Complete)
                this.Complete();
            m_Killed = true;
        }

        // Jumps to the end, firing OnComplete only (no step or sequence callbacks); no effect on endless loops.
        public void Complete()
        {
            if (Locked || m_Loops < 0)
                return;
            m_DelayElapsed = Math.Max(m_DelayElapsed, m_Delay);
            m_Backwards = false;
            if (Goto(FullDuration, false))
                Finish();
        }

        // Back to the start values, paused; OnRewind fires unless it was already rewound.
        public void Rewind(bool IncludeDelay = true)
        {
            if (Locked)
                return;
            bool Moved = m_Position > 0 || (IncludeDelay && m_DelayElapsed > 0);
            m_Playing = m_Backwards = false;
            if (m_Started)
                Goto(0, false);
            m_DelayElapsed = IncludeDelay ? 0 : m_Delay;
            if (Moved)
                DOTween.Call(m_OnRewind);
        }

        public void Restart(bool IncludeDelay = true, float ChangeDelayTo = -1)
        {
            if (Locked)
                return;
            if (ChangeDelayTo >= 0)
                m_Delay = ChangeDelayTo;
            bool WasPlaying = m_Playing;
            Rewind(IncludeDelay);
            m_Playing = WasPlaying;
            Resume();
        }

        public void PlayForward()
        {
            if (Locked)
                return;
            m_Backwards = false;
            if (!m_Done)
                Resume();
        }

        // Plays towards the start; OnRewind fires on reaching it (at once if it is already there).
        public void PlayBackwards()
        {
            if (Locked)
                return;
            m_Backwards = true;
            if (m_Position > 0)
                Resume();
            else
            {
                m_Playing = false;
                DOTween.Call(m_OnRewind);
            }
        }
    }

    // One value of one target; Startup reads the start value and returns the setter for eased progress.
    public class Tweener : Tween
    {
        readonly UnityEngine.Object m_Target;
        readonly Func<Action<float>> m_Startup;
        Action<float> m_Setter;

        internal Tweener(UnityEngine.Object Target, float Duration, Func<Action<float>> Startup)
        {
            m_Target = Target;
            m_Duration = Duration;
            m_Startup = Startup;
        }

        internal bool IsOn(UnityEngine.Object Target)
        {
            return ReferenceEquals(m_Target, Target);
        }

        internal override bool HasDeadTarget()
        {
            return m_Target == null;
        }

        internal override void Startup()
        {
            base.Startup();
            m_Setter = m_Startup();
        }

        internal override void Apply(float From, float To, bool Fire)
        {
            m_Setter(To <= 0 ? 0 : To >= m_Duration ? 1 : DOTween.Evaluate(m_Ease, To / m_Duration));
        }
    }
}
