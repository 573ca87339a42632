/*
 * Contract exposing an active flag, a last time as a long, and a TimerTask.
 */
namespace Entity.Game.Prop.consumption
{
    public interface IHolderProduct
    {
        bool Actived();
        long LastTime();
        TimerTask TimerTask();
    }
}
