/*
 * Process-wide store of FunctionData, keyed by FunctionName. It is reached only through Instance,
 * which creates the single object on first access; the private constructor prevents any other
 * instance.
 */
using System.Collections.Generic;


namespace EffectGenerator
{
    /// <summary>
    /// A singleton library of user-defined function - essentially a dictionary
    /// keyed by function name.
    /// </summary>
    public class FunctionLibrary
    {
        #region Singleton pattern
        private static FunctionLibrary __instance = null;

        public static FunctionLibrary Instance
        {
            get
            {
                if (__instance == null)
                {
                    __instance = new FunctionLibrary();
                }

                return __instance;
            }
        }
        #endregion


        private FunctionLibrary()
        {
        }


        Dictionary<string, Data.FunctionData> functionLib = new Dictionary<string, Data.FunctionData>();
        public void AddFunction(Data.FunctionData f)
        {
            // Assigning through the indexer replaces any function already stored under the same
            // name instead of throwing. A null FunctionName throws ArgumentNullException.
            functionLib[f.FunctionName] = f;
        }

        public Dictionary<string, Data.FunctionData> Library
        {
            get { return functionLib; }
            // The setter swaps the whole dictionary, so code such as SelectFromLibrary sees
            // whichever dictionary is current when it reads Library.
            set { functionLib = value; }
        }

    }

}
