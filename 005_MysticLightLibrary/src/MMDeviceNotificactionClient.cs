/*
 * Receives Core Audio device notifications and forwards only device state changes to subscribers;
 * added, removed, default-device and property changes are ignored.
 */
using System;
using CoreAudioApi;

namespace MysticLightLibrary
{
    public class MMDeviceNotificactionClient : IMMNotificationClient
    {
        /// <summary>
        /// Handlers get the new state boxed as a uint in sender, with null event args.
        /// </summary>
        public event EventHandler Eventcallback;
        public void OnDefaultDeviceChanged(int dataFlow, int deviceRole, string defaultDeviceId)
        {
        }

        public void OnDeviceAdded(string deviceId)
        {
        }

        public void OnDeviceRemoved(string deviceId)
        {
        }

        public void OnDeviceStateChanged(string deviceId, uint newState)
        {
            // Raising is skipped when nothing is subscribed.
            if (Eventcallback != null)
            {
                // deviceId is not passed on, so handlers cannot tell which device changed.
                Eventcallback(newState, null);
            }
        }

        public void OnPropertyValueChanged(string deviceId, PROPERTYKEY propertyKey)
        {
        }
    }
}
