/*
 * Frames messages for the serial link to the panel and unframes replies. Outgoing payloads from
 * computer_protocol get a five-byte header and a CRC-32, have their control bytes escaped and are
 * wrapped in STX and ETX. Incoming bytes are fed one at a time to ib_comms_dl_receive, whose
 * two-state decoder unescapes them into msg_data. When it reports a whole frame, process_message
 * reads the header and hands the payload back to computer_protocol. The decoder state and the
 * buffer live in the single shared instance, so process_message must run before the next frame
 * arrives, because a new STX overwrites msg_data from index 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using System.Net.Sockets;

namespace pc_NWConfigurations
{
    /// <summary>
    /// Describes one panel: its address, its board type and the LCD line it writes to.
    /// panel_protocol creates one as panel_status.
    /// </summary>
    public class panel_data
    {
        public uint address;
        public byte lcd_line_number;
        /// <summary>
        /// Members run from 0 to 26 in order, and each value is the index of its text in
        /// Board_type_strings, so the enum and the array have to change together at the same
        /// position.
        /// </summary>
        public enum BOARD_TYPES
        {
            BOARD_TYPE_NONE,
            BOARD_TYPE_BASE_BOARD_2_ZONE,
            BOARD_TYPE_BASE_BOARD_4_ZONE,
            BOARD_TYPE_BASE_BOARD_12_ZONE,
            BOARD_TYPE_FASCIA,
            BOARD_TYPE_FASCIA_12_ZONE,
            BOARD_TYPE_EXPANSION_BOARD,
            BOARD_TYPE_EXPANSION_BOARD_1,
            BOARD_TYPE_NETWORK_CARD,
            BOARD_TYPE_BASE_BOARD_10_ZONE,
            BOARD_TYPE_FASCIA_12_ZONE_EXTENDED,
            BOARD_TYPE_RELAY_EXPANDER,
            BOARD_TYPE_36_ZONE_FASCIA,
            BOARD_TYPE_12_ZONE_MAIN_BOARD,
            BOARD_TYPE_16_ZONE_MAIN_BOARD,
            BOARD_TYPE_24_ZONE_MAIN_BOARD,
            BOARD_TYPE_32_ZONE_MAIN_BOARD,
            BOARD_TYPE_POWER_SUPPLY_3_AMP,
            BOARD_TYPE_POWER_SUPPLY_5_AMP,
            BOARD_TYPE_VDR_CARD,
            BOARD_TYPE_LCD_MIMIC,
            BOARD_TYPE_AOV_PANEL,
            BOARD_TYPE_AOV_CUTDOWN,
            BOARD_TYPE_VDR_RELAY_CARD,
            BOARD_TYPE_GAS_CARD,
            BOARD_TYPE_ANLOGUE_POWER_SUPPLY,
            BOARD_TYPE_ANALOGUE_DISPLAY_BOARD
        }

        public BOARD_TYPES curr_board_type = BOARD_TYPES.BOARD_TYPE_NONE;

        public string[] Board_type_strings = new string[] { "None",
                "BASE BOARD 2 ZONE",
                "BASE BOARD 4 ZONE",
                "BASE BOARD 12 ZONE",
                "FASCIA",
                "FASCIA 12 ZONE",
                "EXPANSION BOARD",
                "EXPANSION BOARD 1",
                "NETWORK CARD",
                "BASE BOARD 10 ZONE",
                "FASCIA 12 ZONE EXTENDED",
                "RELAY EXPANDER",
                "36 ZONE FASCIA",
                "12 ZONE MAIN BOARD",
                "16 ZONE MAIN BOARD",
                "24 ZONE MAIN BOARD",
                "32 ZONE MAIN BOARD",
                "POWER SUPPLY 3 AMP",
                "POWER SUPPLY 5 AMP",
                "VDR CARD",
                "LCD MIMIC",
                "AOV PANEL",
                "AOV_CUTDOWN",
                "VDR RELAY CARD",
                "GAS CARD",
                "PSU CARD" ,
                "DIsplay Board" };

        /// <summary>
        /// Returns the text at the enum's index, for example BOARD_TYPE_FASCIA, which is 4, gives
        /// "FASCIA". An integer cast into the enum at or past the array length gives "UNknown"
        /// instead.
        /// </summary>
        public string get_board_type()
        {
            if ((int)curr_board_type < Board_type_strings.Length)
            {
                return Board_type_strings[(int)curr_board_type];
            }
            else { return "UNknown"; }
        }

        /// <summary>
        /// Toggles between 1 and 3: 1 becomes 3, and any other value, including the initial 0,
        /// becomes 1.
        /// </summary>
        public void inc_lcd_line_number()
        {
            if (lcd_line_number == 1)
            {
                lcd_line_number = 3;    //loosly as 1 not heard by all
            }
            else { lcd_line_number = 1; } //loosly as 3 not heard by all
        }

    };
    public class panel_protocol
    {
        /// <summary>
        /// volatile makes the reference written inside the lock visible to threads that test it
        /// before taking the lock.
        /// </summary>
        private static volatile panel_protocol instance;
        private static object syncRoot = new Object();

        #region DataLinkLayer
        /// <summary>
        /// Values are positional and go on the wire as bytes. The LAST_POLLED, LAST_REPEATER and
        /// PC_ADDRESS aliases share values with other members, and only the PC, zone board,
        /// mimic, no-address and global addresses are pinned.
        /// </summary>
        public enum REMOTE_BOARD_ADDRESS
        {
            REMOTE_BOARD_MAIN_BOARD,
            REMOTE_BOARD_FASCIA_BOARD,
            REMOTE_BOARD_EXP_BOARD_1,
            REMOTE_BOARD_EXP_BOARD_2,
            REMOTE_BOARD_EXP_COMMS_BOARD,
            REMOTE_DISPLAY_1,
            REMOTE_DISPLAY_2,
            REMOTE_DISPLAY_3,
            REMOTE_DISPLAY_4,
            REMOTE_DISPLAY_5,
            REMOTE_DISPLAY_6,
            REMOTE_DISPLAY_7,
            REMOTE_DISPLAY_8,
            REMOTE_DISPLAY_9,
            REMOTE_DISPLAY_LAST_POLLED = REMOTE_DISPLAY_9,
            /// <summary>
            /// Numbering resumes after the alias, so this is 14, the same value
            /// REMOTE_BOARD_LAST_REPEATER_ADDRESS gets below.
            /// </summary>
            REMOTE_DISPLAY_10,
            REMOTE_DISPLAY_11,
            REMOTE_DISPLAY_12,
            REMOTE_DISPLAY_13,
            REMOTE_DISPLAY_14,
            REMOTE_DISPLAY_15,
            REMOTE_DISPLAY_16,
            REMOTE_BOARD_RELAY_BOARD_1,
            REMOTE_BOARD_RELAY_BOARD_2,
            REMOTE_BOARD_RELAY_BOARD_3,
            REMOTE_BOARD_RELAY_BOARD_4,
            REMOTE_BOARD_RELAY_BOARD_5,
            REMOTE_BOARD_RELAY_BOARD_6,
            REMOTE_BOARD_RELAY_BOARD_7,
            REMOTE_BOARD_RELAY_BOARD_8,
            REMOTE_BOARD_POWER_SUPPLY_BOARD,
            NETWORKED_PANEL_1,
            NETWORKED_PANEL_2,
            NETWORKED_PANEL_3,
            NETWORKED_PANEL_4,
            NETWORKED_PANEL_5,
            NETWORKED_PANEL_6,
            NETWORKED_PANEL_7,
            NETWORKED_PANEL_8,
            NETWORKED_PANEL_9,
            NETWORKED_PANEL_LAST_POLLED = NETWORKED_PANEL_9,
            /// <summary>
            /// Resumes from the alias at 39, which puts REMOTE_BOARD_VDR_CARD at 46 and
            /// REMOTE_BOARD_ADDRESS_OUT_RANGE at 47.
            /// </summary>
            NETWORKED_PANEL_10,
            NETWORKED_PANEL_11,
            NETWORKED_PANEL_12,
            NETWORKED_PANEL_13,
            NETWORKED_PANEL_14,
            NETWORKED_PANEL_15,
            NETWORKED_PANEL_16,
            REMOTE_BOARD_VDR_CARD,
            REMOTE_BOARD_ADDRESS_OUT_RANGE,

            REMOTE_BOARD_LAST_REPEATER_ADDRESS = REMOTE_DISPLAY_10,

            REMOTE_ADDRESS_PC = 240,
            PC_ADDRESS = REMOTE_ADDRESS_PC,
            ZONE_BOARD_ADDRESS = 241,
            MIMIC_ADDRESS = 242,
            NO_ADDRESS = 254,
            REMOTE_ADDRESS_GLOBAL = 255
        };

        /// <summary>
        /// The receiver either waits for a frame's STX or collects its bytes until ETX.
        /// </summary>
        public enum DATA_LINK_LAYER_STATES
        {
            DL_LAYER_RX_STX,
            DL_LAYER_RX_DATA
        }

        /// <summary>
        /// Goes into the header's fourth byte, which is msg_data[4] on receipt because the STX
        /// comes first. PC_COMMS_MESSAGE_PC_PROTOCOL is 15 and carries computer_protocol payloads.
        /// </summary>
        public enum IB_COMMS_MESS_TYPES
        {
            PC_COMMS_MESSAGE_0,  //LEGACY DELIBRATE
            PC_COMMS_MESSAGE_LED_DATA,
            PC_COMMS_MESSAGE_KEYS,

            PC_COMMS_MESSAGE_EXP_BOARD_MESSAGE,
            PC_COMMS_MESSAGE_EXP_CIR_STATES,
            PC_COMMS_MESSAGE_MIMIC_LEDS,

            PC_COMMS_MESSAGE_KEY_ONLINE_REQ,

            PC_COMMS_MESSAGE_NETWORK_STATUS,
            PC_COMMS_MESSAGE_NETWORK_CIRCUIT_STATUS,
            PC_COMMS_MESSAGE_MIMIC_LEDS_NETWORKED,

            PC_COMMS_MESSAGE_FREE,

            PC_COMMS_MESSAGE_RELAYS,
            PC_COMMS_MESSAGE_RELAYS_RESPONSE,

            PC_COMMS_MESSAGE_POWER_SUPPLY_COMMS,
            PC_COMMS_MESSAGE_POWER_SUPPLY_RESPONSE,

            PC_COMMS_MESSAGE_PC_PROTOCOL,

            PC_COMMS_MESS_OUT_RANGE
        };

        /// <summary>
        /// The size of msg_data. Data bytes beyond it are still counted but not stored.
        /// </summary>
        private const int MAX_MSG_SIZE = 200;
        /// <summary>
        /// Set when ETX arrives to the count of stored bytes, which includes the STX and, if there
        /// was room, the ETX.
        /// </summary>
        private int msg_length;
        /// <summary>
        /// The next write index into msg_data. Because of the reset in ib_comms_dl_decode, this
        /// byte never goes past 202.
        /// </summary>
        public byte msg_rx_count;

        /// <summary>
        /// Holds one unescaped frame: STX, length, to, from, type, header byte 5, payload, four CRC
        /// bytes and ETX.
        /// </summary>
        public byte[] msg_data;

        public panel_data panel_status;

        #endregion

        //configuration message state machine
        public enum text_name_download_states
        {
            zone_names,
            panel_names,
            company_name,
            configuration,
            finished,
            u_zone_names,
            u_panel_names,
            u_company_name,
            u_configurtion,
            u_finished
        };
        public int current_text_name;
        public int current_zone;
        public text_name_download_states current_text_name_state;

        /// <summary>
        /// Private, so the only way to get an instance is through Instance.
        /// </summary>
        private panel_protocol()
        {
            msg_data = new byte[MAX_MSG_SIZE];
            panel_status = new panel_data();
        }

        public static panel_protocol Instance
        {
            get
            {
                if (instance == null)
                {
                    // The second null check inside the lock stops two threads that both passed the
                    // first check from each creating an object.
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new panel_protocol();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns a complete escaped frame carrying the welcome message, ready to write to the
        /// link.
        /// </summary>
        public List<byte> build_send_connect()
        {
            Debug.WriteLine("Build Connect");

            return build_pc_message(computer_protocol.protocol_messages.MSG_WELCOME);
        }

        /// <summary>
        /// Each follower is its control byte plus 128: 2 pairs with 130, 3 with 131 and 27 with
        /// 155. An escaped byte goes out as ESC followed by its follower, so raw STX and ETX appear
        /// only as frame delimiters.
        /// </summary>
        private const byte IB_COMMS_STX = 2;
        private const byte IB_COMMS_ETX = 3;
        private const byte IB_COMMS_ESC = 27;
        private const byte IB_COMMS_STX_FOLLOWER = 130;
        private const byte IB_COMMS_ETX_FOLLOWER = 131;
        private const byte IB_COMMS_ESC_FOLLOWER = 155;


        /// <summary>
        /// Starts as DL_LAYER_RX_STX, the enum's default value, so nothing is stored until the
        /// first STX.
        /// </summary>
        public DATA_LINK_LAYER_STATES rx_currState;
        /// <summary>
        /// Set after an ESC so that the next byte is read as a follower rather than as data.
        /// </summary>
        public bool f_last_was_esc = false;
        /// <summary>
        /// Holds the decoded byte that ib_comms_check_esc_chars hands to ib_comms_dl_decode. It is
        /// only meaningful when that call returns true.
        /// </summary>
        private byte char_check;

        // <summary>Recieve character from 422 and decipher into message </summary>
        public bool ib_comms_dl_receive(byte rxByte)
        {
            // Feed received bytes in arrival order, one call each. A true result means msg_data
            // now holds a whole frame for process_message.
            return ib_comms_dl_decode(rxByte);
        }

        private bool ib_comms_dl_decode(byte dc)
        {
            bool ret = false;

            switch (rx_currState)
            {
                case DATA_LINK_LAYER_STATES.DL_LAYER_RX_STX:
                    // While idle, any byte other than STX is ignored, which drops the tail of a
                    // broken frame.
                    if (IB_COMMS_STX == dc)
                    {
                        rx_currState = DATA_LINK_LAYER_STATES.DL_LAYER_RX_DATA;
                        msg_rx_count = 0;
                        msg_data[msg_rx_count++] = IB_COMMS_STX;
                    }
                    break;

                case DATA_LINK_LAYER_STATES.DL_LAYER_RX_DATA:
                    if (IB_COMMS_ETX == dc)
                    {
                        // ETX is stored only if there is room. Either way the frame ends, the
                        // state returns to idle and the call reports a complete frame.
                        if (msg_rx_count < MAX_MSG_SIZE)
                        {
                            msg_data[msg_rx_count++] = IB_COMMS_ETX;
                        }
                        msg_length = msg_rx_count;
                        rx_currState = DATA_LINK_LAYER_STATES.DL_LAYER_RX_STX;
                        ret = true;
                    }
                    else if (ib_comms_check_esc_chars(dc))
                    {
                        if (msg_rx_count < MAX_MSG_SIZE)
                        {
                            msg_data[msg_rx_count] = char_check;
                        }
                        // Trace: at count 200 the store is skipped and the count becomes 201. The
                        // next data byte sees 201, which is greater than 200, so the count becomes
                        // 202 and the decoder goes back to waiting for an STX.
                        byte previous_count = msg_rx_count++;
                        if (previous_count > MAX_MSG_SIZE)
                        {
                            rx_currState = DATA_LINK_LAYER_STATES.DL_LAYER_RX_STX;
                        }
                    }
                    break;

                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns true when char_check holds a byte to store: either a plain byte or the byte an
        /// ESC and follower pair stands for. An ESC only sets the flag and returns false. An ESC
        /// followed by anything other than the three followers returns false, so both bytes are
        /// dropped and decoding continues.
        /// </summary>
        private bool ib_comms_check_esc_chars(byte charcheck)
        {
            bool ret = true;

            if (f_last_was_esc)
            {
                f_last_was_esc = false;
                if (charcheck == IB_COMMS_STX_FOLLOWER)
                {
                    char_check = IB_COMMS_STX;
                }
                else if (charcheck == IB_COMMS_ETX_FOLLOWER)
                {
                    char_check = IB_COMMS_ETX;
                }
                else if (charcheck == IB_COMMS_ESC_FOLLOWER)
                {
                    char_check = IB_COMMS_ESC;
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                if (charcheck == IB_COMMS_ESC)
                {
                    f_last_was_esc = true;
                    ret = false;
                }
                else if (charcheck == IB_COMMS_STX)
                {
                    // A raw STX inside a frame drops the partial frame and begins a new one.
                    // msg_data[0] already holds the STX, so the count starts at 1 as on the
                    // idle-state path.
                    rx_currState = DATA_LINK_LAYER_STATES.DL_LAYER_RX_DATA;
                    msg_rx_count = 1;
                    f_last_was_esc = false;
                    ret = false;
                    char_check = IB_COMMS_STX;
                }
                else
                {
                    f_last_was_esc = false;
                    char_check = charcheck;
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds one outgoing frame: a header addressed to REMOTE_BOARD_EXP_COMMS_BOARD (4) from
        /// REMOTE_ADDRESS_PC (240) with type 15, then the computer_protocol payload, then a CRC-32
        /// over header and payload with the most significant byte first. The result goes through
        /// check_esc_characters. It returns null for message kinds the switch does not handle, and
        /// when the configuration set builder returns null.
        /// </summary>
        public List<byte> build_pc_message(computer_protocol.protocol_messages msg_to_build)
        {
            bool check = true;
            UInt32 crc32_calculate;

            // The CRC starts from the value reset returns and is folded in one byte at a time
            // below.
            crc32_calculate = crc32.Instance.reset();
            var ret_data = build_header_packet(0, REMOTE_BOARD_ADDRESS.REMOTE_BOARD_EXP_COMMS_BOARD, REMOTE_BOARD_ADDRESS.REMOTE_ADDRESS_PC,
                    IB_COMMS_MESS_TYPES.PC_COMMS_MESSAGE_PC_PROTOCOL);
            Debug.WriteLine(msg_to_build.ToString());
            switch (msg_to_build)
            {
                case computer_protocol.protocol_messages.MSG_TIME_DATE:
                    {
                        var ret = computer_protocol.Instance.build_set_time();
                        // Replaces the header's placeholder length 0 with the payload byte count.
                        // The cast keeps only the count's low eight bits.
                        ret_data[0] = (byte)ret.Count();
                        ret_data.AddRange(ret);
                    }
                    break;
                case computer_protocol.protocol_messages.MSG_WELCOME:
                    {
                        var ret = computer_protocol.Instance.build_welcome_msg();
                        ret_data[0] = (byte)ret.Count();
                        ret_data.AddRange(ret);
                    }
                    break;
                case computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_SET:
                    {
                        List<byte> data_message = computer_protocol.Instance.build_nw_configuration_set_msg();
                        if (data_message != null)
                        {
                            ret_data[0] = (byte)data_message.Count();
                            ret_data.AddRange(data_message);
                        }
                        else
                        {
                            check = false;
                        }
                    }
                    break;
                case computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_REQ:
                    {
                        var ret = computer_protocol.Instance.build_nw_configuration_req_msg();
                        ret_data[0] = (byte)ret.Count();
                        ret_data.AddRange(ret);
                    }
                    break;
                default:
                    check = false;
                    break;
            }
            if (check)
            {
                // Example: a 3-byte payload gives 5 header bytes plus 3 payload bytes, the CRC is
                // taken over those 8, and 4 CRC bytes follow, making 12 bytes before escaping. The
                // length byte stays 3, counting only the payload.
                foreach (byte dataByte in ret_data)
                {
                    crc32_calculate = crc32.Instance.calculate(crc32_calculate, dataByte);
                }
                ret_data.Add((byte)((crc32_calculate >> 24) & 0xff));
                ret_data.Add((byte)((crc32_calculate >> 16) & 0xff));
                ret_data.Add((byte)((crc32_calculate >> 8) & 0xff));
                ret_data.Add((byte)((crc32_calculate) & 0xff));
                return check_esc_characters(ret_data);
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Lays out the bytes as length, to, from, type and a trailing zero. build_pc_message
        /// passes length 0 and overwrites it once the payload size is known.
        /// </summary>
        public List<byte> build_header_packet(UInt32 length, REMOTE_BOARD_ADDRESS to_addr, REMOTE_BOARD_ADDRESS from_addr, IB_COMMS_MESS_TYPES message_type)
        {
            List<byte> response = new List<byte>();
            response.Add((byte)length);
            response.Add((byte)to_addr);
            response.Add((byte)from_addr);
            response.Add((byte)message_type);
            response.Add((byte)0);
            return response;
        }

        /// <summary>
        /// Adds the STX and ETX delimiters and turns every ESC, STX or ETX inside the message into
        /// ESC plus its follower, one extra byte each. For example, [5, 2, 9] goes out as 2, 5, 27,
        /// 130, 9, 3.
        /// </summary>
        public List<byte> check_esc_characters(List<byte> msg_to_send)
        {
            List<byte> ret_data = new List<byte>();
            ret_data.Add(IB_COMMS_STX);
            foreach (byte dataByte in msg_to_send)
            {
                if (IB_COMMS_ESC == dataByte)
                {
                    ret_data.Add(IB_COMMS_ESC);
                    ret_data.Add(IB_COMMS_ESC_FOLLOWER);
                }
                else if (IB_COMMS_STX == dataByte)
                {
                    ret_data.Add(IB_COMMS_ESC);
                    ret_data.Add(IB_COMMS_STX_FOLLOWER);
                }
                else if (IB_COMMS_ETX == dataByte)
                {
                    ret_data.Add(IB_COMMS_ESC);
                    ret_data.Add(IB_COMMS_ETX_FOLLOWER);
                }
                else
                {
                    ret_data.Add(dataByte);
                }
            }
            ret_data.Add(IB_COMMS_ETX);
            return ret_data;
        }

        /// <summary>
        /// Reads the frame that ib_comms_dl_receive left in msg_data. Index 1 holds the payload
        /// length and index 4 the type. LED data frames return true with no further work,
        /// PC-protocol frames return whatever computer_protocol reports, and every other type
        /// returns false.
        /// </summary>
        public bool process_message()
        {
            bool ret_val = false;

            int data_length = msg_data[1];
            IB_COMMS_MESS_TYPES message_type = (IB_COMMS_MESS_TYPES)msg_data[4];

            switch (message_type)
            {
                case IB_COMMS_MESS_TYPES.PC_COMMS_MESSAGE_LED_DATA:
                    ret_val = true;
                    break;
                case IB_COMMS_MESS_TYPES.PC_COMMS_MESSAGE_PC_PROTOCOL:
                    {
                        List<byte> temp_data = new List<byte>();
                        // Only the header and the data_length bytes of payload are passed on,
                        // so no CRC, ETX or stale bytes of an earlier frame follow it.
                        temp_data.AddRange(msg_data.Take(6 + data_length));
                        // Dropping the STX and the five header bytes leaves only the payload. For
                        // example, data_length 3 takes msg_data[0..8] and keeps msg_data[6..8].
                        temp_data.RemoveRange(0, 6);

                        {
                            if (computer_protocol.Instance.process_message(temp_data))
                            {
                                ret_val = true;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return ret_val;
        }
    }
}
