/*
 * Three values naming which panel is shown: Donald, IdleSpin or Dialog.
 */
namespace Entity.TitleBar
{
    public enum CurrentPanel
    {
        Donald,
        IdleSpin,
        Dialog,
    }
}
