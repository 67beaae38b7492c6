/*
 * An assembly command that sets a colour. ToText writes it as "C , R, G, B", so pure red becomes
 * "C , 255, 0, 0".
 */
using System.Windows.Media;

namespace EffectGenerator.GloAssembly
{
    public class GloAssemblyColor : GloAssemblyCommand
    {
        public Color TargetColor { get; set; }

        public GloAssemblyColor(Color c)
        {
            TargetColor = c;
        }

        public override string ToText()
        {
            return "C , " + TargetColor.R + ", " + TargetColor.G + ", " + TargetColor.B;
        }
    }
}
