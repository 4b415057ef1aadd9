/*
 * Holds the network card settings as serializable byte fields and arrays and fills them with
 * defaults. Every nwConfiguration built here points at the one shared nwSettings from
 * nwSettings.Instance, so a change made through any configuration shows up in all of them, and
 * set_defaults only forwards to that shared object's setDefault.
 */
using System;

[Serializable]
public class nwConfiguration
{
    public nwSettings networkSettings;
    public revision_date_format_t date;

    public nwConfiguration()
    {
        networkSettings = nwSettings.Instance;
    }
    public void set_defaults()
    {
        networkSettings.setDefault();
    }

    [Serializable]
    public class nwSettings
    {
        public byte serNameLen;
        public byte enabledMAC;
        public byte ipUseDhcp;
        public byte ipUseMannual;
        public byte connectToServer;
        public byte disableKeyFromServer;
        public byte disableEventFromServer;
        public byte disableStatusFromServer;
        public byte[] ipAddUser;
        public byte[] subNetUser;
        public byte[] defGatewayUser;
        public byte[] macAddress;
        public byte[] ipServer;
        public byte[] secondaryDNS;
        public byte[] primaryDNS;
        public byte[] serverName;
        public ushort serverPort;
        public int bmsNum;
        public int bmsUart;

        private static nwSettings instance;
        public static nwSettings Instance
        {
            get
            {
                // Created on first read; every later read returns the same object.
                if (instance == null)
                    instance = new nwSettings();
                return instance;
            }
        }
        public nwSettings()
        {
            // The address arrays hold four-byte IPv4 addresses, the MAC six bytes and the server
            // name up to 256 bytes; setDefault writes into serverName in place rather than
            // replacing it.
            ipAddUser = new byte[4];
            subNetUser = new byte[4];
            defGatewayUser = new byte[4];
            ipServer = new byte[] { 203, 0, 113, 12 };
            macAddress = new byte[6];
            serverName = new byte[256];
            secondaryDNS = new byte[4];
            primaryDNS = new byte[4]; 
        }

        public void setDefault()
        {
            ipUseDhcp = 1;
            ipUseMannual = 0;
            connectToServer = 1;
            disableKeyFromServer = 0;
            disableEventFromServer = 0;
            disableStatusFromServer = 0;
            serverPort = 5000; 
            bmsUart = 0;
            bmsNum = 70;
            
            // serNameLen gives how many leading bytes of serverName count; it matches the ten
            // characters written below, and bytes past it keep whatever they held before.
            serNameLen = 10;
            serverName[0] = (byte)'h';
            serverName[1] = (byte)'w';
            serverName[2] = (byte)'.';
            serverName[3] = (byte)'e';
            serverName[4] = (byte)'x';
            serverName[5] = (byte)'a';
            serverName[6] = (byte)'m';
            serverName[7] = (byte)'p';
            serverName[8] = (byte)'l';
            serverName[9] = (byte)'e';
        }
    }
}
