/*
 * Holds the parameters of a slide-strobe command on top of the base class timing: two colours and
 * an interval, each with an initial and a final value. The constructor sets a duration of 100 and
 * both intervals to 20. All four colours keep their default Color value. Clone is a memberwise
 * copy, and every field declared here is a Color struct or an int, so the copy shares none of
 * these fields with the original.
 */
using System.Windows.Media;

namespace EffectGenerator.Data
{
    public class SlideStrobeCommandData : GloCommandData
    {
        #region Public properties
        private Color __color1Initial, __color1Final;

        public Color Color1Initial {
            get { return __color1Initial; }
            set { __color1Initial = value; }
        }

        public Color Color1Final
        {
            get { return __color1Final; }
            set { __color1Final = value; }
        }

        private Color __color2Initial, __color2Final;

        public Color Color2Initial
        {
            get { return __color2Initial; }
            set { __color2Initial = value; }
        }

        public Color Color2Final
        {
            get { return __color2Final; }
            set { __color2Final = value; }
        }

        private int __intervalInitial, __intervalFinal;

        public int IntervalInitial
        {
            get { return __intervalInitial; }
            set { __intervalInitial = value; }
        }

        public int IntervalFinal
        {
            get { return __intervalFinal; }
            set { __intervalFinal = value; }
        }
        #endregion



        public SlideStrobeCommandData()
        {
            Duration = 100;
            IntervalInitial = 20;
            IntervalFinal = 20;
        }



        public override GloCommandData Clone()
        {
            return (GloCommandData)this.MemberwiseClone();
        }
    }
}
