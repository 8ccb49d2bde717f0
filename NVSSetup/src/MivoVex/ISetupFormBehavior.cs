/*
 * Declares the two window-order calls a setup form behaviour must provide.
 */
namespace MivoVex
{
    public interface ISetupFormBehavior
    {
        void BringToFront();

        void SendToBack();
    }
}
