/*
 * Two kinds of idle spin, normal and gold.
 */
namespace IdleSpin
{
    public enum IdleSpinType
    {
        normal,
        gold
    }
}
