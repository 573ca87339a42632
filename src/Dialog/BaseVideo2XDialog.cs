/*
 * Contract for a dialog that closes, plays a video and handles a result string.
 */
namespace Dialog
{
    public interface BaseVideo2XDialog
    {
        void closeDialog();

        void playVideo();

        void playResult(string success);
    }
}
