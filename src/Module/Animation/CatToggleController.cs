/*
 * Inherits AdornmentToggleController unchanged, as its own component type.
 */
namespace Module.Animation
{
    using UnityEngine;

    public class CatToggleController : AdornmentToggleController
    {
    }
}
