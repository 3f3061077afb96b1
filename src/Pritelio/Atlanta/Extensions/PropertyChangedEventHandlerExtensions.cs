/*
 * Lets callers fire a property-changed delegate without a null check, since an unsubscribed
 * handler makes the call do nothing.
 */
using System.ComponentModel;
namespace Pritelio.Atlanta.Extensions
{
    static class PropertyChangedEventHandlerExtensions
    {
        public static void Raise(this PropertyChangedEventHandler eventHandler, object sender,
            PropertyChangedEventArgs args)
        {
            if (eventHandler != null)
                eventHandler(sender, args);
        }
    }
}
