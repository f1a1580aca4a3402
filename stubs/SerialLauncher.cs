// Stand-in for what Mono's SerialPort lacks: it never raises DataReceived. This launcher runs
// Bootloader.exe's own Main in its process while a background thread raises DataReceived on the
// open form's SerialPort (Mono's internal OnDataReceived) whenever bytes are waiting to be read,
// as the .NET Framework does.
// Usage: LD_PRELOAD=stubs/bin/ptyioctl.so mono stubs/bin/SerialLauncher.exe src/bin/Debug/Bootloader.exe
using System;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

static class SerialLauncher
{
    [STAThread]
    static void Main(string[] args)
    {
        Assembly program = Assembly.LoadFrom(args[0]);
        new Thread(RaiseDataReceived) { IsBackground = true }.Start();
        program.EntryPoint.Invoke(null, null);
    }

    static void RaiseDataReceived()
    {
        const BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
        MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", hidden, null,
            new[] { typeof(SerialDataReceivedEventArgs) }, null);
        object[] chars = { typeof(SerialDataReceivedEventArgs).GetConstructor(hidden, null, new[] { typeof(SerialData) }, null)
            .Invoke(new object[] { SerialData.Chars }) };
        while (true)
        {
            Thread.Sleep(10);
            try
            {
                foreach (Form form in Application.OpenForms)
                    foreach (FieldInfo field in form.GetType().GetFields(hidden))
                    {
                        SerialPort port = field.GetValue(form) as SerialPort;
                        if (port != null && port.IsOpen && port.BytesToRead > 0)
                            raise.Invoke(port, chars);
                    }
            }
            catch (Exception e) when (!(e is TargetInvocationException))
            {
                // The form may close or the port be closed while it is looked at; a fault of the
                // program's own handler is not hidden.
            }
        }
    }
}
