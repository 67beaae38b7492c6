using System.Windows.Media;

namespace GloLanguageSupport
{
    public delegate void ILiveColourUpdateEventHandler(Color c);

    /// <summary>
    /// Implemented by whatever lets the user change a colour, so the club can show it while it
    /// changes.
    /// </summary>
    public interface ILiveColourUpdate
    {
        event ILiveColourUpdateEventHandler ColorUpdated;
    }
}
