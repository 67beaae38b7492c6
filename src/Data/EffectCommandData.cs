/*
 * Holds timeline commands, each with a start timestamp and a duration, plus two subclasses that
 * carry a colour, all serializable to XML through the base type; Clone returns a field-by-field
 * copy of each command.
 */
using System.Dynamic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace EffectGenerator.Data
{
    /// <summary>
    /// These attributes let XmlSerializer write and read the listed subclasses wherever a
    /// GloCommandData is declared.
    /// </summary>
    [XmlInclude(typeof(ColourCommand))]
    [XmlInclude(typeof(CommentData))]
    [XmlInclude(typeof(RampCommandData))]
    [XmlInclude(typeof(FunctionData))]
    [XmlInclude(typeof(SlideStrobeCommandData))]
    [XmlInclude(typeof(BlockColourData))]
    public class GloCommandData
    {
        public int Timestamp { get; set; }
        public int Duration { get; set; }

        public virtual bool SelfSizeWidth { get { return false; } }
        public GloCommandData()
        {
        }

        public virtual GloCommandData Clone()
        {
            // MemberwiseClone copies fields shallowly; here the fields are ints and a Color
            // struct, so the copy is independent.
            return (GloCommandData)this.MemberwiseClone();
        }
    }

    public class ColourCommand : GloCommandData
    {
        public Color Color { get; set; }
        public ColourCommand()
        {
            // A new colour command starts with zero duration, unlike BlockColourData's default of
            // 100.
            Duration = 0;          
        }
        public override GloCommandData Clone()
        {
            return (GloCommandData)this.MemberwiseClone();
        }
    }

    public class BlockColourData : GloCommandData
    {
        public Color Color { get; set; }
        public BlockColourData()
        {
            Color = Colors.BlueViolet;
            Duration = 100;
        }
        public override GloCommandData Clone()
        {
            return (GloCommandData)this.MemberwiseClone();
        }
    }
}
