/*
 * Tests the program's framing, CRC and message building and reading without a serial port.
 * card_frame builds a card reply the way the card sends it, and receive feeds it byte by byte into
 * panel_protocol's receiver. process_message then decodes it into the shared configuration and,
 * through the form each test creates, onto the controls. In the other direction, build_pc_message
 * produces an escaped frame, and decode runs it back through the same receiver to get the plain
 * bytes. These are singletons, so a test sees whatever state earlier tests left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pc_NWConfigurations;
using Xunit;

namespace pc_NWConfigurations.Tests
{
    public class protocol_tests
    {
        // The CRC's four bytes, most significant first.
        static byte[] crc_of(IEnumerable<byte> data)
        {
            // The CRC starts from reset and takes one byte at a time. Its four bytes come back
            // most significant first, the order frames carry them in.
            uint crc = crc32.Instance.reset();
            foreach (byte b in data)
            {
                crc = crc32.Instance.calculate(crc, b);
            }
            return new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc };
        }

        // A card reply as it comes off the wire: link header, PC header, message, CRC, escaped.
        internal static List<byte> card_frame(byte type, params byte[] message)
        {
            // Link header [length placeholder, to 240, from 4, link type 15, 0], then PC header
            // [nw to 240, nw from 4, board to 240, board from 4, sequence 1, type, options 0].
            List<byte> body = new List<byte> { 0, 240, 4, 15, 0, 240, 4, 240, 4, 1, type, 0 };
            body.AddRange(message);
            // The length counts the PC header and message but not the five link-header bytes. A
            // welcome with 2 message bytes has 14 bytes here, giving a length of 9.
            body[0] = (byte)(body.Count - 5);
            // The CRC covers the length byte and everything after it and is taken before escaping.
            // check_esc_characters then adds STX and ETX and escapes 2, 3 and 27.
            body.AddRange(crc_of(body));
            return panel_protocol.Instance.check_esc_characters(body);
        }

        static bool receive(IEnumerable<byte> frame)
        {
            bool complete = false;
            foreach (byte b in frame)
            {
                // Only the last byte's result is kept. With ETX last, it tells whether a whole
                // frame was taken into msg_data.
                complete = panel_protocol.Instance.ib_comms_dl_receive(b);
            }
            return complete;
        }

        // The unescaped bytes between STX and ETX of one of the program's frames.
        static List<byte> decode(List<byte> frame)
        {
            Assert.True(receive(frame));
            // msg_data holds STX, the unescaped bytes and ETX, and msg_rx_count counts all of
            // them. Skipping one and dropping two leaves the content: {2, 5, 6, 3} with a count of
            // 4 gives {5, 6}.
            return panel_protocol.Instance.msg_data.Skip(1).Take(panel_protocol.Instance.msg_rx_count - 2).ToList();
        }

        // Request reply: name length, BMS number, DHCP, manual, IP, subnet, gateway, DNS1, name,
        // DNS2, MAC, port (7000, whose high byte 27 is escaped), connect, disable key/event/status.
        static byte[] request_reply(params byte[] name)
        {
            // There are 20 fixed bytes before the name and 16 after, so the message is 36 bytes
            // plus the name. The port bytes 27, 88 give 27 × 256 + 88 = 7000.
            return new byte[] { (byte)name.Length, 21, 0, 1, 10, 1, 2, 3, 255, 255, 0, 0, 10, 1, 0, 1, 10, 1, 0, 2 }
                .Concat(name)
                .Concat(new byte[] { 10, 1, 0, 3, 2, 0, 94, 16, 32, 48, 27, 88, 0, 1, 0, 1 }).ToArray();
        }

        static nwConfiguration.nwSettings settings
        {
            // Read afresh on each use, so a reload or set_defaults is seen.
            get { return nw_conf_control.Instance.curr_nw_config.networkSettings; }
        }

        [Fact]
        public void welcome_reply_sets_board_type_and_address()
        {
            using (main_UI_form form = new main_UI_form())
            {
                // Message bytes 8, 4 are board type 8 and address 4.
                Assert.True(receive(card_frame(1, 8, 4)));
                Assert.True(panel_protocol.Instance.process_message());
                Assert.Equal("NETWORK CARD", panel_protocol.Instance.panel_status.get_board_type());
                Assert.Equal(4u, panel_protocol.Instance.panel_status.address);
            }
        }

        [Fact]
        public void request_reply_fills_the_settings_and_the_form()
        {
            using (main_UI_form form = new main_UI_form())
            {
                // The seven-byte name srv.net makes a 43-byte message.
                Assert.True(receive(card_frame(40, request_reply((byte)'s', (byte)'r', (byte)'v', (byte)'.', (byte)'n', (byte)'e', (byte)'t'))));
                Assert.True(panel_protocol.Instance.process_message());
                Assert.Equal(21, form.nudBmsNum.Value);
                Assert.True(form.rbManual.Checked);
                Assert.Equal("10.1.2.3", form.txtIpAddress.Text);
                Assert.Equal("255.255.0.0", form.txtSubnet.Text);
                Assert.Equal("10.1.0.2", form.txtPrimaryDns.Text);
                Assert.Equal("srv.net", form.txtServerName.Text);
                Assert.Equal("10.1.0.3", form.txtSecondaryDns.Text);
                Assert.Equal("02-00-5E-10-20-30", form.txtMacAddress.Text);
                Assert.Equal(7000, form.nudServerPort.Value);
                // Connect byte 0 clears its box, and the key and status bytes of 1 tick theirs.
                // The event byte is not checked.
                Assert.False(form.chkConnectToServer.Checked);
                Assert.True(form.chkDisableKey.Checked);
                Assert.True(form.chkDisableStatus.Checked);
            }
        }

        [Fact]
        public void a_name_length_of_4_fills_the_server_address()
        {
            using (main_UI_form form = new main_UI_form())
            {
                // A name of exactly four bytes is read as an IPv4 server address: it goes into
                // ipServer and is shown in dotted form.
                Assert.True(receive(card_frame(40, request_reply(203, 0, 113, 99))));
                Assert.True(panel_protocol.Instance.process_message());
                Assert.Equal(new byte[] { 203, 0, 113, 99 }, settings.ipServer);
                Assert.Equal("203.0.113.99", form.txtServerName.Text);
            }
        }

        [Fact]
        public void a_reply_too_short_for_its_fields_leaves_the_settings_as_they_were()
        {
            using (main_UI_form form = new main_UI_form())
            {
                // A full reply first, so that the receive buffer holds bytes past the short one.
                receive(card_frame(40, request_reply((byte)'a', (byte)'b', (byte)'c', (byte)'d', (byte)'e')));
                // The five-letter name gives a 41-byte message, whose bytes stay in the receive
                // buffer.
                panel_protocol.Instance.process_message();
                byte[] short_reply = request_reply((byte)'v', (byte)'w', (byte)'x', (byte)'y', (byte)'z');
                short_reply[1] = 99;
                // Dropping the last byte, the disable status flag, leaves 40 bytes, one short for
                // a five-letter name. The earlier reply's byte still sits where the missing one
                // would be, so only a length check can reject this.
                Assert.True(receive(card_frame(40, short_reply.Take(short_reply.Length - 1).ToArray())));
                Assert.False(panel_protocol.Instance.process_message());
                // The 99 in the short reply was not stored; the 21 and abcde from the full reply
                // remain.
                Assert.Equal(21, settings.bmsNum);
                Assert.Equal("abcde", form.txtServerName.Text);
            }
        }

        [Fact]
        public void send_puts_the_form_values_into_the_set_frame()
        {
            using (main_UI_form form = new main_UI_form())
            {
                // PerformClick needs a shown form, as in the form tests.
                form.Show();
                form.nudBmsNum.Value = 33;
                form.nudBmsUart.Value = 2;
                form.rbDhcp.Checked = true;
                form.txtIpAddress.Text = "192.168.3.4";
                form.txtSubnet.Text = "255.255.255.0";
                form.txtGateway.Text = "192.168.3.1";
                form.txtPrimaryDns.Text = "192.168.3.2";
                form.txtSecondaryDns.Text = "192.168.3.27";
                form.txtServerName.Text = "my.host";
                form.txtMacAddress.Text = "AA-BB-CC-DD-EE-02";
                form.nudServerPort.Value = 8080;
                form.chkConnectToServer.Checked = true;
                form.chkDisableKey.Checked = false;
                form.chkDisableEvent.Checked = true;
                form.chkDisableStatus.Checked = false;
                form.btnSend.PerformClick();

                // build_pc_message reads the settings that btnSend stored, and decode removes
                // framing and escapes.
                List<byte> body = decode(panel_protocol.Instance.build_pc_message(computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_SET));

                // Link header to 4 from 240. The length leaves out the five link-header bytes and
                // the four CRC bytes.
                Assert.Equal(new byte[] { (byte)(body.Count - 9), 4, 240, 15, 0 }, body.Take(5));
                Assert.Equal(39, body[10]);
                Assert.Equal(new byte[] { 33, 2, 1, 0, 192, 168, 3, 4, 255, 255, 255, 0, 192, 168, 3, 1, 192, 168, 3, 2,
                        192, 168, 3, 27, 7, (byte)'m', (byte)'y', (byte)'.', (byte)'h', (byte)'o', (byte)'s', (byte)'t',
                        0xAA, 0xBB, 0xCC, 0xDD, 0xEE, 0x02, 0x1F, 0x90, 1, 0, 1, 0 },
                    body.Skip(12).Take(body.Count - 16));
                // The last four bytes must be the CRC of everything before them.
                Assert.Equal(crc_of(body.Take(body.Count - 4)), body.Skip(body.Count - 4));

                // The card's reply of type 39, after another message, is shown in the status bar.
                receive(card_frame(1, 8, 4));
                panel_protocol.Instance.process_message();
                // A type 39 reply carries no message bytes.
                Assert.True(receive(card_frame(39)));
                Assert.True(panel_protocol.Instance.process_message());
                Assert.Equal("Configurations Sent to NW Card ", form.tsslRxMessage.Text);
            }
        }

        [Fact]
        public void a_bms_number_of_0_an_empty_name_or_a_port_of_0_gives_no_set_frame()
        {
            using (main_UI_form form = new main_UI_form())
            {
                // Defaults give a set frame, so each null below comes from the one value zeroed
                // just before it. That value is put back before the next check.
                nw_conf_control.Instance.curr_nw_config.set_defaults();
                Assert.NotNull(panel_protocol.Instance.build_pc_message(computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_SET));

                settings.bmsNum = 0;
                Assert.Null(panel_protocol.Instance.build_pc_message(computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_SET));
                settings.bmsNum = 70;

                settings.serNameLen = 0;
                Assert.Null(panel_protocol.Instance.build_pc_message(computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_SET));
                settings.serNameLen = 10;

                settings.serverPort = 0;
                Assert.Null(panel_protocol.Instance.build_pc_message(computer_protocol.protocol_messages.MSG_NW_CONFIGURATION_SET));
            }
        }

        [Fact]
        public void time_and_date_frame_carries_the_current_time()
        {
            // The frame carries whole seconds only, so the sent time can be up to a second earlier
            // than now. Starting the range a second early covers that.
            DateTime before = DateTime.Now.AddSeconds(-1);
            List<byte> body = decode(panel_protocol.Instance.build_pc_message(computer_protocol.protocol_messages.MSG_TIME_DATE));
            DateTime after = DateTime.Now;

            // Link length 15 is 7 PC-header bytes plus 8 time bytes, then to 4, from 240, link
            // type 15, 0. The PC header follows: nw to 255, nw from 240, board to 254, board from
            // 254.
            Assert.Equal(new byte[] { 15, 4, 240, 15, 0, 255, 240, 254, 254 }, body.Take(9));
            Assert.Equal(7, body[10]);
            // The time bytes are hour, minute, second, 0, day, month, day of week and years since
            // 2000. Day of week uses DayOfWeek numbering, with Sunday as 0.
            List<byte> time = body.Skip(12).Take(8).ToList();
            DateTime sent = new DateTime(2000 + time[7], time[5], time[4], time[0], time[1], time[2]);
            Assert.InRange(sent, before, after);
            Assert.Equal(0, time[3]);
            Assert.Equal((byte)sent.DayOfWeek, time[6]);
        }

        [Fact]
        public void text_name_request_takes_its_kind_from_the_download_state()
        {
            // The address appears as nw to. This message starts at the PC header and has no link
            // header.
            panel_protocol.Instance.panel_status.address = 6;

            panel_protocol.Instance.current_text_name_state = panel_protocol.text_name_download_states.u_panel_names;
            List<byte> message = computer_protocol.Instance.build_read_text_name(2);
            Assert.Equal(new byte[] { 6, 240, 254, 254 }, message.Take(4));
            // Skip(5) passes over the sequence byte. Then come type 6 and options 0; for panel
            // names, kind 1 follows, then 32, 0.
            Assert.Equal(new byte[] { 6, 0, 1, 32, 0 }, message.Skip(5));

            panel_protocol.Instance.current_text_name_state = panel_protocol.text_name_download_states.u_company_name;
            // For the same argument, company names give kind 0 followed by 2, 0, and zone names
            // give kind 2.
            Assert.Equal(new byte[] { 0, 2, 0 }, computer_protocol.Instance.build_read_text_name(2).Skip(7));

            panel_protocol.Instance.current_text_name_state = panel_protocol.text_name_download_states.u_zone_names;
            Assert.Equal(new byte[] { 2, 2, 0 }, computer_protocol.Instance.build_read_text_name(2).Skip(7));
        }

        [Fact]
        public void framing_escapes_2_3_and_27_both_ways_and_a_raw_stx_restarts_the_frame()
        {
            // Each of 2, 3 and 27 becomes 27 followed by the value plus 128, for example 3 becomes
            // 27, 131, and STX and ETX wrap the result.
            List<byte> framed = panel_protocol.Instance.check_esc_characters(new List<byte> { 1, 2, 3, 27, 4 });
            Assert.Equal(new byte[] { 2, 1, 27, 130, 27, 131, 27, 155, 4, 3 }, framed);
            Assert.Equal(new byte[] { 1, 2, 3, 27, 4 }, decode(framed));

            // The raw 2 in mid-frame throws away 9, 9 and starts over, so only 2, 5, 6, 3 remain.
            Assert.True(receive(new byte[] { 2, 9, 9, 2, 5, 6, 3 }));
            Assert.Equal(new byte[] { 2, 5, 6, 3 }, panel_protocol.Instance.msg_data.Take(panel_protocol.Instance.msg_rx_count));
        }

        /// <summary>
        /// Fixed expected bytes tie crc32 to the card's CRC, so any change to its start value,
        /// polynomial or byte order fails here.
        /// </summary>
        [Fact]
        public void crc_of_a_known_frame()
        {
            // The link and PC headers of a welcome frame with sequence number 1.
            Assert.Equal(new byte[] { 0x95, 0xCD, 0x64, 0xD8 }, crc_of(new byte[] { 7, 4, 240, 15, 0, 241, 240, 242, 254, 1, 1, 0 }));
        }
    }
}
