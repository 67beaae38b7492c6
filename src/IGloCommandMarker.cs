/*
 * The contract a timeline marker meets so that a containing control can position it, listen for
 * its colour and duration changes, query its colours, and collect its output commands (keyed by
 * timestamp) and its underlying data.
 */
using System.Collections.Generic;

using System.Windows.Media;

namespace EffectGenerator
{
    public interface IGloCommandMarker {
        event ColorUpdateEventHandler EndColorUpdate;
        event ColorUpdateEventHandler LiveColourUpdate;
        void OnEndColorUpdateEvent(Color c);

        event DurationUpdateEventHandler DurationUpdate;
        void OnDurationUpdate(int d);


        int TimeStamp { get; set; }
        int Duration { get;  }
        bool HighLight { set; }


        Color ColorAt(int t) ;
        Color EndColour { get; } 
        SortedDictionary<int, GloAssembly.GloAssemblyCommand> GetCommandList();
        Data.GloCommandData GetCommandData();

    } 
}
