namespace EffectGenerator.GloAssembly
{
	/// <summary>
    /// A container for commands the GloAssembly can have
	/// </summary>
    public abstract class GloAssemblyCommand
    {
        /// <summary>
        /// Full text for serialization as an assembly string
        /// </summary>
        public abstract string ToText();

        private int __timeStamp;
        public int TimeStamp
        {
            get 
            {
                return this.__timeStamp;
            }
            set
            {
                this.__timeStamp = value;
            }
        }
	}

    /// <summary>
    /// Pauses the assembly output for Duration units after TimeStamp.
    /// </summary>
    public class GloAssemblyDelay : GloAssemblyCommand
    {
        private int __duration;
        /// <summary>
        /// Duration of delay
        /// </summary>
        public int Duration
        {
            get
            {
                return this.__duration;
            }
            set
            {
                this.__duration = value;
            }
        }

        /// <summary>
        /// Serialized as the letter D, a comma and the integer duration, e.g. "D , 40".
        /// </summary>
        public override string ToText()
        {
            return "D , " + Duration.ToString();
        }

    }
}
