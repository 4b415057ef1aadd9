using System.Reflection;
using pc_NWConfigurations;
using Xunit;

namespace pc_NWConfigurations.Tests
{
    public class comms_tests
    {
        [Fact]
        public void status_and_redraw_requests_need_no_handler_and_reach_one()
        {
            static_routines.MainWin = null;
            FieldInfo status = typeof(static_routines).GetField("OnCommsStatusChange", BindingFlags.Static | BindingFlags.NonPublic);
            FieldInfo rx = typeof(static_routines).GetField("OnCommsRxChange", BindingFlags.Static | BindingFlags.NonPublic);
            object status_handlers = status.GetValue(null);
            object rx_handlers = rx.GetValue(null);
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
            redraw_forms_delegate count = () => redraws++;
            static_routines.OnRefreshRequest += count;
            static_routines.redraw_screens();
            static_routines.OnRefreshRequest -= count;
            Assert.Equal(1, redraws);
        }
    }
}
