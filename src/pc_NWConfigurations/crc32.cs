/*
 * Computes a CRC-32 one 32-bit word at a time through a shared instance. Start from reset(), then
 * pass each word to calculate together with the previous result. Bits are processed most
 * significant first, with no reflection and no final XOR.
 */
using System;

namespace pc_NWConfigurations
{
    class crc32
    {
        //SINGLETON CLASS
        private static volatile crc32 instance;
        private static object syncRoot = new Object();
        
        public static crc32 Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new crc32();
                    }
                }

                return instance;
            }
        }

        private crc32()
        {

        }

        public UInt32 reset()
        {
            return 0xffffffff;


        }
        /// <summary>
        /// XORs the whole word in, then runs 32 shift steps, one per bit. Whenever the top bit is
        /// set before a shift, the polynomial is XORed into the shifted value. Callers keep the
        /// returned value for the next call.
        /// </summary>
        public UInt32 calculate(UInt32 Crc, UInt32 Data)
        {
            Crc = Crc ^ Data;

            for (int i = 0; i < 32; i++)
            {
                if ((Crc & 0x80000000) != 0)
                {
                    Crc = (Crc << 1) ^ 0x04c11db7; // Polynomial used in STM32
                }
                else
                {
                    Crc = Crc << 1;
                }
            }

            return Crc;
        }


    }
}
