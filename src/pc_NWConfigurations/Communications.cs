/*
 * Drives a serial link to a network card as a timer-based state machine. start_comms opens the
 * port named by com_port_name, and each tick of comms_timer acts on comms_curr_state: it sends a
 * connect message, retries on timeout, or, once replies arrive, sends a configuration set or
 * request flagged by set_nwCard_config or request_nwCard_config. DataReceivedHandler feeds
 * incoming bytes to panel_protocol and, on a complete message, moves the state and restarts the
 * timer, while send_message restarts it after every write. State, port and timer are static and
 * shared with the single instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Timers;
using System.Diagnostics;

namespace pc_NWConfigurations
{
    public class Communications
    {
        #region singelton pattern  thread safe
        private static object syncRoot = new Object();
        //static member
        private static volatile Communications instance;
        #endregion

        // events  required to commuicate back to the user interface
        public event EventHandler<bool> comport_connection_changed_Completed;
        /// <summary>
        /// Sets connected before raising the event, so handlers read the new value;
        /// DataReceivedHandler passes true on every complete message, so subscribers can see true
        /// many times in a row.
        /// </summary>
        protected virtual void OnConnectionChanged(bool IsSuccessful)
        {
            connected = IsSuccessful;
            if (comport_connection_changed_Completed != null)
                comport_connection_changed_Completed(this, IsSuccessful);
        }

        // decleraltions
        private enum COM_PORT_RESPONSE
        {
            GENERAL_ERROR = -3,
            NO_MORE_COMM_PORTS = -2,
            COM_PORT_FAILED_TO_OPEN = -1,
            COM_PORT_OK = 0,
        }

        private enum comms_state_t
        {
            IDLE,
            GETTING_COM_PORTS_LIST,
            OPENING_PORT,
            PORT_OPENED,
            CONNECT_COMMAND,
            RECEIVE_RESPONSE,
            PROCESSING,
            SEND_COMMAND,
            AWAITING_ACK,
            AWAITING_ACK_POLL,
            AWAITING_RESPONSE,
            TIMEOUT,
            FAILED_TO_CONNECT,

            FAIL_TO_SEND,
        };

        /// <summary>
        /// Looked up by the numeric value of comms_state_t, so this order must match the enum:
        /// fourteen states, fourteen strings, and a new state needs its text at the same position.
        /// </summary>
        private static string[] comms_state_strings =
            new string[]{
            "Idle",
            "Getting List of Com Ports",
            "Trying To Open Port",
            "Port Opened",
            "Connecting",
            "Received Response",
            "Processing",
            "Sending",
            "Awaiting Ack",
             "Awaiting Ack Poll",
            "Awaiting Response",
            "TimeOut",
            "Failed To Connect",
            "Send Fail,Please click RECEIVE FROM NW CARD "
            };


        public static SerialPort comms_serial_port;
        static System.Timers.Timer comms_timer;
        static int comms_time_out_counter;
        public static String com_port_name;
        List<string> com_ports;
        int com_ports_itr;

        /// <summary>
        /// Shared by the timer callback and the serial receive handler; most transitions go through
        /// change_current_comms_state so the status text follows.
        /// </summary>
        static comms_state_t comms_curr_state;
        public bool connected;
        public int uploading, downloading;
        public bool nwCard_config_set;
        public bool nwCard_config_request;

        int msg_number;
        private static void change_current_comms_state(comms_state_t value)
        {
            if (value != comms_curr_state)
            {
                comms_curr_state = value;
                static_routines.ThreadSafeComms_status_change(comms_state_strings[(int)value]);
            }
        }
        public int current_dl_state;
        public int current_ul_state;

        public static Communications Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        instance = new Communications();
                    }
                }
                return instance;
            }
        }

        // constructor
        private Communications()
        {
            change_current_comms_state(comms_state_t.IDLE);
            com_ports = new List<string>();
            comms_serial_port = new SerialPort();

            // Created but not started; timer_start sets a 25 ms or 500 ms interval before each
            // Start, so this 1000 ms value never times a tick.
            comms_timer = new System.Timers.Timer(1000);
            comms_timer.Elapsed += new ElapsedEventHandler(comms_timer_Elapsed);

            OnConnectionChanged(false);
        }

        // public comms class functions
        public void stop_comms()
        {
            // No tick may send or reopen the port once the user has stopped; start_comms starts
            // the timer again.
            comms_timer.Stop();
            if (comms_serial_port.IsOpen)
            {
                try
                {
                    System.Diagnostics.Debug.WriteLine("Closing Port");
                    comms_serial_port.Close();
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("Error Closing Port" + ex.ToString());
                }
            }
            if (connected)
            {
                OnConnectionChanged(false);
            }
        }
        public void start_comms()
        {
            Debug.WriteLine("In communication");
            // The list is only checked for being empty by check_comm_port; the port actually
            // opened is com_port_name, which must be set before this call.
            com_ports.Clear();
            change_current_comms_state(comms_state_t.GETTING_COM_PORTS_LIST);
            com_ports_itr = 0;

            com_ports = get_available_com_port_list();

            // Closing first lets the reopen apply the port name and settings, since SerialPort
            // does not accept a new port name while open.
            if (comms_serial_port.IsOpen)
            {
                try
                {
                    comms_serial_port.Close();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("Error Closing Port" + ex.ToString());
                }
            }

            // On success the 25 ms interval makes the first tick, in PORT_OPENED, send connect
            // almost at once; on failure the timer is not started here, and a tick in
            // FAILED_TO_CONNECT does not restart it.
            if (check_comm_port() == COM_PORT_RESPONSE.COM_PORT_OK)
            {
                change_current_comms_state(comms_state_t.PORT_OPENED);
                timer_start(true);
            }
            else
            {
                change_current_comms_state(comms_state_t.FAILED_TO_CONNECT);
            }
        }

        public List<string> get_available_com_port_list()
        {
            List<string> comsPortAvailable = new List<string>();

            string[] ports = SerialPort.GetPortNames();

            foreach (string port in ports)
            {
                comsPortAvailable.Add(port);
            }

            return comsPortAvailable;
        }
        /// <summary>
        /// Short is used after opening and after a message that process_message handled; otherwise
        /// 500 ms, the unit in which each timeout counter below counts.
        /// </summary>
        public void timer_start(Boolean short_time)
        {

            if (short_time)
            {
                comms_timer.Interval = 25;
            }
            else
            {
                comms_timer.Interval = 500;
            }
            comms_timer.Start();
        }

        public Boolean ACk_last_msg()
        {
            Boolean result = false;

            // In any other state this returns false and sends nothing.
            if ((comms_curr_state == comms_state_t.AWAITING_ACK) || (comms_curr_state == comms_state_t.AWAITING_ACK_POLL))
            {
                // Leaving AWAITING_ACK first stops build_and_send_next_message from polling with
                // connect again, so while connected it moves to a pending set or request; with
                // none pending, the next tick lands in IDLE and the timer stays stopped.
                change_current_comms_state(comms_state_t.IDLE);
                {
                    result = true;

                    build_and_send_next_message();
                    comms_time_out_counter = 0;
                }
            }
            return result;
        }

        // private comms class functions
        COM_PORT_RESPONSE check_comm_port()
        {
            COM_PORT_RESPONSE result = COM_PORT_RESPONSE.GENERAL_ERROR;

            if (com_ports.Count != 0)
            {
                change_current_comms_state(comms_state_t.OPENING_PORT);
                // The iterator starts at zero on every call, a retry after a timeout included, so
                // this loop runs once: a successful open raises it to one, a failure breaks out.
                com_ports_itr = 0;
                while ((com_ports_itr) == 0)
                {
                    if (com_port_configure_and_open(com_port_name))
                    {
                        com_ports_itr++;
                        result = COM_PORT_RESPONSE.COM_PORT_OK;
                        change_current_comms_state(comms_state_t.PORT_OPENED);
                        System.Diagnostics.Debug.WriteLine("port opened" + com_port_name);
                    }
                    else
                    {
                        result = COM_PORT_RESPONSE.COM_PORT_FAILED_TO_OPEN;
                        break;
                    }
                }
                // Any failure to open is turned into NO_MORE_COMM_PORTS, so callers see only that
                // value or COM_PORT_OK.
                if (result != COM_PORT_RESPONSE.COM_PORT_OK)
                {
                    result = COM_PORT_RESPONSE.NO_MORE_COMM_PORTS;
                }

            }
            else
            {
                result = COM_PORT_RESPONSE.NO_MORE_COMM_PORTS;
            }
            return result;
        }

        Boolean com_port_configure_and_open(string name)
        {
            Boolean result = true;
            // Set directly rather than through change_current_comms_state, so this step raises no
            // status text.
            comms_curr_state = comms_state_t.OPENING_PORT;
            try
            {
                comms_serial_port.PortName = name;
                // Link settings: 115200 baud, eight data bits, no parity, one stop bit, DTR off.
                comms_serial_port.BaudRate = 115200;
                comms_serial_port.Parity = System.IO.Ports.Parity.None;
                comms_serial_port.StopBits = System.IO.Ports.StopBits.One;
                comms_serial_port.DataBits = 8;
                comms_serial_port.DtrEnable = false;
                // Removing before adding keeps repeated opens from attaching the same static
                // handler twice, which would run it twice per event.
                comms_serial_port.ErrorReceived -= new System.IO.Ports.SerialErrorReceivedEventHandler(ErrorReceivedHandler);
                comms_serial_port.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(ErrorReceivedHandler);
                comms_serial_port.Open();
                comms_serial_port.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(DataReceivedHandler);
                comms_serial_port.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(DataReceivedHandler);
                System.Diagnostics.Debug.WriteLine("attempting to open port" + name);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Failed To Open Com " + name + " execption:" + ex.ToString());
                result = false;
            }
            return result;
        }
        private void comms_timer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            // Each tick stops the timer and only branches that call timer_start or send_message
            // schedule another, so IDLE, GETTING_COM_PORTS_LIST, PROCESSING, TIMEOUT and
            // FAILED_TO_CONNECT leave the machine still until something restarts it.
            comms_timer.Stop();
            switch (comms_curr_state)
            {
                case comms_state_t.IDLE:
                    break;
                case comms_state_t.GETTING_COM_PORTS_LIST:
                    break;
                case comms_state_t.OPENING_PORT:
                    if (check_comm_port() == COM_PORT_RESPONSE.COM_PORT_OK)
                    {
                        change_current_comms_state(comms_state_t.PORT_OPENED);
                        timer_start(false);
                    }
                    else
                    {
                        change_current_comms_state(comms_state_t.FAILED_TO_CONNECT);
                    }
                    break;
                case comms_state_t.PORT_OPENED:
                    // A failed write drops back to OPENING_PORT so the next 500 ms tick tries to
                    // reopen; on success send_message has already restarted the timer.
                    if (send_message(panel_protocol.Instance.build_send_connect()))
                    {
                        System.Diagnostics.Debug.WriteLine("send CONNECT");
                        change_current_comms_state(comms_state_t.CONNECT_COMMAND);
                    }
                    else
                    {
                        change_current_comms_state(comms_state_t.OPENING_PORT);
                        timer_start(false);
                    }
                    break;
                case comms_state_t.CONNECT_COMMAND:
                    // Post-increment compares before counting, so ticks with values 0 to 10 just
                    // wait and the twelfth 500 ms tick, about six seconds after connect was sent,
                    // closes the port; the next tick reopens it and PORT_OPENED sends connect
                    // again.
                    if (comms_time_out_counter++ > 10)
                    {
                        change_current_comms_state(comms_state_t.OPENING_PORT);
                        comms_time_out_counter = 0;
                        try
                        {
                            if (comms_serial_port.IsOpen)
                            {
                                comms_serial_port.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("error trying to close open port " + ex.ToString());
                        }
                    }
                    timer_start(false);
                    break;
                case comms_state_t.RECEIVE_RESPONSE:

                    // While connected with nothing pending this only restarts the 500 ms timer, so
                    // RECEIVE_RESPONSE is the resting state that checks the set and request flags
                    // twice a second.
                    build_and_send_next_message();

                    break;
                case comms_state_t.PROCESSING:

                    break;
                case comms_state_t.TIMEOUT:
                    break;
                case comms_state_t.SEND_COMMAND:
                    // Pre-increment: the sixth 500 ms tick without a reply, about three seconds,
                    // stops waiting; the request flag was cleared before sending, so the request
                    // is not repeated.
                    if ((comms_time_out_counter = comms_time_out_counter + 1) > 5)
                    {
                        System.Diagnostics.Debug.WriteLine("Time OUt");
                        comms_time_out_counter = 0;
                        build_and_send_next_message();
                    }
                    else
                    {
                        System.Diagnostics.Debug.Write(" " + comms_time_out_counter.ToString());
                        timer_start(false);
                    }
                    break;

                case comms_state_t.AWAITING_ACK:
                    // After twenty-one ticks, about ten and a half seconds, the state is still
                    // AWAITING_ACK, so build_and_send_next_message polls with connect again.
                    if ((comms_time_out_counter = comms_time_out_counter + 1) > 20)
                    {
                        System.Diagnostics.Debug.WriteLine("Time OUt awaiting ACk");
                        build_and_send_next_message();
                        comms_time_out_counter = 0;
                    }
                    else
                    {
                        System.Diagnostics.Debug.Write(" " + comms_time_out_counter.ToString());
                        timer_start(false);
                    }
                    break;
                case comms_state_t.AWAITING_ACK_POLL:
                    // A message arrived while awaiting the acknowledgement; switching back to
                    // AWAITING_ACK first makes the next call poll with connect and keep waiting.
                    change_current_comms_state(comms_state_t.AWAITING_ACK);
                    build_and_send_next_message();
                    break;
                case comms_state_t.AWAITING_RESPONSE:
                    if ((comms_time_out_counter = comms_time_out_counter + 1) > 5)
                    {
                        comms_time_out_counter = 0;
                        change_current_comms_state(comms_state_t.RECEIVE_RESPONSE);
                    }
                    timer_start(false);
                    break;

                case comms_state_t.FAIL_TO_SEND:
                    // nwCard_config_set was cleared before the failed send, so this call goes on
                    // to a pending request, or to connect when connected is false, rather than
                    // sending the set message again.
                    comms_time_out_counter = 0;
                    build_and_send_next_message();
                    break;
            }
        }



        static void DataReceivedHandler(Object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;

            Boolean message_complete = false;

            byte[] ibuf = new byte[10];
            try
            {
                if ((sp.IsOpen))
                {
                    // Bytes go to the parser one at a time and reading stops at the first complete
                    // message, so any bytes after it stay in the port's buffer.
                    while (message_complete == false && (sp.BytesToRead != 0))
                    {
                        sp.Read(ibuf, 0, 1);
                        message_complete = panel_protocol.Instance.ib_comms_dl_receive(ibuf[0]);
                    }

                    if (message_complete == true)
                    {
                        System.Diagnostics.Debug.Write(" complete ");
                        Boolean processing_time = false;

                        // A true result brings the next tick after 25 ms instead of 500 ms.
                        if (panel_protocol.Instance.process_message())
                        {
                            processing_time = true;
                        }

                        // A reply during AWAITING_ACK becomes AWAITING_ACK_POLL, which
                        // ACk_last_msg still accepts; any other state, CONNECT_COMMAND included,
                        // becomes RECEIVE_RESPONSE, which is how a connect reply ends the connect
                        // wait.
                        if (comms_curr_state == comms_state_t.AWAITING_ACK)
                        {
                            change_current_comms_state(comms_state_t.AWAITING_ACK_POLL);
                        }
                        else
                        {
                            change_current_comms_state(comms_state_t.RECEIVE_RESPONSE);
                        }
                        Communications.Instance.timer_start(processing_time);
                        // Any complete message marks the link connected, which set_nwCard_config
                        // and request_nwCard_config require.
                        Communications.Instance.OnConnectionChanged(true);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("RX on serial port excetion " + ex.ToString());
            }
        }

        static void ErrorReceivedHandler(Object sender, SerialErrorReceivedEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("serial Error" + e.ToString());
        }

        public Boolean send_message(List<byte> msg)
        {
            Boolean result = false;
            // A null message or a closed port returns false without writing anything.
            if (msg == null)
            {
                return result;
            }
            try
            {
                if (comms_serial_port.IsOpen)
                {
                    comms_serial_port.Write(msg.ToArray(), 0, msg.Count);

                    StringBuilder sb = new StringBuilder();
                    sb.Clear();
                    // Post-increment numbers the first message 0; bytes 1 and 2 sent as message 3
                    // log as "send mn:3 1 2".
                    sb.Append("send mn:" + msg_number++.ToString());
                    foreach (byte b in msg)
                    {
                        sb.Append(" " + b.ToString());
                    }
                    Console.WriteLine(sb.ToString());
                    // Each successful send starts a fresh timeout window: counter back to zero and
                    // the next tick 500 ms away.
                    comms_time_out_counter = 0;
                    timer_start(false);
                    result = true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Error sending " + ex.ToString());
                result = false;
            }
            return result;
        }



        void build_and_send_next_message()
        {
            // Cleared only when a connect send succeeds, since send_message has then started the
            // timer; every other path restarts it at the end.
            Boolean exit_timer = true;



            // The order sets priority: connect when not connected, then the acknowledgement poll,
            // then a pending set, and a request only when no set is pending.
            if (connected == false)
            {
                if (send_message(panel_protocol.Instance.build_send_connect()))
                {
                    change_current_comms_state(comms_state_t.CONNECT_COMMAND);
                    exit_timer = false;
                }
                else
                {
                    change_current_comms_state(comms_state_t.OPENING_PORT);
                }
            }
            else if (comms_curr_state == comms_state_t.AWAITING_ACK)
            {
                send_message(panel_protocol.Instance.build_send_connect());
            }
            else if (nwCard_config_set == true)
            {
                nwCard_config_set = false;
                if (send_message(panel_protocol.Instance.build_pc_message(computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_SET)))
                {
                    // A successful write waits for ACk_last_msg; a failed one goes to
                    // FAIL_TO_SEND, whose status text asks the user to act.
                    change_current_comms_state(comms_state_t.AWAITING_ACK);
                }
                else
                {
                    change_current_comms_state(comms_state_t.FAIL_TO_SEND);
                }
            }
            else if (nwCard_config_request == true)
            {
                // Unlike the set message, a failed request write leaves the state as it was.
                nwCard_config_request = false;
                if (send_message(panel_protocol.Instance.build_pc_message(computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_REQ)))
                {
                    change_current_comms_state(comms_state_t.SEND_COMMAND);
                }
            }

            if (exit_timer)
            {
                timer_start(false);
            }
        }
        public void set_nwCard_config()
        {
            // Ignored until a reply has marked the link connected; the next tick in
            // RECEIVE_RESPONSE picks the flag up.
            if (connected == true)
            {
                this.nwCard_config_set = true;
            }
        }

        public void request_nwCard_config()
        {
            if (connected == true)
            {
                this.nwCard_config_request = true;
            }
        }
    }
}
