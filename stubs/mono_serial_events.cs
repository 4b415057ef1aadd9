// Serial events launcher: a stand-in helper for running under Mono, not part of the program.
// Mono never raises SerialPort.DataReceived, so this loads the program given as the first
// argument, polls Communications.comms_serial_port and raises that event whenever bytes wait,
// then runs the program's own entry point in the same process.
using System;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

static class mono_serial_events
{
    [STAThread]
    static void Main(string[] args)
    {
        Assembly program = Assembly.LoadFrom(args[0]);
        FieldInfo port_field = program.GetType("pc_NWConfigurations.Communications").GetField("comms_serial_port");
        MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.Instance | BindingFlags.NonPublic,
            null, new Type[] { typeof(SerialDataReceivedEventArgs) }, null);
        object chars_received = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
            BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);

        Thread poll = new Thread(() =>
        {
            while (true)
            {
                Thread.Sleep(10);
                try
                {
                    SerialPort port = (SerialPort)port_field.GetValue(null);
                    if (port != null && port.IsOpen && port.BytesToRead > 0)
                    {
                        raise.Invoke(port, new object[] { chars_received });
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("poll: " + ex.Message);
                }
            }
        });
        poll.IsBackground = true;
        poll.Start();

        program.EntryPoint.Invoke(null, null);
    }
}
