/*
 * Holds four UI status values in a struct that can copy all of them into another instance.
 */
namespace USBtoI2C
{
    internal struct UI_Status_Params 
    {
        public bool FileAvailability;
        public bool AutoDetection;
        public bool Busy;
        public int m_hr;

        /// <summary>
        /// Takes dest by ref so the caller's own struct receives the values, not a discarded copy.
        /// </summary>
        public void  CopyTo (ref  UI_Status_Params dest)

       
        {
            dest.FileAvailability = this.FileAvailability;
            dest.AutoDetection = this.AutoDetection;
            dest.Busy = this.Busy;
            dest.m_hr = this.m_hr;
        }
    }


}
