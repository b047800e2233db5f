/*
 * Callback signature for events passing a sender and SqlObjectEventHandlerArgs.
 */
namespace SelsaRen.Decrypt.Controls
{
    public delegate void SqlObjectEventHandler(
        object sender, SqlObjectEventHandlerArgs args);
}
