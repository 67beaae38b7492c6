using System;

namespace EffectGenerator
{
    /// <summary>
    /// The one time scale of the program: maps times in centiseconds to pixels and back.
    /// </summary>
    public class TimeLine : IScaleBase
    {
        public const int CENTISECONDS_PER_SECOND = 100;

        private static TimeLine __instance = null;

        public static TimeLine Instance()
        {
            if (__instance == null)
            {
                __instance = new TimeLine();
            }
            return __instance;
        }

        private TimeLine()
        {
        }

        public event ScaleUpdatedEventHandler ScaleUpdated;

        private double __scale = 1.0;

        /// <summary>
        /// Pixels per centisecond; setting it raises ScaleUpdated.
        /// </summary>
        public double Scale
        {
            get { return __scale; }
            set
            {
                __scale = value;
                if (ScaleUpdated != null)
                {
                    ScaleUpdated();
                }
            }
        }

        /// <summary>
        /// Rounds to the nearest centisecond, so PositionToTime(TimeToPosition(t)) is t.
        /// </summary>
        public int PositionToTime(double x)
        {
            return (int)Math.Round(x / __scale);
        }

        public double TimeToPosition(int time)
        {
            return time * __scale;
        }
    }
}
