/*
 * Reports the loudest current output level across all active audio render devices as an integer
 * percentage.
 */
using CoreAudioApi;


namespace MysticLightLibrary
{
    class AudioUtil
    {
        static public int GetPeakValue()
        {
            // Stays -1 when there is no active output device or enumeration throws, since any real
            // reading is 0 or more.
            int retValue = -1;
            try
            {
                MMDeviceCollection DevCol = new MMDeviceEnumerator().EnumerateAudioEndPoints(EDataFlow.eRender, EDeviceState.DEVICE_STATE_ACTIVE);
                for (int i = 0; i < DevCol.Count; i++)
                {
                    // The peak meter reads 0.0 to 1.0, so it is scaled and truncated: 0.456
                    // becomes 45.
                    int volume = (int)(DevCol[i].AudioMeterInformation.MasterPeakValue * 100);

                    if (volume > retValue)
                        retValue = volume;
                }

            }
            catch
            {
            }
            return retValue;
        }
    }
}
