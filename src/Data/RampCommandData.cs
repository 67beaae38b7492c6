/*
 * Holds the parameters of a ramp command: a target colour plus the timing from the base class. It
 * defaults to black over one second (TimeLine.CENTISECONDS_PER_SECOND centiseconds), and Clone
 * returns a memberwise copy.
 */
using System.Windows.Media;

namespace EffectGenerator.Data
{
    public class RampCommandData : GloCommandData
    {
        private Color __targetColor ;

        public Color TargetColor { get { return __targetColor; } set { __targetColor = value; } }

        public RampCommandData()
        {
            Duration = TimeLine.CENTISECONDS_PER_SECOND;
            TargetColor = Colors.Black;
        }

        public override GloCommandData Clone()
        {
            return (GloCommandData) this.MemberwiseClone();
        }
    }
}
