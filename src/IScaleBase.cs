/*
 * Converts between x positions and integer times, and raises ScaleUpdated when the scale changes.
 */
namespace EffectGenerator
{
    public delegate void ScaleUpdatedEventHandler();
    public interface IScaleBase
    {
        event ScaleUpdatedEventHandler ScaleUpdated;
        int PositionToTime(double x);
        double TimeToPosition(int time);
    }

}
