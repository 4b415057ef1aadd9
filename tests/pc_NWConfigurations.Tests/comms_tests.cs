/*
 * Drives the serial link end to end and checks the static notification helpers. The link test
 * starts socat to join two pseudo-terminals, points Communications at one end and plays the card
 * on the other. A reader thread turns the card end's bytes into frames, and the test writes a
 * welcome frame built by protocol_tests.card_frame. DataReceived is not raised on its own here, so
 * the test polls BytesToRead and raises the event by reflection. The second test swaps out the
 * private event backing fields to call the status and receive helpers with no handler, then
 * restores them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using pc_NWConfigurations;
using Xunit;

namespace pc_NWConfigurations.Tests
{
    public class comms_tests
    {
        // The link test needs what stubs/run.sh needs: socat, root for the /dev link, and
        // stubs/pty_fix.c loaded with LD_PRELOAD, as the README's test command sets up.
        const string program_end = "/dev/ttyUSB_nwtest";
        const string card_end = "/tmp/nwtest_card_end";

        // The program's frames read off the card end, STX and ETX left out and escapes undone.
        static BlockingCollection<List<byte>> frames_from(Stream input)
        {
            // Frames pass from the reader thread to the test through this collection. It is never
            // marked complete, so callers take with a timeout, and a TryTake that runs out means
            // no frame arrived.
            BlockingCollection<List<byte>> frames = new BlockingCollection<List<byte>>();
            Thread reader = new Thread(() =>
            {
                List<byte> frame = new List<byte>();
                bool last_was_esc = false;
                int rx;
                // An IOException, as when socat is killed and the pseudo-terminal goes away, ends
                // the reader quietly.
                try
                {
                    while ((rx = input.ReadByte()) >= 0)
                    {
                        if (rx == 3)
                        {
                            frames.Add(frame);
                            frame = new List<byte>();
                        }
                        else if (rx == 27)
                        {
                            last_was_esc = true;
                        }
                        else if (rx != 2)
                        {
                            // A byte after ESC is the original value plus 128, so 155 gives back
                            // 27. STX is skipped rather than starting a new list.
                            frame.Add((byte)(last_was_esc ? rx - 128 : rx));
                            last_was_esc = false;
                        }
                    }
                }
                catch (IOException)
                {
                }
            });
            reader.IsBackground = true;
            reader.Start();
            return frames;
        }

        // Mono never raises DataReceived, so the test raises it, as stubs/mono_serial_events.cs does.
        static void raise_data_received()
        {
            // OnDataReceived is a non-public SerialPort method and SerialDataReceivedEventArgs has
            // no public constructor, so both are reached by reflection. The handlers then run on
            // the calling thread.
            MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.Instance | BindingFlags.NonPublic,
                null, new Type[] { typeof(SerialDataReceivedEventArgs) }, null);
            object chars = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
            raise.Invoke(Communications.comms_serial_port, new object[] { chars });
        }

        [Fact]
        public void an_unanswered_connect_opens_the_port_again_and_disconnect_stops_the_link()
        {
            // Stale links left by an earlier run would let the wait below pass before socat is
            // ready.
            File.Delete(program_end);
            File.Delete(card_end);
            // rawer puts each pseudo-terminal in raw mode without echo, so 2, 3 and 27 pass
            // unchanged, and link= gives each end the fixed path used here.
            Process socat = Process.Start("socat", "pty,rawer,link=" + program_end + " pty,rawer,link=" + card_end);
            List<string> statuses = new List<string>();
            refresh_comms_status_bar_text_delegate record = value => { lock (statuses) statuses.Add(value); };
            try
            {
                while (!File.Exists(program_end) || !File.Exists(card_end))
                {
                    Thread.Sleep(50);
                }
                // The card end gets one stream for reading and a second for writing, each with a
                // one-byte buffer. The reader starts before the link so that the first connect
                // frame is not missed.
                BlockingCollection<List<byte>> frames = frames_from(new FileStream(card_end, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1));
                using (Stream output = new FileStream(card_end, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                using (main_UI_form form = new main_UI_form())
                {
                    static_routines.OnCommsStatusChange += record;
                    Communications.com_port_name = program_end;
                    Communications.Instance.start_comms();

                    // The first connect goes unanswered; after its timeout the port is opened again
                    // and connect is sent anew, which the card answers.
                    List<byte> frame;
                    // frame[10] is the message type, after five link-header bytes and nw to, nw
                    // from, board to, board from and sequence. Type 1 is connect.
                    Assert.True(frames.TryTake(out frame, 2000));
                    Assert.Equal(1, frame[10]);
                    // The longer wait covers the first connect's timeout plus reopening the port.
                    Assert.True(frames.TryTake(out frame, 10000));
                    Assert.Equal(1, frame[10]);
                    List<byte> welcome = protocol_tests.card_frame(1, 8, 4);
                    output.Write(welcome.ToArray(), 0, welcome.Count);
                    // Polls up to 100 times at 50 ms, about five seconds. Each poll that finds
                    // bytes waiting raises DataReceived by hand.
                    for (int i = 0; i < 100 && !Communications.Instance.connected; i++)
                    {
                        Thread.Sleep(50);
                        if (Communications.comms_serial_port.BytesToRead > 0)
                        {
                            raise_data_received();
                        }
                    }
                    Assert.True(Communications.Instance.connected);
                    Assert.Equal("Connected: NETWORK CARD", form.tsslConnection.Text);

                    // After Disconnect no tick reopens the port, sends or changes the status.
                    Thread.Sleep(600);
                    Communications.Instance.stop_comms();
                    // Cleared only after stop_comms returns, so statuses set while stopping do not
                    // count; only changes during the next two seconds fail the test.
                    lock (statuses) statuses.Clear();
                    Thread.Sleep(2000);
                    Assert.False(Communications.comms_serial_port.IsOpen);
                    Assert.Empty(statuses);
                    Assert.False(frames.TryTake(out frame, 0));
                }
            }
            finally
            {
                static_routines.OnCommsStatusChange -= record;
                socat.Kill();
                socat.WaitForExit();
                File.Delete(program_end);
                File.Delete(card_end);
            }
        }

        [Fact]
        public void status_and_redraw_requests_need_no_handler_and_reach_one()
        {
            static_routines.MainWin = null;
            // A field-like event is stored in a private field of the same name, so reflection with
            // NonPublic can read it and set it to null, the state of an event with no subscriber.
            FieldInfo status = typeof(static_routines).GetField("OnCommsStatusChange", BindingFlags.Static | BindingFlags.NonPublic);
            FieldInfo rx = typeof(static_routines).GetField("OnCommsRxChange", BindingFlags.Static | BindingFlags.NonPublic);
            object status_handlers = status.GetValue(null);
            object rx_handlers = rx.GetValue(null);
            // With both events and MainWin null, the two calls below pass only if they tolerate a
            // missing handler and form instead of throwing.
            status.SetValue(null, null);
            rx.SetValue(null, null);
            try
            {
                static_routines.ThreadSafeComms_status_change("Connecting");
                static_routines.ThreadSafeComms_rx_change("Welcome msg");
            }
            finally
            {
                status.SetValue(null, status_handlers);
                rx.SetValue(null, rx_handlers);
            }

            int redraws = 0;
            // One count shows that a single redraw_screens call raises OnRefreshRequest once.
            redraw_forms_delegate count = () => redraws++;
            static_routines.OnRefreshRequest += count;
            static_routines.redraw_screens();
            static_routines.OnRefreshRequest -= count;
            Assert.Equal(1, redraws);
        }
    }
}
