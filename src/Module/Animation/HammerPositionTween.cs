/*
 * Declares an empty class with no fields or methods.
 */
namespace Module.Animation
{
    public class HammerPositionTween
    {
    }
}
