/*
 * Builds and parses the byte frames exchanged between this PC tool and a panel's network card,
 * through one shared instance reached via Instance. Each outgoing frame starts with the seven-byte
 * header from build_pc_prot_header. The header is stamped with the next value of a shared sequence
 * counter. The build_ methods then append data from the clock, the panel status or
 * nw_conf_control's current network settings. process_message reads a received frame's type,
 * updates the last-message display, stores welcome or configuration data and passes
 * acknowledgements to Communications. mainForm must be assigned first, because validation results
 * are shown through its warning labels.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;


namespace pc_NWConfigurations
{
    using static nw_conf_global;
    public class computer_protocol
    {
        /// <summary>
        /// Lazily created single instance. It is volatile so that a thread seeing it non-null also
        /// sees a fully constructed object, and it is paired with the lock on syncRoot in Instance.
        /// </summary>
        private static volatile computer_protocol instance;
        private static object syncRoot = new Object();



        /// <summary>
        /// Type codes are carried in header byte 5. The numeric value also indexes
        /// protocol_message_strings, so codes 39 to 41 match the last three entries there.
        /// </summary>
        public enum protocol_messages { 
            MSG_NOT_HANDLED = 0
            ,MSG_WELCOME                 = 1
            ,MSG_ISOLATION_MESSAGE       = 2
            ,MSG_ACK                     = 3
            ,MSG_PANEL_CONFIG            = 4
            ,MSG_PANEL_CONFIG_REQ        = 5
            ,MSG_TEXT_NAMES_UPLOAD       = 6
            ,MSG_TIME_DATE               = 7
            ,MSG_NW_CONFIGURATION_SET    = 39
            ,MSG_NW_CONFIGURATION_REQ    = 40
            ,MSG_OUT_RANGE               = 41
        };


        public enum PC_PROTOCOL_ISOL_TYPE
        {
            ISOL_TYPE_ZONE = 0,
            ISOL_TYPE_SOUNDERS,
            ISOL_TYPE_AUX,
            ISOL_TYPE_FARE,
            ISOL_TYPE_DELAYS,
            ISOL_TYPE_ZONE_FLAGS,
            ISOL_TYPE_MISC
        };
        /// <summary>
        /// Name category sent as the first payload byte by build_read_text_name; the values count
        /// up from 0.
        /// </summary>
        public enum TEXT_NAME_T
        {
            TEXT_NAME_TYPE_COMPANY_NAME = 0,
            TEXT_NAME_TYPE_PANEL_NAME, 
            TEXT_NAME_TYPE_ZONE_NAME
        }


        /// <summary>
        /// Last type reported to the comms display; it starts at MSG_NOT_HANDLED, the enum's zero
        /// value.
        /// </summary>
        protocol_messages last_message;
        /// <summary>
        /// Counter stamped into header byte 4. Each builder takes the current value and then
        /// increments it, so in the default unchecked context it wraps from 255 back to 0.
        /// </summary>
        private byte sequence_number;
        /// <summary>
        /// Its warning labels and update_forms_from_config are used by the configuration builder
        /// and parser, so it must be assigned before those paths run.
        /// </summary>
        public main_UI_form mainForm;
        public string get_last_message()
        {
            return last_message.ToString();
        }
        /// <summary>
        /// Reports a type only when it differs from the previous one, so a run of identical
        /// messages updates the display once. Codes from 42 upward have no entry in the strings
        /// table; they are stored but not shown.
        /// </summary>
        private void set_last_message_rx(protocol_messages value)
        {
            if (value != last_message)
            {
                last_message = value;
                if ((int)value < protocol_message_strings.Length)
                    static_routines.ThreadSafeComms_rx_change(protocol_message_strings[(int)value]);
            }
        }

        /// <summary>
        /// Display text indexed by the numeric message code. The 42 entries cover indexes 0 to 41,
        /// with blank placeholders from 12 to 38.
        /// </summary>
        public string[] protocol_message_strings = {
         "No Message",
                         "Welcome msg",
                         "Isolation Msg",
                         "Acknowledgement",
                         "Test Mode Message",
                         "Time And Date",
                         "Analogues",
                         "Text Names",
                         "DST Settings",
                         "Mimic Display",
                        "Text Name Upload"   ,
                        "Repeater Configuration" ,
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        " ",
                        "Configurations Sent to NW Card ",
                        "Configurations Received from NW Card",
                        "Out Range"
                        };

        private computer_protocol()
        {
            

            // The first message built carries sequence number 1.
            sequence_number = 1;
            // last_message already holds MSG_NOT_HANDLED, so this call finds no change and sends
            // nothing to the display.
            set_last_message_rx(protocol_messages.MSG_NOT_HANDLED);


        }



        /// <summary>
        /// Double-checked locking. The outer null test avoids taking the lock once the instance
        /// exists, and the inner test stops two threads that both saw null from each constructing
        /// one.
        /// </summary>
        public static computer_protocol Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new computer_protocol();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Builds a time-and-date broadcast from the PC's local clock, with a global destination,
        /// no board addresses and no option bits. The eight payload bytes are: hour, minute,
        /// second, a zero byte, day of month, month, day of week (DayOfWeek, Sunday is 0) and the
        /// year minus 2000.
        /// </summary>
        public List<byte> build_set_time()
        {
            // The clock is read once so that every field comes from the same instant. Separate
            // reads could mix values across a second or day rollover.
            DateTime dateTime = DateTime.Now;

            protocol_messages protmsg = protocol_messages.MSG_TIME_DATE;
            panel_protocol.REMOTE_BOARD_ADDRESS destaddr = panel_protocol.REMOTE_BOARD_ADDRESS.REMOTE_ADDRESS_GLOBAL;
            panel_protocol.REMOTE_BOARD_ADDRESS srceaddr = panel_protocol.REMOTE_BOARD_ADDRESS.PC_ADDRESS;

            panel_protocol.REMOTE_BOARD_ADDRESS tobrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.NO_ADDRESS;
            panel_protocol.REMOTE_BOARD_ADDRESS frombrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.NO_ADDRESS;

            bool acked_flag = false;
            bool first_in_cfg = false;
            bool last_in_cfg = false;

            List<byte> message;
            // The frame uses the current counter value and the counter moves on, so the next frame
            // built gets the following number.
            byte seqnum = sequence_number;
            sequence_number++;

            message = build_pc_prot_header(protmsg,
                                        destaddr,
                                        srceaddr,
                                        tobrdaddr,
                                        frombrdaddr,
                                        acked_flag, first_in_cfg, last_in_cfg,seqnum);

            //Build time data 
            message.Add((byte)dateTime.Hour);
            message.Add((byte)dateTime.Minute);
            message.Add((byte)dateTime.Second);
            message.Add((byte)0);
            message.Add((byte)dateTime.Day);
            message.Add((byte)dateTime.Month);
            message.Add((byte)dateTime.DayOfWeek);
            // The cast keeps only the low eight bits of the offset from 2000.
            message.Add((byte)(dateTime.Year - 2000));
            return message;
        }

        /// <summary>
        /// Header-only frame to the zone board address, with MIMIC_ADDRESS as the board target and
        /// no payload. A received MSG_WELCOME is handled in process_message, which records the
        /// panel type and address.
        /// </summary>
        public List<byte> build_welcome_msg()
        {
            protocol_messages protmsg = protocol_messages.MSG_WELCOME;
            panel_protocol.REMOTE_BOARD_ADDRESS destaddr = panel_protocol.REMOTE_BOARD_ADDRESS.ZONE_BOARD_ADDRESS;
            panel_protocol.REMOTE_BOARD_ADDRESS srceaddr = panel_protocol.REMOTE_BOARD_ADDRESS.PC_ADDRESS;

            panel_protocol.REMOTE_BOARD_ADDRESS tobrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.MIMIC_ADDRESS;
            panel_protocol.REMOTE_BOARD_ADDRESS frombrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.NO_ADDRESS;

            bool acked_flag = false;
            bool first_in_cfg = false;
            bool last_in_cfg = false;
            List<byte> message;
            byte seqnum = sequence_number;
            sequence_number++;

            message = build_pc_prot_header(protmsg,
                                        destaddr,
                                        srceaddr,
                                        tobrdaddr,
                                        frombrdaddr,
                                        acked_flag, first_in_cfg, last_in_cfg, seqnum);

            return message;
        }

        /// <summary>
        /// Serialises nw_conf_control's current network settings. After the header it writes:
        /// bmsNum, bmsUart, the DHCP flag, the manual flag, and four bytes each of IP, subnet,
        /// gateway, primary DNS and secondary DNS. Then come the name length and name bytes, six
        /// MAC bytes, the port high byte then low byte, and four server flags. It returns null if
        /// bmsNum, serNameLen or serverPort is zero, so callers must check for null before sending.
        /// </summary>
        public List<byte> build_nw_configuration_set_msg()
        {
            // Each failing check clears this flag instead of returning at once. That way every
            // failing field gets its warning label in one pass, and the partly built list is then
            // dropped.
            bool flag = true;
            protocol_messages protmsg = protocol_messages.MSG_NW_CONFIGURATION_SET;
            panel_protocol.REMOTE_BOARD_ADDRESS destaddr = panel_protocol.REMOTE_BOARD_ADDRESS.ZONE_BOARD_ADDRESS;
            panel_protocol.REMOTE_BOARD_ADDRESS srceaddr = panel_protocol.REMOTE_BOARD_ADDRESS.PC_ADDRESS;

            panel_protocol.REMOTE_BOARD_ADDRESS tobrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.MIMIC_ADDRESS;
            panel_protocol.REMOTE_BOARD_ADDRESS frombrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.NO_ADDRESS;

            bool acked_flag = false;
            bool first_in_cfg = false;
            bool last_in_cfg = false;

            byte seqnum = sequence_number;
            sequence_number++;

            List<byte> message = build_pc_prot_header(protmsg,
                                        destaddr,
                                        srceaddr,
                                        tobrdaddr,
                                        frombrdaddr,
                                        acked_flag, first_in_cfg, last_in_cfg, seqnum);

            // A zero BMS number is not written. It shows lblBmsChk and makes the result null.
            if ((byte)nw_conf_control.Instance.curr_nw_config.networkSettings.bmsNum == 0)
            {
                flag = false;
                mainForm.lblBmsChk.UIThreadInvoke(() => mainForm.lblBmsChk.Visible = true);
            }
            else
            {
                message.Add((byte)nw_conf_control.Instance.curr_nw_config.networkSettings.bmsNum);
            }

            message.Add((byte)nw_conf_control.Instance.curr_nw_config.networkSettings.bmsUart);
            
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.ipUseDhcp);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.ipUseMannual);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.ipAddUser[0]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.ipAddUser[1]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.ipAddUser[2]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.ipAddUser[3]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.subNetUser[0]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.subNetUser[1]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.subNetUser[2]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.subNetUser[3]);

            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.defGatewayUser[0]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.defGatewayUser[1]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.defGatewayUser[2]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.defGatewayUser[3]);

            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.primaryDNS[0]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.primaryDNS[1]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.primaryDNS[2]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.primaryDNS[3]);

            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.secondaryDNS[0]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.secondaryDNS[1]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.secondaryDNS[2]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.secondaryDNS[3]);

            // A zero name length fails validation. Otherwise the length byte is followed by
            // exactly serNameLen bytes of serverName, so that array must hold at least that many.
            if (nw_conf_control.Instance.curr_nw_config.networkSettings.serNameLen == 0)
            {
                flag = false;
                mainForm.lblSrvrNameChk.UIThreadInvoke(() => mainForm.lblSrvrNameChk.Visible = true);
            }
            else
            {
                message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.serNameLen);
                for (int i = 0; i < nw_conf_control.Instance.curr_nw_config.networkSettings.serNameLen; i++)
                {
                    message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.serverName[i]);
                }
            }

            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.macAddress[0]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.macAddress[1]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.macAddress[2]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.macAddress[3]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.macAddress[4]);
            message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.macAddress[5]);

            // The port is written big-endian. ~0xffffff00 is 0x000000ff, so port 0x1234 gives 0x12
            // then 0x34. A zero port also leaves out the four server flag bytes.
            if (nw_conf_control.Instance.curr_nw_config.networkSettings.serverPort == 0)
            {
                flag = false;
                mainForm.lblinvalidSrvrPort.UIThreadInvoke(() => mainForm.lblinvalidSrvrPort.Visible = true);
            }
            else
            {
                message.Add((byte)((nw_conf_control.Instance.curr_nw_config.networkSettings.serverPort >> 8)
                & ~0xffffff00));
                message.Add((byte)(nw_conf_control.Instance.curr_nw_config.networkSettings.serverPort & ~0xffffff00));

                message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.connectToServer);
                message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.disableKeyFromServer);
                message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.disableEventFromServer);
                message.Add(nw_conf_control.Instance.curr_nw_config.networkSettings.disableStatusFromServer);
            }

            // null marks a validation failure; the labels shown above say which fields caused it.
            if (!flag)
            {
                return null;
            }

            return message;
        }


        /// <summary>
        /// Header-only request for the network card's current settings. The reply arrives as
        /// MSG_NW_CONFIGURATION_REQ and is parsed in process_message.
        /// </summary>
        public List<byte> build_nw_configuration_req_msg()
        {
            protocol_messages protmsg = protocol_messages.MSG_NW_CONFIGURATION_REQ;
            panel_protocol.REMOTE_BOARD_ADDRESS destaddr = panel_protocol.REMOTE_BOARD_ADDRESS.ZONE_BOARD_ADDRESS;
            panel_protocol.REMOTE_BOARD_ADDRESS srceaddr = panel_protocol.REMOTE_BOARD_ADDRESS.PC_ADDRESS;

            panel_protocol.REMOTE_BOARD_ADDRESS tobrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.MIMIC_ADDRESS;
            panel_protocol.REMOTE_BOARD_ADDRESS frombrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.NO_ADDRESS;

            bool acked_flag = false;
            bool first_in_cfg = false;
            bool last_in_cfg = false;
            List<byte> message;
            byte seqnum = sequence_number;
            sequence_number++;

            message = build_pc_prot_header(protmsg,
                                        destaddr,
                                        srceaddr,
                                        tobrdaddr,
                                        frombrdaddr,
                                        acked_flag, first_in_cfg, last_in_cfg, seqnum);

            return message;
        }

        /// <summary>
        /// Builds a request for one text name, choosing the category from panel_protocol's current
        /// download state. Company names keep the number, and panel names add 30 to it (panel 2 is
        /// sent as 32). Zone names, or any other state, use the zone category with the number
        /// unchanged.
        /// </summary>
        public List<byte> build_read_text_name(int text_name_number)
        {

            TEXT_NAME_T name_type = TEXT_NAME_T.TEXT_NAME_TYPE_ZONE_NAME;
            switch (panel_protocol.Instance.current_text_name_state)
            {
                case panel_protocol.text_name_download_states.u_company_name:
                    name_type = computer_protocol.TEXT_NAME_T.TEXT_NAME_TYPE_COMPANY_NAME;
                    break;
                case panel_protocol.text_name_download_states.u_panel_names:
                    name_type = computer_protocol.TEXT_NAME_T.TEXT_NAME_TYPE_PANEL_NAME;
                    text_name_number = text_name_number + 30;
                    break;
                case panel_protocol.text_name_download_states.u_zone_names:
                    break;
            }

            protocol_messages protmsg = protocol_messages.MSG_TEXT_NAMES_UPLOAD;
            // The destination is the panel address recorded by the MSG_WELCOME case of
            // process_message, so a welcome must be processed first.
            panel_protocol.REMOTE_BOARD_ADDRESS destaddr = (panel_protocol.REMOTE_BOARD_ADDRESS)panel_protocol.Instance.panel_status.address;
            panel_protocol.REMOTE_BOARD_ADDRESS srceaddr = panel_protocol.REMOTE_BOARD_ADDRESS.PC_ADDRESS;

            panel_protocol.REMOTE_BOARD_ADDRESS tobrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.NO_ADDRESS;
            panel_protocol.REMOTE_BOARD_ADDRESS frombrdaddr = panel_protocol.REMOTE_BOARD_ADDRESS.NO_ADDRESS;

            bool acked_flag = false;
            bool first_in_cfg = false;
            bool last_in_cfg = false;
            List<byte> message;
            byte seqnum = sequence_number;
            sequence_number++;

            message = build_pc_prot_header(protmsg,
                                        destaddr,
                                        srceaddr,
                                        tobrdaddr,
                                        frombrdaddr,
                                        acked_flag, first_in_cfg, last_in_cfg, seqnum);
            message.Add((byte)name_type);
            // Only the low byte of the number is sent, so 256 goes out as 0. The zero byte that
            // follows ends the three-byte payload.
            message.Add((byte)text_name_number);
            message.Add(0);
            return message;
        }



        /// <summary>
        /// Seven-byte header in this order: network destination, network source, board destination,
        /// board source, sequence number, message type and option bits. process_message relies on
        /// the same layout, reading the type at index 5 and the payload from index 7.
        /// </summary>
        public List<byte> build_pc_prot_header(protocol_messages msg_type,
                                               panel_protocol.REMOTE_BOARD_ADDRESS nw_to,
                                               panel_protocol.REMOTE_BOARD_ADDRESS nw_from,
                                               panel_protocol.REMOTE_BOARD_ADDRESS  board_to,
                                               panel_protocol.REMOTE_BOARD_ADDRESS board_from, 
                                               bool acked_flag, bool first_config, bool last_config, byte sequence_no)

        {
            List<byte> output = new List<byte>();
            output.Add((byte)nw_to);
            output.Add((byte)nw_from);
            output.Add((byte)board_to);
            output.Add((byte)board_from);
            output.Add(sequence_no);
            output.Add((byte)msg_type);
            // Option bits are 1 for acknowledged, 2 for first in a configuration and 4 for last.
            // All three set gives 7; first and last only gives 6.
            byte option_num=0;
            if (acked_flag)
            {
                option_num = 1;
            }
            if (first_config)
            {
                option_num = (byte)(option_num | 2);
            }
            if (last_config)
            {
                option_num = (byte)(option_num | 4);
            }
            output.Add(option_num);

            return output;
        }

        /// <summary>
        /// Handles one received frame laid out like build_pc_prot_header's output. It returns true
        /// when the frame was understood and its data stored. An acknowledgement is forwarded but
        /// leaves the result false, and so does any unhandled type. The list needs at least six
        /// bytes, or reading the type throws ArgumentOutOfRangeException.
        /// </summary>
        public Boolean process_message(List<byte> msg_to_proc)
        {

            Boolean good_msg = false;
            // The payload starts after the seven header bytes.
            int msg_ptr = 7;

            protocol_messages msg_type;
            msg_type = (protocol_messages)msg_to_proc[5];
            // The display is updated before the switch, so unhandled types are shown too.
            set_last_message_rx(msg_type);


            // Blank debug line separating each frame's trace output.
            System.Diagnostics.Debug.WriteLine("");

          

            switch (msg_type)
            {
                //sets current panel type and address
                case protocol_messages.MSG_WELCOME:
                    {
                        // Welcome payload: board type at index 7 and panel address at 8. The
                        // address becomes build_read_text_name's destination.
                        panel_protocol.Instance.panel_status.curr_board_type = (panel_data.BOARD_TYPES)msg_to_proc[msg_ptr++];
                        panel_protocol.Instance.panel_status.address = msg_to_proc[msg_ptr++];
                        System.Diagnostics.Debug.WriteLine("msg: Welcome");
                        good_msg = true;
                        break;
                    }
                case protocol_messages.MSG_ACK:
                    {
                        System.Diagnostics.Debug.WriteLine("ACK");
                        Communications.Instance.ACk_last_msg();
                    }
                    break;
               
                case protocol_messages.MSG_NW_CONFIGURATION_SET:
                    {
                        good_msg = true;
                        // A reply to a configuration set counts as the acknowledgement for the
                        // outstanding message and is reported as good.
                        Communications.Instance.ACk_last_msg();
                        System.Diagnostics.Debug.WriteLine("MSG_NW_CONFIGURATION_SET DONE!!!!! ");
                        break;
                    }

                case protocol_messages.MSG_NW_CONFIGURATION_REQ:
                    {
                        nwConfiguration.nwSettings nwConfig= nw_conf_control.Instance.curr_nw_config.networkSettings;

                        // The length byte itself must exist before it is read.
                        if (msg_to_proc.Count <= msg_ptr)
                        {
                            good_msg = false;
                            break;
                        }
                        int name_len = msg_to_proc[msg_ptr];
                        // Only lengths of 4 or more carry name bytes: exactly 4 fills ipServer,
                        // more than 4 fills serverName, and 1 to 3 carry none. The 36 fixed bytes
                        // are four single bytes, five 4-byte addresses, six MAC bytes, two port
                        // bytes and four flags. For example, a length of 10 needs 7 + 36 + 10 = 53
                        // bytes.
                        int name_bytes = (name_len >= 4) ? name_len : 0;
                        // An oversized name or a short frame is rejected before anything is
                        // written, so a bad frame leaves the settings as they were.
                        if ((name_len == 4 && name_len > nwConfig.ipServer.Length) ||
                            (name_len > 4 && name_len > nwConfig.serverName.Length) ||
                            msg_to_proc.Count < msg_ptr + 36 + name_bytes)
                        {
                            good_msg = false;
                            break;
                        }

                        good_msg = true;

                        // This reply's order differs from the set message. The name length comes
                        // first, then the BMS number, with no UART byte. The name sits between the
                        // primary and secondary DNS.
                        nwConfig.serNameLen = msg_to_proc[msg_ptr++];
                        nwConfig.bmsNum = msg_to_proc[msg_ptr++];
                        if (nwConfig.bmsNum != 0)
                        {
                            // The label is hidden through Invoke only when running off the UI
                            // thread; on the UI thread it is left as is.
                            if (mainForm.lblBmsChk.InvokeRequired)
                            {
                                mainForm.lblBmsChk.Invoke((MethodInvoker)delegate { mainForm.lblBmsChk.Visible = false; });
                            }
                        }

                        nwConfig.ipUseDhcp = msg_to_proc[msg_ptr++];
                        nwConfig.ipUseMannual = msg_to_proc[msg_ptr++];

                        for (Int16 i = 0; i < 4; i++)
                        {
                             nwConfig.ipAddUser[i] = msg_to_proc[msg_ptr++];
                        }

                        for (Int16 i = 0; i < 4; i++)
                        {
                            nwConfig.subNetUser[i] = msg_to_proc[msg_ptr++];
                        }

                        for (Int16 i = 0; i < 4; i++)
                        {
                            nwConfig.defGatewayUser[i] = msg_to_proc[msg_ptr++];
                        }

                        for (Int16 i = 0; i < 4; i++)
                        {
                            nwConfig.primaryDNS[i] = msg_to_proc[msg_ptr++];
                        }

                        if (nwConfig.serNameLen == 4)
                        {
                            for (Int16 i = 0; i < nwConfig.serNameLen; i++)
                            {
                                nwConfig.ipServer[i] = msg_to_proc[msg_ptr++];
                            }

                        }
                        else if (nwConfig.serNameLen > 4)
                        {
                            for (Int16 i = 0; i < nwConfig.serNameLen; i++)
                            {
                                nwConfig.serverName[i] = msg_to_proc[msg_ptr++];
                            }

                        }


                        // The server name label is hidden whatever the received length.
                        if (mainForm.lblSrvrNameChk.InvokeRequired)
                        {
                            mainForm.lblSrvrNameChk.Invoke((MethodInvoker)delegate { mainForm.lblSrvrNameChk.Visible = false; });
                        }

                        for (Int16 i = 0; i < 4; i++)
                        {
                            nwConfig.secondaryDNS[i] = msg_to_proc[msg_ptr++];
                        }

                        for (Int16 i = 0; i < 6; i++)
                        {
                            nwConfig.macAddress[i] = msg_to_proc[msg_ptr++];
                        }

                        // The port is read big-endian, so bytes 0x12 then 0x34 give 0x1234. A zero
                        // port leaves lblinvalidSrvrPort as it was.
                        nwConfig.serverPort = msg_to_proc[msg_ptr++];
                        nwConfig.serverPort <<= 8;
                        nwConfig.serverPort = (UInt16)(nwConfig.serverPort | msg_to_proc[msg_ptr++]);

                        if (nwConfig.serverPort != 0)
                        {
                            if (mainForm.lblinvalidSrvrPort.InvokeRequired)
                            {
                                mainForm.lblinvalidSrvrPort.Invoke((MethodInvoker)delegate { mainForm.lblinvalidSrvrPort.Visible = false; });
                            }
                        }

                        nwConfig.connectToServer = msg_to_proc[msg_ptr++];
                        nwConfig.disableKeyFromServer = msg_to_proc[msg_ptr++];
                        nwConfig.disableEventFromServer = msg_to_proc[msg_ptr++];
                        nwConfig.disableStatusFromServer = msg_to_proc[msg_ptr++];

                        // The form is refreshed only after every field has been parsed.
                        mainForm.update_forms_from_config();

                        break;
                    }



                // Any other type is only logged and returns false. This includes types the
                // builders send, such as MSG_TIME_DATE.
                default:
                    {
                        System.Diagnostics.Debug.WriteLine("msg: NYH " + msg_type.ToString());
                        good_msg = false;

                        break;
                    }
            }



            return good_msg;
        }



    }
}
