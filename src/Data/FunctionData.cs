using System.Collections.Generic;
using System.Linq;

namespace EffectGenerator.Data
{
    /// <summary>
    /// FunctionData is a class which encapsulates a block of commands with a callable
    /// interface.   It is essentially a list of GloCommandData but with a value set
    /// for the Duration property of the base class that is the end time of the last
    /// element on its list.
    /// </summary>
    public class FunctionData : GloCommandData
    {
        private string __functionName;

        public string FunctionName
        {
            get { return __functionName; }
            set { __functionName = value; }
        }

        private List<GloCommandData> __CommandList = new List<GloCommandData>();

        public FunctionData()
        {
            // A function added to the library with this default name is keyed under "undefined".
            FunctionName = "undefined";
        }

        /// <summary>
        /// Clone the structure for copy / cut /paste operations.
        /// </summary>
        /// <returns></returns>
        public override GloCommandData Clone()
        {
            // This is a shallow copy: the clone and the original share one CommandList, so
            // changing the commands through either one shows in both.
            return (GloCommandData)this.MemberwiseClone();
        }


        public List<GloCommandData> CommandList
        {
            get
            {
                return __CommandList;
            }
            set
            {
                // Duration is recomputed only when a whole list is assigned. Adding to the
                // existing list leaves it unchanged. It uses the last element, not the latest one:
                // a last command at 300 lasting 150 gives 450, and an empty list gives 0.
                __CommandList = value;
                // update the free-standing property here so it is always consistent with the child list. 
                Duration = __CommandList.Count == 0 ? 0
                    : __CommandList.Last().Timestamp + __CommandList.Last().Duration;
            }
        }
    }
}
