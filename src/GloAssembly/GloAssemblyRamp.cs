/*
 * Turns a ramp into one line of output text: the word RAMP, the red, green and blue bytes of the
 * target colour, and the duration, all comma separated.
 */
using System.Windows.Media;

namespace EffectGenerator.GloAssembly
{
   public class GloAssemblyRamp : GloAssemblyCommand
    {
        private Color __targetColor ;
        public Color TargetColor { get { return __targetColor; } set { __targetColor = value; } }

        private int __duration ;
        public int Duration { get { return __duration; } set { __duration = value; } }

        public GloAssemblyRamp(Color c, int d)
        {
            TargetColor = c;
            Duration = d;
        }


        public override string ToText()
        {
            // Alpha is not written. For example, Colors.Green with a duration of 150 gives "RAMP ,
            // 0, 128, 0, 150".
            return "RAMP , " +
                TargetColor.R + ", "
                + TargetColor.G + ", "
                + TargetColor.B + ", "
                + Duration;
        }
    }


}
