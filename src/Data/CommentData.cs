/*
 * Command data that carries only free text, with zero duration, and reports that it sizes its own
 * width.
 */
namespace EffectGenerator.Data
{
    public class CommentData : GloCommandData
    {
        public string Text { get; set; }

        public override bool SelfSizeWidth
        {
            get
            {
                return true;
            }
        }

        public CommentData()
        {
            Text = string.Empty;
            Duration = 0;
        }

    }
}
