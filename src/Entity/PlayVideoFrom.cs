/*
 * Three values naming where a video play request comes from.
 */
namespace Entity
{
    public enum PlayVideoFrom
    {
        FloatVideoDouble,
        CollectDouble,
        CombackDouble
    }
}
